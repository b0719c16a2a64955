/*
 * Drives the screens that follow a run: the gift panel, the fortune wheel with its ticket charge
 * and prizes, the wheel's secret, and the game-complete screen with record, progress, achievements
 * and character unlock. Each test loads the scene, clicks buttons by name through Scene and Host,
 * moves simulated time with Scene.Seconds or Host.Frame, and checks the screen text, the values
 * saved in PlayerPrefs and the platform calls recorded in AndroidActivity.Calls. AroundRun holds
 * the steps several tests share, such as ending the first run, relaunching with saved data and
 * aiming the wheel at a prize. Each test ends with Scene.NoErrors.
 */
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Steps shared by the tests of the screens around a run.
/// </summary>
public static class AroundRun
{
    /// <summary>
    /// Plays the first run: without taps the hero soon leaves the field and the run ends.
    /// </summary>
    public static void EndRun()
    {
        // Three simulated seconds are enough for the run to end, so the gift panel or the wheel is
        // up when this returns.
        Scene.StartRun();
        Scene.Seconds(3f);
    }

    /// <summary>
    /// Loads mainScene again, keeping what is saved (as a restart of the app does).
    /// </summary>
    public static GameController Relaunch()
    {
        // LoadScene only asks for the load; the frame below performs it, and without that frame
        // Get would still return the old scene's controller.
        SceneManager.LoadScene(MainScene.Name);
        Host.Frame();
        return GameController.Get();
    }

    /// <summary>
    /// Turns the wheel so that the slot holding this prize is under the arrow, spins and waits for the prize.
    /// </summary>
    public static void SpinTo(FortuneWhelController.BonusType type)
    {
        // The angle must be set before Spin is clicked, and the seven seconds cover both the spin
        // and the prize display.
        AimAt(type);
        Scene.Click("Spin");
        Scene.Seconds(7f);
    }

    /// <summary>
    /// Sets the wheel's angle (the animation's part) so that the middle of this prize's slot is under the arrow.
    /// </summary>
    public static void AimAt(FortuneWhelController.BonusType type)
    {
        FortuneWhelController wheel = GameController.Get().controllers.fortuneWheelController;
        int slot = wheel.wheelBonuses.FindIndex(b => b.bonusType == type);
        // Each slot spans 45 degrees, offset by 315: slot 0 gives 315, slot 1 gives 360, which
        // wraps to 0, and slot 2 gives 45.
        wheel.wheel.transform.localEulerAngles = new Vector3(0f, 0f, (slot * 45f + 315f) % 360f);
    }

    public static int Tickets()
    {
        // Reads the saved count, so it is 0 when nothing has been saved yet.
        return PlayerPrefs.GetInt("game.tickets");
    }

    public static bool Shown(ConfirmationDialogController dialog)
    {
        // A dialog counts as shown when its UIGroupController is visible.
        return Scene.Visible(dialog.GetComponent<UIGroupController>());
    }

    public static int Calls(string call)
    {
        // Counts exact matches only, so a call made twice counts 2; tests use this to check how
        // often an achievement is reported.
        return AndroidActivity.Calls.Count(c => c == call);
    }
}

public class GiftAndWheelTests
{
    [Fact]
    public void OpeningGiftsAfterARunGivesATicketEachThenContinueShowsTheWheel()
    {
        GameController game = Scene.Load();
        Scene.Click("SignIn");
        // The gift count is saved before the run, so the panel that follows the run offers two
        // gifts.
        PlayerPrefs.SetInt("GiftNumber", 2);
        AroundRun.EndRun();
        Assert.True(Scene.Visible(game.menus.giftPanel));
        Assert.True(Scene.Shows("GiftNum: x 2"));

        Scene.Click("GiftOpen");
        Host.Frame();
        // Opening a gift shows a video ad, and a frame passes before the counts are checked.
        Assert.Contains("Show YOUR_VIDEO_BLOCK_ID_4", AndroidActivity.Calls);
        Assert.True(Scene.Shows("GiftNum: x 1"));
        // After the first run there are 3 tickets, so each gift adds one: 3 to 4, then 4 to 5.
        Assert.Equal(4, AroundRun.Tickets());
        Scene.Click("GiftOpen");
        Host.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("GiftNumber"));
        Assert.Equal(5, AroundRun.Tickets());
        // The first-gift achievement is reported once, although two gifts were opened.
        Assert.Equal(1, AroundRun.Calls("UnlockAchievements achievement_first_gift"));
        // With no gift left, the GiftOpen button is no longer on screen.
        Assert.False(Scene.Shows("[GiftOpen"));

