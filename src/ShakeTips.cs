/*
 * Shows a tip object and pulses its scale in a loop while the ad slot at index blockid is playable
 * and no countdown is running, and hides it otherwise. Start runs the check once, and RefleshState
 * re-runs it later. RefleshState builds the pulse only when none has been created yet.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeTips : MonoBehaviour {

    bool isHide;
    public int blockid;
    Sequence s0;

	void Start () {
        play();
    }
    private void play()
    {
        if (isAdPlayable() && PlayerData.Instance.isCountDowning == 0)
        {
            show();
            s0 = DOTween.Sequence();
            // One cycle scales to 1.2, 0.8, 1.1, 0.9 and then 1 over 1.0 s, then waits 0.5 s,
            // giving 1.5 s, and repeats forever.
            s0.Append(transform.DOScale(1.2f, 0.25f));
            s0.Append(transform.DOScale(0.8f, 0.5f));
            s0.Append(transform.DOScale(1.1f, 0.1f));
            s0.Append(transform.DOScale(0.9f, 0.1f));
            s0.Append(transform.DOScale(1, 0.05f));
            s0.AppendInterval(0.5f);
            s0.SetLoops(-1);
        }
        else
        {
            hide();
        }
    }
    public void show()
    {
        isHide = false;
        this.gameObject.SetActive(true);
    }
    public void hide()
    {
        isHide = true;
        this.gameObject.SetActive(false);
    }
    //判断付费点是否已经开启
    private bool isAdPlayable()
    {
        // blockid indexes SkyNetController.blockids, so it must be within that array's range.
        return SkyNetController.Instance.IsAdPlayable(SkyNetController.blockids[blockid]);
    }
    public bool isTipsHide()
    {
        return isHide;
    }
    /// <summary>
    /// Toggles visibility, and starts the pulse if it was not started in Start.
    /// </summary>
    public void RefleshState()
    {       
        if (isAdPlayable() && PlayerData.Instance.isCountDowning == 0)
        {
            show();
            // Skipping the rebuild when a sequence already exists avoids stacking a second looping
            // pulse on the same transform.
            if (s0 == null)
                play();
        }
        else
        {
            hide();
        }
    }
}
