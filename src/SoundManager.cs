using UnityEngine;

/// <summary>
/// The sound on/off setting, saved in PlayerPrefs and applied through the AudioListener volume.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private const string soundKey = "game.sound.enabled";

    void Start()
    {
        AudioListener.volume = IsSoundEnabledInConfig() ? 1f : 0f;
    }

    public bool IsSoundEnabledInConfig()
    {
        return PlayerPrefs.GetInt(soundKey, 1) == 1;
    }

    public void Disable()
    {
        PlayerPrefs.SetInt(soundKey, 0);
        AudioListener.volume = 0f;
    }

    public void Enable()
    {
        PlayerPrefs.SetInt(soundKey, 1);
        AudioListener.volume = 1f;
    }
}
