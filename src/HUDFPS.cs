using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD for fps.
/// </summary>
public class HUDFPS : MonoBehaviour
{
	/// <summary>
	/// Colors of fps.
	/// </summary>
	[System.Serializable]
	public struct FPSColors
	{
		public Color normal;
		public Color warning;
		public Color critical;
	}

	/// <summary>
	/// The colors of fps.
	/// </summary>
	public FPSColors fpsColors;

	/// <summary>
	/// The update interval in seconds.
	/// </summary>
	public float updateInterval = 0.5f;
    float accum ; // FPS accumulated over the interval
    int frames ; // Frames drawn over the interval
    float timeleft ; // Left time for current interval

	// Text component
	private Text text;

	// Use this for initialization
	void Start()
	{
		text = GetComponent<Text>();
		// Without a Text the component disables itself, so Update never runs.
		if (!text)
        {
			Debug.Log("UtilityFramesPerSecond needs a GUI Text component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}

	// Update is called once per frame
	void Update()
	{
		if (!text) return;
		
		timeleft -= Time.deltaTime;
		// Averages the per-frame rates rather than dividing frames by time. Frames of 0.02 s and
		// 0.04 s give (50+25)/2 = 37.5. The value is scaled by timeScale, so a paused game shows
		// 0.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0)
        {

		    // display two fractional digits (f2 format)
		    float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			text.text = format;

			// warning and critical ... color handle
		    if(fps < 10)
            {
				text.color = fpsColors.critical;
            }
			else if(fps < 30)
            {
				text.color = fpsColors.warning;
            }
		    else
            {
				text.color = fpsColors.normal;
            }
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;

		}
	}
}
