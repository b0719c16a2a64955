/*
 * Wraps each sound effect in a named method. Some take a bool that plays or stops their source,
 * some just play, and those with variant arrays pass the array to Common.PlayRandomSound to pick
 * one. Callers reach sounds only through these methods, never through the fields' AudioSource
 * calls directly.
 */
using UnityEngine;

/// <summary>
/// The game's sound effects. Arrays hold variants, one of which is picked at random.
/// </summary>
public class Sounds : MonoBehaviour
{
    public AudioSource game_Stun;
    public AudioSource fortuneWheel_Spin;
    public AudioSource fortuneWheel_ShowPrize;
    public AudioSource[] char_Base_Emotion;
    public AudioSource char_Death_Enemy;
    public AudioSource char_Death_SideKiller;
    public AudioSource[] enemy_Pain;
    public AudioSource[] playerJumpSound;
    public AudioSource char_Jump_Bonus;
    public AudioSource newRecordSound;
    public AudioSource gameComplete_PointBar;
    public AudioSource gameComplete_CharUnlock;
    public AudioSource game_BonusShow;

    public void Game_Stun(bool play)
    {
        PlayOrStop(game_Stun, play);
    }

    /// <summary>
    /// Spin, stun and point-bar are the only sounds this class can also stop.
    /// </summary>
    public void FortuneWheel_Spin(bool play)
    {
        PlayOrStop(fortuneWheel_Spin, play);
    }

    public void FortuneWheel_ShowPrize()
    {
        fortuneWheel_ShowPrize.Play();
    }

    public void Char_Base_Emotion()
    {
        Common.PlayRandomSound(char_Base_Emotion);
    }

    public void Char_Death_Enemy()
    {
        char_Death_Enemy.Play();
    }

    public void Char_Death_SideKiller()
    {
        char_Death_SideKiller.Play();
    }

    public void Enemy_Pain()
    {
        Common.PlayRandomSound(enemy_Pain);
    }

    public void PlayerJumpSound()
    {
        Common.PlayRandomSound(playerJumpSound);
    }

    public void Char_Jump_Bonus()
    {
        char_Jump_Bonus.Play();
    }

    public void NewRecordSound()
    {
        newRecordSound.Play();
    }

    public void GameComplete_PointBar(bool play)
    {
        PlayOrStop(gameComplete_PointBar, play);
    }

    public void GameComplete_CharUnlock()
    {
        gameComplete_CharUnlock.Play();
    }

    public void Game_BonusShow()
    {
        game_BonusShow.Play();
    }

    /// <summary>
    /// AudioSource.Play restarts a source that is already playing, so a repeated true call starts
    /// the sound over rather than layering it.
    /// </summary>
    private static void PlayOrStop(AudioSource source, bool play)
    {
        if (play)
        {
            source.Play();
        }
        else
        {
            source.Stop();
        }
    }
}
