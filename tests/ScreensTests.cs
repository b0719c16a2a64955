/*
 * Walks the screens around a run: the character list and its unlock flow, the continue dialog
 * after an app pause, the Back key on each panel, and reset and restart. Tests reach a state
 * through the AroundRun and Scene helpers. They then check panel visibility, screen text, saved
 * prefs and the calls recorded on AndroidActivity. A run on a fresh load goes through
 * Scene.StartRun because the tutorial has not been seen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    [Fact]
    public void CharacterListShowsOpenedOpeningAndClosedAndChoosingOneChangesTheSkin()
    {
        Scene.Load();
        // Written before the relaunch, so the character list is built from a total score of 200.
        PlayerPrefs.SetInt("game.TotalScore", 200);
        GameController game = AroundRun.Relaunch();
        Scene.Click("Characters");
        Assert.True(Scene.Visible(game.menus.role));
        Assert.False(Scene.Visible(game.menus.lobby));
        // Costs 0, 50, 150 are passed; 300 is being opened (50 of 150 on the way); the rest are closed.
        Assert.True(Scene.Shows("CharacterName: 飞飞"));
        Assert.False(Scene.Shows("CharacterName: 圆圆"));
        Assert.True(Scene.Shows("CharacterPercent: 33.3%"));
        // The fourth entry is the one still opening, and it refuses clicks.
        Assert.Equal("Character is locked", Host.Click("Character", 4));

        // Clicks count entries from 1 but skin ids start at 0, so the third entry saves id 2 and
        // puts that character's left sprite on the player.
        Scene.Click("Character", 3);
        Assert.Equal(2, PlayerPrefs.GetInt("game.currentSkinID"));
        Assert.Same(game.skinManager.characters[2].left, game.playerController.leftSprite.sprite);

        Scene.Click("CharactersClose");
        Assert.True(Scene.Visible(game.menus.lobby));
        Assert.False(Scene.Visible(game.menus.role));
        Scene.NoErrors();
    }

    [Fact]
    public void AnEarnedCharacterUnlocksFromTheListAndShowsAsOpened()
    {
        GameController game = Scene.Load();
        AroundRun.EndRun();
        AroundRun.SpinTo(FortuneWhelController.BonusType.Stars_100);
        Scene.Click("WheelContinue");
        // Added after the wheel; the unlock below spends tickets down to 0.
        game.controllers.tikectController.AddTickets(4);
        Scene.Click("CompleteCharacters");
        Assert.True(Scene.Visible(game.menus.role));
        Assert.True(Scene.Shows("CharacterPercent: 100.0%"));

        Scene.Click("CharacterLock");
        Scene.Click("UnlockConfirmationYes");
        Assert.Equal(0, AroundRun.Tickets());
        Assert.Equal(1, PlayerPrefs.GetInt("game.currentSkinID"));
        // The second entry, locked before, now accepts a click.
        Assert.Equal("clicked Character", Host.Click("Character", 2));
        Assert.True(Scene.Shows("CharacterName: 小胖"));
        Scene.NoErrors();
    }

    [Fact]
    public void AppPauseDuringARunStopsTheFieldUntilTheDialogResumesWithAJump()
    {
        Scene.Load();
        Scene.StartRun();
        // The lowest block is followed, so any scrolling shows as a change in its y.
        Transform block = GameObject.FindGameObjectsWithTag("Block").OrderBy(b => b.transform.position.y).First().transform;
        Transform hero = GameObject.Find("Hero").transform;
        // A pause followed at once by a resume is enough to freeze the run behind the continue
        // dialog.
        Host.Pause(true);
        Host.Pause(false);
        Vector3 blockAt = block.position;
        Vector3 heroAt = hero.position;
        Scene.Seconds(1f);
        Assert.Equal(blockAt, block.position);
        Assert.Equal(heroAt, hero.position);
        Assert.True(Scene.Shows("InformationMessage: 繼續遊戲"));

        Animator animator = hero.GetComponent<Animator>();
        // Cleared so that the jump found below can only come from the dialog's Yes.
        animator.triggers.Clear();
        Scene.Click("InformationYes");
        Assert.Contains("jump", animator.triggers);
        Scene.Seconds(0.1f);
        Assert.True(block.position.y > blockAt.y);
        Scene.NoErrors();
    }

    [Fact]
    public void BackOnTheLobbyAsksTheExitDialogAndBackFromTheShopReturns()
    {
        GameController game = Scene.Load();
        Scene.Click("Shop");
        Scene.Back();
        Assert.True(Scene.Visible(game.menus.lobby));
        Assert.False(Scene.Visible(game.menus.shop));
        // Back from the shop only returns to the lobby; the exit dialog needs a second Back on the
        // lobby itself.
        Assert.DoesNotContain("ShowGameExit", AndroidActivity.Calls);

        Scene.Back();
        Assert.Contains("ShowGameExit", AndroidActivity.Calls);
        Scene.NoErrors();
    }

    [Fact]
    public void BackClosesTheLobbysGiftPanelAndCharacterList()
    {
        GameController game = Scene.Load();
        Scene.Click("Gifts");
        Scene.Back();
        Assert.False(Scene.Visible(game.menus.giftPanel));
        Assert.True(Scene.Visible(game.menus.lobby));

        Scene.Click("Characters");
        Scene.Back();
        Assert.False(Scene.Visible(game.menus.role));
        Assert.True(Scene.Visible(game.menus.lobby));
        Assert.DoesNotContain("ShowGameExit", AndroidActivity.Calls);
        Scene.NoErrors();
    }

    [Fact]
    public void BackDuringARunPausesAndBackAgainResumes()
    {
        GameController game = Scene.Load();
        Scene.StartRun();
        Scene.Back();
        Assert.True(game.isGamePause);
        Assert.True(Scene.Shows("InformationMessage: 繼續遊戲"));

        Scene.Back();
        Assert.False(game.isGamePause);
        Assert.False(AroundRun.Shown(game.uiDialogs.information));
        Scene.NoErrors();
    }

    [Fact]
    public void BackAfterARunStepsFromGiftsToWheelToGameCompleteAndRestartsToTheLobby()
    {
        GameController game = Scene.Load();
        // A waiting gift makes the run end on the gift panel, the first of the steps that Back
        // walks through.
        PlayerPrefs.SetInt("GiftNumber", 1);
        AroundRun.EndRun();
        Scene.Back();
        Assert.False(Scene.Visible(game.menus.giftPanel));
        Assert.True(Scene.Visible(game.menus.fortuneWheel));
        Scene.Back();
        Assert.False(Scene.Visible(game.menus.fortuneWheel));
        Assert.True(Scene.Visible(game.menus.gameComplete));

        Scene.Click("CompleteCharacters");
        Scene.Back();
        Assert.False(Scene.Visible(game.menus.role));
        Assert.True(Scene.Visible(game.menus.gameComplete));

        Scene.Back();
        // Back on game complete reloads the scene, hence the extra frame and the fresh
        // GameController lookup.
        Host.Frame();
        Assert.DoesNotContain("ShowGameExit", AndroidActivity.Calls);
        Assert.True(Scene.Visible(GameController.Get().menus.lobby));
        Scene.NoErrors();
    }

    [Fact]
    public void ResetWipesProgressToTheLobbyAndRestartStartsTheNextRunAtOnce()
    {
        GameController game = Scene.Load();
        Scene.Click("FreeTicket");
        Host.Frame();
        // One free ticket makes 4; Reset brings the count back to the starting 3.
        Assert.Equal(4, AroundRun.Tickets());
        Scene.Click("Reset");
        Host.Frame();
        game = GameController.Get();
        Assert.True(Scene.Visible(game.menus.lobby));
        Assert.True(Scene.Shows("Tickets: 3"));

        // The tutorial shows again: StartRun plays it through.
        AroundRun.EndRun();
        Scene.Click("WheelClose");
        Scene.Click("Restart");
        Host.Frame();
        game = GameController.Get();
        Assert.False(Scene.Visible(game.menus.lobby));
        Assert.True(Scene.Visible(game.menus.ingame));
        Assert.True(Scene.Shows("CountdownText: 3"));
        // The new scene opens straight into the countdown, and no "startImmediately" key is left
        // behind.
        Assert.False(PlayerPrefs.HasKey("startImmediately"));
        Scene.Seconds(3.1f);
        Assert.True(game.IsGameStarted());
        Scene.NoErrors();
    }
}