        Scene.Click("GiftContinue");
        Assert.False(Scene.Visible(game.menus.giftPanel));
        Assert.True(Scene.Visible(game.menus.fortuneWheel));
        Scene.NoErrors();
    }

    [Fact]
    public void GetOnTheLobbyGiftPanelStartsPlaying()
    {
        GameController game = Scene.Load();
        Scene.Click("Gifts");
        Assert.True(Scene.Shows("GiftNum: x 0"));
        // From the lobby with no gifts there is no Continue button, only Get, which starts play
        // with the tutorial.
        Assert.False(Scene.Shows("[GiftContinue"));

        Scene.Click("GiftGet");
        Assert.False(Scene.Visible(game.menus.giftPanel));
        Assert.True(Scene.Visible(game.menus.ingame));
        Assert.True(Scene.Visible(game.menus.tutorial.GetComponent<UIGroupController>()));
        Scene.NoErrors();
    }

    [Fact]
    public void SpinCostsTwoTicketsAndPaysTheTicketPrizeThenContinueOpensGameComplete()
    {
        GameController game = Scene.Load();
        AroundRun.EndRun();
        Assert.True(Scene.Visible(game.menus.fortuneWheel));

        AroundRun.AimAt(FortuneWhelController.BonusType.Ticket);
        Scene.Click("Spin");
        // The spin costs 2 of the 3 tickets at once, before the wheel stops.
        Assert.Equal(1, AroundRun.Tickets());
        // While the wheel turns, Host.Click returns a locked message for Spin and WheelClose
        // instead of clicking them.
        Assert.Equal("Spin is locked", Host.Click("Spin"));
        Assert.Equal("WheelClose is locked", Host.Click("WheelClose"));
        Scene.Seconds(7f);
        Assert.True(Scene.Shows("PrizeName: 2 张奖券"));
        // The ticket prize adds 2, so 1 becomes 3, and the Spin button is gone once a prize is
        // paid.
        Assert.Equal(3, AroundRun.Tickets());
        Assert.False(Scene.Shows("[Spin"));

        Scene.Click("WheelContinue");
        Assert.False(Scene.Visible(game.menus.fortuneWheel));
        Assert.True(Scene.Visible(game.menus.gameComplete));
        Scene.NoErrors();
    }

    [Fact]
    public void ThePrizeIsTheSlotUnderTheArrowAfterTheAngleWraps()
    {
        GameController game = Scene.Load();
        AroundRun.EndRun();
        FortuneWhelController wheel = game.controllers.fortuneWheelController;
        // 300 + 67.5 wraps to 7.5 degrees: slot 0.
        wheel.wheel.transform.localEulerAngles = new Vector3(0f, 0f, 300f);
        Scene.Click("Spin");
        Scene.Seconds(7f);

        // After the wrap the arrow is over slot 0, so the prize icons, name and text must all come
        // from that slot.
        FortuneWhelController.WheelElement slot = wheel.wheelBonuses[0];
        Assert.Same(slot.icon, wheel.itemPlaceholder[0].sprite);
        Assert.Same(slot.icon, wheel.descriptionIcon.sprite);
        Assert.True(Scene.Shows("PrizeName: " + LanguageManager.Instance.GetTextValue(slot.shortDescriptionID)));
        Assert.True(Scene.Shows("PrizeText: " + LanguageManager.Instance.GetTextValue(slot.longDescriptionID)));
        Scene.NoErrors();
    }

    [Fact]
    public void UnderTwoTicketsSpinOffersTheTicketStackAndChargesNothing()
    {
        Scene.Load();
        // The saved count takes effect only after the relaunch below, because the game reads it
        // when the scene loads.
        PlayerPrefs.SetInt("game.tickets", 1);
        GameController game = AroundRun.Relaunch();
        AroundRun.EndRun();

        Scene.Click("Spin");
        Assert.True(AroundRun.Shown(game.uiDialogs.buyConfirmation));
        Assert.True(Scene.Shows("BuyConfirmationMessage: 奖券不足。要买一叠奖券吗？"));
        // With 1 ticket the spin is refused and nothing is charged; the dialog offers the ticket
        // stack instead.
        Assert.Equal(1, AroundRun.Tickets());
        Scene.Click("BuyConfirmationYes");
        Host.Frame();
        Assert.Contains("PayProduct ticket_stack", AndroidActivity.Calls);
        // Yes only asks the platform to sell the stack; the count stays 1 and Spin stays on
        // screen.
        Assert.Equal(1, AroundRun.Tickets());
        Assert.True(Scene.Shows("[Spin"));
        Scene.NoErrors();
    }

    [Fact]
    public void TheWheelSecretGivesTwoTicketsOnceOnConfirmation()
    {
        GameController game = Scene.Load();
        AroundRun.EndRun();
        Scene.Click("Secret");
        Assert.True(Scene.Shows("InformationMessage: 你发现了一个秘密！领取 2 张奖券。"));
        // The message appears first, and the 2 tickets are added only on Yes, taking 3 to 5.
        Assert.Equal(3, AroundRun.Tickets());
        Scene.Click("InformationYes");
        Assert.Equal(5, AroundRun.Tickets());

        Scene.Click("Secret");
        // A second click on the secret shows no dialog and gives nothing.
        Assert.False(AroundRun.Shown(game.uiDialogs.information));
        Assert.Equal(5, AroundRun.Tickets());
        Scene.NoErrors();
    }

    [Fact]
    public void ASavedWheelBonusIsAppliedToTheNextRunAndCleared()
    {
        Scene.Load();
        AroundRun.EndRun();
        AroundRun.SpinTo(FortuneWhelController.BonusType.AdditionalBonusTime);
        // The wheel saves the bonus for the next run instead of applying it now.
        Assert.Equal(1, PlayerPrefs.GetInt("game.fortunewheel.bonustime"));

        Scene.Click("WheelContinue");
        Scene.Click("Restart");
        Scene.Seconds(3.2f);
        GameController game = GameController.Get();
        Assert.True(game.IsGameStarted());
        // After the restart and 3.2 seconds the new run has begun with 15 seconds of bonus mode,
        // the saved key is deleted and the bonus icon was told to show.
        Assert.Equal(15f, game.bonusModeInSeconds);
        Assert.False(PlayerPrefs.HasKey("game.fortunewheel.bonustime"));
        Assert.Contains("Show", game.controllers.inGameController.bonusIconAnimator.triggers);
        Scene.NoErrors();
    }

    [Fact]
    public void GameCompleteShowsTheRecordAndProgressAndSendsAdScreenshotAndScore()
    {
        GameController game = Scene.Load();
        string shot = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // The old screenshot is deleted first, so the check at the end proves this run wrote one.
        File.Delete(shot);
        Scene.Click("SignIn");
        AroundRun.EndRun();
        int score = game.controllers.scoreController.currentLevelScore;
        Scene.Click("WheelClose");

        Assert.True(score > 0);
        Assert.True(Scene.Visible(game.menus.gameComplete));
        // On the first run the score is also the best score, so both numbers are equal and the
        // record is new.
        Assert.True(Scene.Shows("ScoreLine: 得分 " + score + " / 最高 " + score));
        Assert.True(Scene.Shows("BestScore: " + score));
        Assert.True(Scene.Shows("NewRecord: 新纪录！"));
        Assert.Equal(score, PlayerPrefs.GetInt("game.BestScore"));
        // The next character costs 50.
        Assert.Equal(score * 100f / 50f, game.controllers.gameCompleteController.endProgress, 3);
        // Two seconds let the progress bar fill from zero.
        Scene.Seconds(2f);
        Assert.True(game.controllers.gameCompleteController.progressImage.fillAmount > 0f);
        Assert.Contains("ShowInterstitialAd YOUR_INTERSTITIAL_BLOCK_ID", AndroidActivity.Calls);
        // The interstitial ad and the leaderboard score are requested as the screen opens; the
        // score is sent because of the SignIn click above.
        Assert.Contains("CommitScoreLeaderBoard " + score, AndroidActivity.Calls);
        Assert.True(File.Exists(shot));
        Scene.NoErrors();
    }

    [Fact]
    public void WithEveryCharacterOpenedGameCompleteShowsTheRunsScore()
    {
        GameController game = Scene.Load();
        ScoreController scores = game.controllers.scoreController;
        // A total equal to the last character's cost means every character is open.
        scores.totalScore = scores.scoreTable.Last().scoreCost;
        AroundRun.EndRun();
        Scene.Click("WheelClose");

        Assert.True(scores.currentLevelScore > 0);
        Assert.True(Scene.Shows("AllOpened"));
        // The RunScore line must equal a whole screen line, so a score with extra digits would not
        // match.
        Assert.Contains("RunScore: " + scores.currentLevelScore, Host.ScreenText().Split('\n'));
        Scene.NoErrors();
    }

    [Fact]
    public void ScoresOfOneAndThreeThousandReportTheirAchievements()
    {
        GameController game = Scene.Load();
        Scene.Click("SignIn");
        AroundRun.EndRun();
        // The score is changed after the run but before WheelClose, so the game-complete screen
        // judges 1000.
        game.controllers.scoreController.currentLevelScore = 1000;
        Scene.Click("WheelClose");
        Assert.Equal(1, AroundRun.Calls("UnlockAchievements achievement_1000"));
        Assert.Equal(0, AroundRun.Calls("UnlockAchievements achievement_3000"));

        Scene.Click("Restart");
        // Six seconds let the new run start and end, bringing the wheel back.
        Scene.Seconds(6f);
        game = GameController.Get();
        Assert.True(Scene.Visible(game.menus.fortuneWheel));
        game.controllers.scoreController.currentLevelScore = 3000;
        Scene.Click("WheelClose");
        // A score of 3000 reports both achievements, so the 1000 one is now counted twice.
        Assert.Equal(2, AroundRun.Calls("UnlockAchievements achievement_1000"));
        Assert.Equal(1, AroundRun.Calls("UnlockAchievements achievement_3000"));
        Scene.NoErrors();
    }

    [Fact]
    public void UnlockCostsFiveTicketsAfterConfirmationAndMovesTheSavedTotalPastTheCharacter()
    {
        GameController game = Scene.Load();
        AroundRun.EndRun();
        int score = game.controllers.scoreController.currentLevelScore;
        AroundRun.SpinTo(FortuneWhelController.BonusType.Stars_100);
        // The 100-star prize adds 100 to the run's score.
        Assert.Equal(score + 100, game.controllers.scoreController.currentLevelScore);
        Scene.Click("WheelContinue");
        // The run passed the next character's cost (50): the total stops just below it.
        Assert.Equal(49, PlayerPrefs.GetInt("game.TotalScore"));
        Scene.Seconds(3.5f);

        Scene.Click("Unlock");
        Assert.True(Scene.Shows("InformationMessage: 解锁需要 5 张奖券。"));
        Assert.True(Scene.Shows("InformationCaption: 奖券不足"));
        // The prize was stars, so the tickets are 3 minus the 2 spent on the spin, which is too
        // few for the 5-ticket unlock.
        Assert.Equal(1, AroundRun.Tickets());
        Scene.Click("InformationYes");

        // Adding 4 tickets gives 5, the exact unlock cost.
        game.controllers.tikectController.AddTickets(4);
        Scene.Click("Unlock");
        Assert.True(Scene.Shows("UnlockConfirmationMessage: 花 5 张奖券解锁小胖？"));
        Assert.Equal(5, AroundRun.Tickets());
        Scene.Click("UnlockConfirmationYes");
        Assert.Equal(0, AroundRun.Tickets());
        // Unlocking spends all 5 tickets, moves the saved total from 49 to 51, past the cost of
        // 50, and selects skin 1.
        Assert.Equal(51, PlayerPrefs.GetInt("game.TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("game.currentSkinID"));
        Assert.Equal(0, PlayerData.Instance.isEnougnButNotUnlock);
        Assert.True(Scene.Shows("NewCharacterName: 小胖"));
        // With the character unlocked, the Unlock button cannot be clicked again.
        Assert.Equal("Unlock is locked", Host.Click("Unlock"));
        Scene.NoErrors();
    }
}
