/*
 * Tracks the current run's score along with a total and a best score persisted under the
 * PlayerPrefs keys game.TotalScore and game.BestScore. It shows them through several display
 * helpers and uses a cost-sorted ScoreEntry table to decide which character the total unlocks
 * next. GetNextCharacter(score) picks the first entry costing more than the score, or else the
 * last entry, and most queries build on it. When a run reaches the next cost, NormalizeScore caps
 * the saved total just below it and sets PlayerData.isEnougnButNotUnlock; FixScoreAfterUnlock
 * writes a total one above that cost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScoreEntry : IComparable<ScoreEntry>
{
    public int scoreCost;
    public Sprite openedIcon;
    public Sprite closedIcon;
    public String nameLocalizationID;

    public String GameName()
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(this.nameLocalizationID);
    }

    /// <summary>
    /// Orders entries by scoreCost, so sorting the table puts costs in ascending order.
    /// </summary>
    public int CompareTo(ScoreEntry other)
    {
        // A null value means that this object is greater.
        if (other == null) {
            return 1;
        }

        return this.scoreCost.CompareTo(other.scoreCost);
    }
}

[Serializable]
public class ScoreVisualization
{

    public UnityEngine.UI.Text[] scoreUIText;
    public TextMesh[] scoreTextMesh;

    /// <summary>
    /// Writes the decimal score to every UI Text and TextMesh in both arrays.
    /// </summary>
    public void UpdateScore(int score)
    {
        var s = score.ToString();

        for (int i = 0; i < scoreUIText.Length; ++i) {
            scoreUIText[i].text = s;
        }

        for (int i = 0; i < scoreTextMesh.Length; ++i) {
            scoreTextMesh[i].text = s;
        }
    }
}

[Serializable]
public class NewRecordVisualization
{
    public GameObject[] items;

    public void Show()
    {
        Common.ControlGameObjectsGroup(ref items, true);
    }

    public void Hide()
    {
        Common.ControlGameObjectsGroup(ref items, false);
    }
}

[Serializable]
public class ScoreVisualizationWithFormatter
{
    public Common.UITextFormatingControl[] items;

    public void UpdateScore(int score)
    {
        var s = score.ToString();
        
        for (int i = 0; i < items.Length; ++i) {
            // Fills the {score} placeholder in each item with the decimal score.
            items[i].Format("{score}", s);
        }
    }
}


[Serializable]
public class ScoreVisualizationWithLocalization
{
    public Common.UILocalizationTextFormatingControl[] items;

    public void UpdateScore(int score, int bestScore)
    {
        var scoreStr = score.ToString();
        var bestScoreStr = bestScore.ToString();

        for (int i = 0; i < items.Length; ++i) {
            // Each item receives both the {score} and the {best_score} placeholder values.
            items[i].Format("{score}", scoreStr, "{best_score}", bestScoreStr);
        }
    }
}

public class ScoreController : MonoBehaviour
{
    [Header("General settings")]

    public GameController gameController;
    public int currentLevelScore;

    public ScoreVisualization scoreVisualization;
    public ScoreVisualization bestScoreVisualization;
    public NewRecordVisualization newRecordVisualization;

    public ScoreVisualizationWithFormatter scoreVisualizationWithFormatter;
    public ScoreVisualizationWithLocalization scoreVisualizationWithLocalization;

    public int totalScore;
    public List<ScoreEntry> scoreTable;


    private int bestScore;

    [Header("Other settings")]
    [Space(15)]
    public int scorePerDistance = 1;
    public int scorePerKill = 10;

    void Start ()
    {
        // score as sorted in ascending order as score progress
        this.scoreTable.Sort();

        // load player's total score from previous games
        this.totalScore = PlayerPrefs.GetInt("game.TotalScore", 0);
        this.bestScore = PlayerPrefs.GetInt("game.BestScore", 0);
    }

    /// <summary>
    /// True when score reaches the last and highest cost; this relies on Start's sort and a
    /// non-empty table.
    /// </summary>
    private bool IsAllOpened(int score)
    {
        var isAllOpened = score >= this.scoreTable[this.scoreTable.Count - 1].scoreCost;

        return isAllOpened;
    }
    public bool IsAllOpened()
    {
        var score = this.totalScore + this.currentLevelScore;

        return this.IsAllOpened(score);
    }

    /// <summary>
    /// True only for the run that crosses the last cost. With a last cost of 500, a total of 450
    /// and a run of 60 give true, while a total of 520 gives false.
    /// </summary>
    public bool IsAllOpenedFirstTime()
    {
        var comparedScore = this.totalScore;

        var newScore = this.totalScore + this.currentLevelScore;

        return !this.IsAllOpened(comparedScore) && this.IsAllOpened(newScore);
    }

    /// <summary>
    /// Defaults to the last entry, then takes the first entry whose cost exceeds score. With costs
    /// 0, 100 and 300, a score of 100 gives id 2, and a score of 350 also gives id 2 through the
    /// default.
    /// </summary>
    private CharacterDescription GetNextCharacter(int score)
    {
        CharacterDescription characterDescription = new CharacterDescription();

        characterDescription.id = scoreTable.Count - 1;
        characterDescription.scoreEntry = scoreTable[characterDescription.id];

        // looking for in ascending order
        if (this.IsAllOpened(score) && !this.IsAllOpenedFirstTime()) {
            characterDescription.id = this.scoreTable.Count - 1;
            characterDescription.scoreEntry = this.scoreTable[characterDescription.id];
        }

        for (int i = 0; i < scoreTable.Count; ++i) {
            if (scoreTable[i].scoreCost > score)
            {
                characterDescription.id = i;
                characterDescription.scoreEntry = scoreTable[i];

                break;
            }
        }

        return characterDescription;
    }

    public int GetNextCharacterID()
    {
        // Uses the capped score, so a run that reaches the next cost still reports that character;
        // NormalizeScore may set the pending-unlock flag as a side effect.
        int score = this.NormalizeScore();

        return this.GetNextCharacter(score).id;
    }

    /// <summary>
    /// Adds only to the run score, because the saved total changes in PlayerPrefs at game over, and
    /// refreshes every display.
    /// </summary>
    public void AddScore(int score)
    {
        this.currentLevelScore += score;

        this.scoreVisualization.UpdateScore(this.currentLevelScore);
        this.scoreVisualizationWithFormatter.UpdateScore(this.currentLevelScore);
        this.scoreVisualizationWithLocalization.UpdateScore(this.currentLevelScore, this.bestScore);
    }

    public void AddScorePerDistance()
    {
        this.AddScore(this.scorePerDistance);
    }

    /// <summary>
    /// Resets the run score and rereads the best score, so a record saved by OnGameOver appears in
    /// the next run.
    /// </summary>
    public void OnGameStarted()
    {
        this.currentLevelScore = 0;
        this.bestScore = PlayerPrefs.GetInt("game.BestScore", 0);

        this.scoreVisualization.UpdateScore(this.currentLevelScore);
        this.scoreVisualizationWithFormatter.UpdateScore(this.currentLevelScore);
        this.scoreVisualizationWithLocalization.UpdateScore(this.currentLevelScore, this.bestScore);
    }

    /// <summary>
    /// False while an earlier reached unlock is pending, or when all characters were already opened
    /// before this run. Otherwise it is true when total plus run reaches the cost of the character
    /// after the saved total. With costs 0, 100 and 300, a total of 150 and a run of 160, the next
    /// cost is 300 and 310 ≥ 300 gives true.
    /// </summary>
    public bool IsNewCharacterOpened()
    {
        if (Singleton<PlayerData>.Instance.isEnougnButNotUnlock == 1) {
            return false;
        }

        var score = this.totalScore + this.currentLevelScore;

        if (this.IsAllOpened(score) && !this.IsAllOpenedFirstTime()) {
            return false;
        }

        var characterDescription = this.GetNextCharacter(this.totalScore);

        var scoreEntry = characterDescription.scoreEntry;

        // Reaching the cost counts, as in NormalizeScore.
        return score >= scoreEntry.scoreCost;
    }

    /// <summary>
    /// Looks up by the saved total, so it returns the character after that total, the one this run
    /// is working toward.
    /// </summary>
    public int GetPrevOpenedCharacterID()
    {
        return this.GetNextCharacter(this.totalScore).id;

    }

    public ScoreEntry GetPrevOpenedCharacterDescr()
    {
        return this.GetNextCharacter(this.totalScore).scoreEntry;
    }

    /// <summary>
    /// While an unlock is pending, the answer stays pinned to the saved total; otherwise it moves
    /// with the run score.
    /// </summary>
    public ScoreEntry GetNextCharacter()
    {
        if (Singleton<PlayerData>.Instance.isEnougnButNotUnlock == 1)
        {
            return this.GetNextCharacter(this.totalScore).scoreEntry;
        }


        var score = this.totalScore + this.currentLevelScore;

        return this.GetNextCharacter(score).scoreEntry;
    }

    /// <summary>
    /// With a next cost of 300 and a total of 150, a run of 200 sums to 350, so the flag is set and
    /// 299 is returned; a run of 100 returns 250 unchanged. Once all characters were opened
    /// earlier, the full sum passes through.
    /// </summary>
    int NormalizeScore()
    {
        var score = this.totalScore + this.currentLevelScore;
        
        if (this.IsAllOpened(score) && !this.IsAllOpenedFirstTime()) {
            return score;
        }

        var nextChar = this.GetNextCharacter(this.totalScore).scoreEntry;

        if(score >= nextChar.scoreCost)
        {
            Singleton<PlayerData>.Instance.isEnougnButNotUnlock = 1;
        }

        return score >= nextChar.scoreCost ? nextChar.scoreCost-1 : score;
    }

    /// <summary>
    /// start is where the saved total sat within the current cost interval, and completed is where
    /// total plus run sits, both as percentages. With costs 100 and 300, a total of 150 and a run
    /// of 90, the interval is 200, start is 25 and completed is (240-100)*100/200 = 70. Only
    /// completed is clamped to 0..100.
    /// </summary>
    public void CalculateCompleteInPercent(ref float start, ref float completed)
    {
        // Any reached, pending or complete unlock shows a full bar from 0 to 100.
        if (this.IsNewCharacterOpened() || this.IsAllOpened() || Singleton<PlayerData>.Instance.isEnougnButNotUnlock == 1) {
            start = 0;
            completed = 100;

            return;
        }


        var score = this.totalScore + this.currentLevelScore;

        var characterDescription = this.GetNextCharacter(score);

        var scoreEntry = characterDescription.scoreEntry;

        var prevId = characterDescription.id - 1 >= 0 ? characterDescription.id - 1 : 0;

        var prevScoreEntry = scoreTable[prevId];

        float interval = scoreEntry.scoreCost - prevScoreEntry.scoreCost;
        float segmentedCompleted = (score - prevScoreEntry.scoreCost) * 100f;

        start = ((this.totalScore - prevScoreEntry.scoreCost) * 100f) / interval;
        completed = Mathf.Clamp(segmentedCompleted / interval, 0, 100);
    }

    public void OnGameOver()
    {
        // The capped sum becomes the new saved total, so the stored total does not pass an
        // unclaimed character's cost.
        int score = NormalizeScore();

        PlayerPrefs.SetInt("game.TotalScore", score);

        // Only a strictly higher run score is a new record; a tie keeps the old best and hides the
        // record items.
        if (this.currentLevelScore > this.bestScore) {
            this.bestScore = this.currentLevelScore;
            PlayerPrefs.SetInt("game.BestScore", this.bestScore);

            this.newRecordVisualization.Show();

            this.bestScoreVisualization.UpdateScore(this.currentLevelScore);

            gameController.controllers.sounds.NewRecordSound();
        } else {
            this.newRecordVisualization.Hide();

            this.bestScoreVisualization.UpdateScore(this.bestScore);
        }

		
        this.scoreVisualization.UpdateScore(this.currentLevelScore);
        this.scoreVisualizationWithFormatter.UpdateScore(this.currentLevelScore);
        this.scoreVisualizationWithLocalization.UpdateScore(this.currentLevelScore, this.bestScore);

        // Social stuff
        if (this.currentLevelScore >= 1000) {
            // The thresholds are nested: 1000 reports this achievement, and 3000 reports the
            // second one as well, both at 100 percent.
            this.gameController.controllers.socialManager.ReportAchievementsProgress(SocialManager.Achievements.FATASS_ANGRY_BIRD, 100.0);

            if (this.currentLevelScore >= 3000) {
                this.gameController.controllers.socialManager.ReportAchievementsProgress(SocialManager.Achievements.THICK_WEIGHT, 100.0);
            }
        }
    }

    /// <summary>
    /// Stores a total one above the cost of the character after the in-memory total; neither that
    /// field nor the PlayerData flag is changed here.
    /// </summary>
    public void FixScoreAfterUnlock()
    {
        var scoreEntry = this.GetNextCharacter(this.totalScore).scoreEntry;

        var newTotalScore = scoreEntry.scoreCost + 1;

        PlayerPrefs.SetInt("game.TotalScore", newTotalScore);
    }

    /// <summary>
    /// Reads the stored total instead of the field, so it reflects what OnGameOver or
    /// FixScoreAfterUnlock wrote after Start.
    /// </summary>
    public int GetReallyNextCharacterID()
    {
        var totalScore = PlayerPrefs.GetInt("game.TotalScore", 0);

        return this.GetNextCharacter(totalScore).id;
    }

    /// <summary>
    /// Pairs a table entry with its index in scoreTable.
    /// </summary>
    private struct CharacterDescription
    {
        public ScoreEntry scoreEntry;
        public int id;
    }
}
