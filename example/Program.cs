/*
 * Drives the main scene from standard input. It registers and loads the scene and runs one frame,
 * then reads one command per line and maps it onto Host calls until input ends. Tap, back and
 * click each run one frame after their input so their effect shows. Pause, resume and screen run
 * no frame.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: loads mainScene and runs it, one typed command a line, until the input ends.
/// </summary>
public static class Program
{
    const string Help = "commands: frames N | tap | back | click NAME [N] | pause | resume | screen";

    public static void Main()
    {
        MainScene.Register();
        // The catalog is set before the scene loads, so a product request from the scene is
        // answered with it instead of the empty default.
        AndroidActivity.CatalogJson = MainScene.StoreCatalog;
        SceneManager.LoadScene(MainScene.Name);
        Host.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            int n;
            switch (words[0])
            {
                case "frames":
                    // A missing or unparsable count falls back to one frame: "frames 5" runs five,
                    // "frames x" runs one.
                    Host.Frames(words.Length > 1 && int.TryParse(words[1], out n) ? n : 1);
                    break;
                case "tap":
                    Host.Tap();
                    Host.Frame();
                    break;
                case "back":
                    Host.Key(KeyCode.Escape);
                    Host.Frame();
                    break;
                case "click":
                    if (words.Length < 2)
                    {
                        Console.WriteLine(Help);
                        break;
                    }
                    // Click's result is printed before the frame runs; "click Play 3" passes 3 as
                    // the count and "click Play" passes 1.
                    Console.WriteLine(Host.Click(words[1], words.Length > 2 && int.TryParse(words[2], out n) ? n : 1));
                    Host.Frame();
                    break;
                case "pause":
                    Host.Pause(true);
                    break;
                case "resume":
                    Host.Pause(false);
                    break;
                case "screen":
                    Console.Write(Host.ScreenText());
                    break;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }
    }
}
