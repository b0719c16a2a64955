/*
 * Shows a countdown on an ad button until the ad cooldown stored in PlayerData under adKey runs
 * out. Start reads the stored countdown flag, so a cooldown carries over between sessions. While
 * that flag is set, Update calls RefreshStatus every frame. RefreshStatus shows the remaining
 * time, or hides the text and re-enables the button once no time is left. OnAdButtonClick records
 * a new start time and starts the polling again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AdCountDownScript : MonoBehaviour
{
    public Text CountdownTextMesh;
    public string adKey = string.Empty;
    public Button playIcon;
    ShakeTips tips;
    private bool isCountDowning;

    void Start()
    {
        tips = this.gameObject.GetComponentInChildren<ShakeTips>();
        // The flag is stored as an int; any nonzero value counts as counting down.
        isCountDowning = Singleton<PlayerData>.Instance.isCountDowning == 0 ? false : true;
        // Runs once even when no countdown is active, so the text and button match the stored
        // state from the first frame.
        RefreshStatus();
    }



    void Update()
    {
        if (isCountDowning)
        {
            RefreshStatus();
        }
    }

    public void SetCountdown()
    {
        isCountDowning = true;
    }

    private void RefreshStatus()
    {
        // Tips are only refreshed while the button is usable and the tips are currently hidden.
        if (playIcon.IsInteractable() && tips != null && tips.isTipsHide()) 
        {
            tips.RefleshState();
        }
        if (CountdownTextMesh)
        {
            TimeSpan timeSpan = Singleton<PlayerData>.Instance.GetAdTime(adKey);
            // GetAdTime returns zero ticks both when no cooldown exists and when it has just
            // expired, so both cases unlock the button.
            if (timeSpan.Ticks <= 0)
            {
                isCountDowning = false;
                CountdownTextMesh.gameObject.SetActive(false);
                if (playIcon)
                {
                    playIcon.interactable = true;

                    RotateAnim rotate = this.gameObject.GetComponent<RotateAnim>();
					if (rotate) {
						rotate.StartPlay();
					}
                
                }
                
            }
            else
            {
                CountdownTextMesh.gameObject.SetActive(true);
                if (playIcon)
                {
                    playIcon.interactable = false;
                }
                // Adding the span to DateTime.MinValue turns it into a DateTime so the mm:ss
                // format works; 545 seconds left shows "09:05".
                CountdownTextMesh.text = (DateTime.MinValue + timeSpan).ToString("mm\\:ss");
            }
        }
    }

    public void OnAdButtonClick()
    {
        // The start time must be saved before polling begins, or the next RefreshStatus would see
        // zero time left and unlock the button at once.
        Singleton<PlayerData>.Instance.SetAdTime(adKey);
        Singleton<PlayerData>.Instance.isCountDowning = 1;
        SetCountdown();
        if (playIcon)
        {
            playIcon.interactable = false;
        }
        RotateAnim rotate = this.gameObject.GetComponent<RotateAnim>();
        if (rotate)
        {
            rotate.StopPlay();
        }
        

        if (tips != null) {
            tips.hide();
        }
    }

    public void OnAdPlaySuccess(string msg)
    {
        
    }

    private bool isAdPlayable()
    {
        return SkyNetController.Instance.IsAdPlayable(SkyNetController.blockids[2]);
    }

}
