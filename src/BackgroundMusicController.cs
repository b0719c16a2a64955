/*
 * Holds the menu and game music sources and switches between them, stopping one before playing the
 * other; Awake publishes the latest instance through the static Instance.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{
    public static BackgroundMusicController Instance;

    public AudioSource menuMusic;
    public AudioSource gameMusic;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Starts the menu music unless some music is already playing.
    /// </summary>
    public void StartBackgroundMusic()
    {
        // Checking both sources keeps a repeated start from restarting music that is already
        // running.
        if (!menuMusic.isPlaying && !gameMusic.isPlaying)
        {
            menuMusic.Play();
        }
    }

    public void SwitchToMenu()
    {
        gameMusic.Stop();
        menuMusic.Play();
    }

    public void SwitchToGame()
    {
        menuMusic.Stop();
        gameMusic.Play();
    }
}
