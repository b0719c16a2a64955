/*
 * Runs the countdown off Time.time rather than a coroutine. StartCountdown records the start, and
 * Update recomputes the shown number each frame until three seconds have passed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shows 3, 2, 1 one second apart, then hides the text and invokes onCountdownEnded.
/// </summary>
public class CountdownController : MonoBehaviour
{
    private const int seconds = 3;

    public Text countdownText;
    public UnityEvent onCountdownEnded = new UnityEvent();

    private bool isCounting;
    private float startTime;

    void Start()
    {
        // Start hides the text only if no countdown has begun, so a countdown started earlier
        // stays visible.
        if (!isCounting)
        {
            countdownText.gameObject.SetActive(false);
        }
    }

    public void StartCountdown()
    {
        isCounting = true;
        startTime = Time.time;
        countdownText.gameObject.SetActive(true);
        countdownText.text = seconds.ToString();
    }

    void Update()
    {
        if (!isCounting)
        {
            return;
        }

        float elapsed = Time.time - startTime;
        if (elapsed >= seconds)
        {
            // The flag is cleared first, so later frames return early and the event fires only
            // once.
            isCounting = false;
            countdownText.gameObject.SetActive(false);
            onCountdownEnded.Invoke();
        }
        else
        {
            // At 1.4 s elapsed the text reads 3 − 1 = 2; at 2.9 s it reads 1.
            countdownText.text = (seconds - Mathf.FloorToInt(elapsed)).ToString();
        }
    }
}
