/*
 * Checks the lobby right after a fresh load, plus three scene-wide behaviours: the UI language
 * chosen by LocalizationController, the FPS readout and the main camera's viewport height. Each
 * test starts from Scene.Load. It reads results back through screen text, component state or the
 * camera, advancing time with Scene.Seconds or Host.Frame.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void LaunchShowsTheLobbyWithItsTextsTicketsAndSignIn()
    {
        GameController game = Scene.Load();
        // Recorded before any frame runs, so the later comparison can show that the lobby lifted
        // the start block.
        Vector3 block = GameObject.Find("StartBlock").transform.position;
        Scene.Seconds(1f);

        Assert.True(Scene.Visible(game.menus.lobby));
        Assert.True(Scene.Visible(game.menus.background));
        Assert.False(Scene.Visible(game.menus.ingame));
        Assert.False(Scene.Visible(game.menus.fortuneWheel));
        Assert.True(Scene.Shows("[Play: 开始]"));
        Assert.True(Scene.Shows("Tickets: 3"));
        Assert.True(Scene.Shows("[SignIn: 登录]"));
        Assert.False(Scene.Shows("[SignOut"));
        Assert.True(Scene.Find<BackgroundMusicController>("Music").menuMusic.isPlaying);
        Assert.Contains("jump", Scene.Find<Animator>("Hero").triggers);
        Assert.True(GameObject.Find("StartBlock").transform.position.y > block.y);
        Scene.NoErrors();
    }

    [Fact]
    public void LocaleIsForcedElseTheDevicesElseTheDefault()
    {
        GameController game = Scene.Load();
        LocalizationController localization = Scene.Find<LocalizationController>("Localization");
        Image logo = Scene.Find<Image>("Logo");
        Sprite logoSprite = logo.sprite;
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            // A forced locale wins over the device's culture, and the logo sprite is swapped along
            // with the texts.
            localization.ChangeLocale("en");
            localization.LocalizeElements();
            Assert.True(Scene.Shows("[Play: Play]"));
            Assert.NotSame(logoSprite, logo.sprite);

            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // With no argument the device culture decides, and fr-FR falls back to the default
            // label.
            localization.ChangeLocale();
            localization.LocalizeElements();
            Assert.True(Scene.Shows("[Play: 开始]"));

            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            localization.ChangeLocale();
            localization.LocalizeElements();
            Assert.True(Scene.Shows("[Play: Play]"));
        }
        finally
        {
            // The UI culture is shared by everything on this thread, so it is put back even when
            // an assert above fails.
            CultureInfo.CurrentUICulture = culture;
        }
        game.controllers.scoreController.AddScore(7);
        Assert.Equal("Score 7 / best 0", Scene.Find<Text>("ScoreLine").text);
        Assert.Equal("3", Scene.Find<Text>("GameCompleteTickets").text);
        Scene.NoErrors();
    }

    [Fact]
    public void FpsIsShownAndColouredByRate()
    {
        Scene.Load();
        Text fps = Scene.Find<Text>("FPS");
        Scene.Seconds(0.6f);
        // After 0.6 s of frames the readout shows this rate in green.
        Assert.Equal("50.00 FPS", fps.text);
        Assert.Equal(Color.green, fps.color);
    }

    [Fact]
    public void CameraViewportHeightFollowsTheScreensAspect()
    {
        Scene.Load();
        Camera camera = Camera.main;
        Assert.Equal(1.001f, camera.rect.height, 3);

        Screen.width = 1024;
        Screen.height = 768;
        Host.Frame();
        // A 1024x768 screen gives 768 / 1024 = 0.75, plus the same 0.001 seen at load, so 0.751.
        Assert.Equal(0.768f / 1.024f + 0.001f, camera.rect.height, 3);
    }
}
