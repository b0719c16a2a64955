/*
 * Wiggles a UI button with an endlessly looping DOTween rotation sequence to draw attention to it.
 * Start makes the button interactable and begins the wiggle unless the GameCompleteAdCountdown
 * time in PlayerData is positive. StopPlay kills a playing sequence and snaps the rotation back to
 * zero. StartPlay builds a fresh sequence when none exists or the stored one is not playing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RotateAnim : MonoBehaviour {

    private Sequence seq;

    // Use this for initialization
    void Start () {
        
        if (isAdPlayable())
        {
            this.gameObject.GetComponent<Button>().interactable = true;

            bool isCountingDown = false;
            // A positive Ticks value means a countdown is running, so the wiggle is not started
            // here and StartPlay has to be called later.
            if (PlayerData.Instance.GetAdTime("GameCompleteAdCountdown").Ticks > 0)
            {
                isCountingDown = true;
            }

            if (!isCountingDown)
            {
                StartPlay();
            }
        }
        else
        {            
            this.gameObject.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// Returns a constant true, so Start enables the button and StartPlay goes ahead.
    /// </summary>
    private bool isAdPlayable()
    {
        return true;
    }
    public  void StopPlay()
    {
        // A sequence that exists but is not playing is not killed, but the rotation is still
        // reset.
        if (null != seq && seq.IsPlaying())
        {
            seq.Kill();
        }
        this.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.identity;
    }
    public void StartPlay()
    {
        if (!isAdPlayable())
        {
           return;
        }
        if (null == seq)
        {
            RectTransform rectTransform = this.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                // One loop turns +20, -20, +10, -10 and then back to 0 degrees over 0.75 s, then
                // waits 0.5 s, giving a 1.25 s cycle; SetLoops(-1) repeats it forever.
                seq = DOTween.Sequence();
                seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, 20), 0.1f));
                seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, -20), 0.2f));
                seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, 10), 0.15f));
                seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, -10), 0.1f));
                seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f));
                seq.AppendInterval(0.5f);
                seq.SetLoops(-1);
            }
        }
        else
        {
            // After StopPlay the stored sequence no longer plays, so a new one replaces it here.
            if (!seq.IsPlaying())
            {
                RectTransform rectTransform = this.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    seq = DOTween.Sequence();
                    seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, 20), 0.1f));
                    seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, -20), 0.2f));
                    seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, 10), 0.15f));
                    seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, -10), 0.1f));
                    seq.Append(rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f));
                    seq.AppendInterval(0.5f);
                    seq.SetLoops(-1);
                }
            }
        }
    }
}
