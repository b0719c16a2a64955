/*
 * Tracks the combo by time. EnemyKilled grows or restarts the count, adds scorePerKill times the
 * count through the ScoreController, and from the second chained kill on shows a pooled effect
 * reading "x" and the count.
 */
using UnityEngine;

/// <summary>
/// Kills within comboDuratation of the previous one raise the combo, which multiplies the kill
/// score.
/// </summary>
public class ComboController : MonoBehaviour
{
    public float comboDuratation = 2f;
    public ScoreController scoreController;
    public ObjectsPool objectsPool;

    private int combo;
    /// <summary>
    /// With negative infinity, the first kill always falls outside the window and starts the combo
    /// at one.
    /// </summary>
    private float lastKillTime = float.NegativeInfinity;

    /// <summary>
    /// Raises the combo and restarts the window, so the next kill inside it builds on the raised
    /// count.
    /// </summary>
    public void Add(int amount)
    {
        combo += amount;
        lastKillTime = Time.time;
    }

    public void EnemyKilled(Vector3 position)
    {
        float now = Time.time;
        // With the default 2 s window, kills at 10.0 and 11.5 give combo 2 and double score; a
        // third kill at 14.0 resets to 1.
        if (now - lastKillTime <= comboDuratation)
        {
            combo++;
        }
        else
        {
            combo = 1;
        }
        lastKillTime = now;

        scoreController.AddScore(scoreController.scorePerKill * combo);

        if (combo > 1)
        {
            ShowComboEffect(position);
        }
    }

    /// <summary>
    /// Block interactions only drop an expired combo to zero; they never refresh the timer.
    /// </summary>
    public void BlockIteraction()
    {
        LapseIfExpired();
    }

    private void LapseIfExpired()
    {
        if (Time.time - lastKillTime > comboDuratation)
        {
            combo = 0;
        }
    }

    private void ShowComboEffect(Vector3 position)
    {
        GameObject effect = objectsPool.GiveComboEffect();
        effect.transform.position = position;

        TextMesh text = effect.GetComponentInChildren<TextMesh>();
        if (text != null)
        {
            text.text = "x" + combo;
        }
    }
}
