/*
 * Gives every test the same entry points. Load resets the host and rebuilds mainScene from
 * scratch. Click, Back and Seconds feed input or time and then advance frames, and Shows, Find and
 * Visible read the results back. Load must come first in each test, because it resets the host
 * state that the other helpers act on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads mainScene as the start does, on a fresh engine, and drives it with the host's input.
/// </summary>
public static class Scene
{
    public static GameController Load(RuntimePlatform platform = RuntimePlatform.Android)
    {
        Host.Reset();
        Application.platform = platform;
        // A static flag on the type, cleared by hand so the store setup runs again in this load.
        SkyNetController.hasInit = false;
        MainScene.Register();
        AndroidActivity.CatalogJson = MainScene.StoreCatalog;
        SceneManager.LoadScene(MainScene.Name);
        Host.Frame();
        return GameController.Get();
    }

    public static void Click(string name, int nth = 1)
    {
        // Host.Click answers with the button's state, so a locked or missing button fails here;
        // the frame after lets the handler's effects appear.
        Assert.Equal("clicked " + name, Host.Click(name, nth));
        Host.Frame();
    }

    public static void Back()
    {
        Host.Key(KeyCode.Escape);
        Host.Frame();
    }

    public static void Seconds(float seconds)
    {
        // The time is turned into a whole, rounded number of frames.
        Host.Frames(Mathf.RoundToInt(seconds / Host.FrameTime));
    }

    public static bool Shows(string text)
    {
        return Host.ScreenText().Contains(text);
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Visible(UIGroupController panel)
    {
        // A panel counts as shown while its alpha is above zero, including part way through a
        // fade.
        return panel.GetComponent<CanvasGroup>().alpha > 0f;
    }

    /// <summary>
    /// Plays the tutorial through, as on a first play, and waits out the countdown.
    /// </summary>
    public static void StartRun()
    {
        Click("Play");
        for (int page = 0; page < 3; page++)
        {
            Seconds(5.1f);
            Click("TutorialNext");
        }
        Seconds(5.1f);
        Click("TutorialStart");
        Seconds(3.1f);
    }

    public static void NoErrors()
    {
        // Every error the host logged is listed in the failure message.
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors.Select(e => e.ToString())));
    }
}
