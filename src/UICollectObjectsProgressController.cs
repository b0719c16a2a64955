/*
 * Counts collections up to objectsToCollect and shows the ratio as the bar's fillAmount. Both game
 * start and game over clear it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts collected bonus blocks; a full bar calls onProgressComplete once until Reset.
/// </summary>
public class UICollectObjectsProgressController : MonoBehaviour
{
    public Image progressBar;
    public int objectsToCollect = 5;
    public Action onProgressComplete;

    private int count;

    public void Increment()
    {
        // Calls after the bar is full are ignored, which keeps onProgressComplete from firing more
        // than once.
        if (count >= objectsToCollect)
        {
            return;
        }

        count++;
        // With 5 to collect, the third call sets the fill to 3 / 5 = 0.6.
        UpdateProgressBar((float)count / objectsToCollect);

        if (count >= objectsToCollect && onProgressComplete != null)
        {
            onProgressComplete();
        }
    }

    public void Reset()
    {
        count = 0;
        UpdateProgressBar(0f);
    }

    public void UpdateProgressBar(float fill)
    {
        progressBar.fillAmount = fill;
    }

    public void GameStart()
    {
        Reset();
    }

    public void GameOver()
    {
        Reset();
    }
}
