using UnityEngine;

/// <summary>
/// Reports scores and achievements to the platform SDK, only while signed in.
/// </summary>
public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// SDK achievement ids, indexed by the game's achievement number.
    /// </summary>
    public string[] achievementIds;

    public static class Achievements
    {
        public const int FATASS_ANGRY_BIRD = 3;
        public const int THICK_WEIGHT = 4;
    }

    public void ReportScore(int score)
    {
        if (!IsSignedIn())
        {
            return;
        }
        SkyNetController.CommitScoreLeaderBoard(score);
    }

    /// <summary>
    /// Progress 100 or more unlocks the achievement; less reports it as steps.
    /// </summary>
    public void ReportAchievementsProgress(int id, double progress)
    {
        if (!IsSignedIn())
        {
            return;
        }
        string sdkId = achievementIds[id];
        if (progress >= 100)
        {
            SkyNetController.UnlockAchievements(sdkId);
        }
        else
        {
            SkyNetController.UnlockAchievementsSteps(sdkId, (int)progress);
        }
    }

    private bool IsSignedIn()
    {
        return SkyNetController.Instance.GoogleSignIn;
    }
}
