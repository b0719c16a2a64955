/*
 * Lazily created singleton that forwards calls by Java method name to the current Android activity
 * through JNI, covering purchases, product queries, sharing, level and game-data logging,
 * leaderboards, achievements and Google Play sign-in. GetInstance builds the instance and fetches
 * the activity on first use. An object made directly with new has no mJo, so its calls cannot
 * reach Java. Methods returning bool or string get their value synchronously from the Java return.
 */
using System;
using UnityEngine;

public class PrironorSDKForAndroid
{
	/// <summary>
	/// Shared instance, created on the first GetInstance call and then reused.
	/// </summary>
	private static PrironorSDKForAndroid instance;
	
	public AndroidJavaClass mJc;
	//prironor android object
	public AndroidJavaObject mJo;

	public PrironorSDKForAndroid()
	{
	}

	private void InitSDK()
	{
		// UnityPlayer's static currentActivity field is the Java object that receives every later
		// call.
		this.mJc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		this.mJo = this.mJc.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	/// <summary>
	/// Only the first call runs InitSDK, so the activity is looked up once and kept for later
	/// calls.
	/// </summary>
	public static PrironorSDKForAndroid GetInstance()
	{
		if (instance == null) {
			instance = new PrironorSDKForAndroid ();
			instance.InitSDK ();
		}

		return instance;
	}

	public void PayProduct(string productId)
	{
		this.mJo.Call ("PayProduct", productId);
	}

	/// <summary>
	/// The extra int and float arguments pick a different Java overload of PayProduct than the
	/// one-argument form.
	/// </summary>
	public void PayProduct(string productId, int methodId, float discount)
	{
		this.mJo.Call ("PayProduct", productId, methodId, discount);
	}

	public void GetProductInfo()
	{
		this.mJo.Call ("GetProductInfo");
	}

	public bool IsProductPurchased(string productId)
	{
		// Call<bool> expects the Java method to return a boolean.
		return this.mJo.Call<bool> ("IsProductPurchased", productId);
	}

	public void ShowRedeemView()
	{
		this.mJo.Call ("ShowRedeemView");
	}

    public void ShareWeixin(string title, string message, string path)
    {
        this.mJo.Call("shareImageMsgToWeixin", title, message, path);
    }

    /// <summary>
    /// The image bytes go across as a Java byte array rather than as a file path.
    /// </summary>
    public void ShareWeixin(string title, string message, byte[] buffer)
    {
        this.mJo.Call("shareImageMsgToWeixinByBinary", title, message, buffer);
    }

    public void ShareSinaWeibo(string message, string path)
    {
        this.mJo.Call("shareMsgToWeibo", message, path);
    }

    public void ShareSinaWeibo(string message, byte[] buffer)
    {
        this.mJo.Call("shareMsgToWeiboByBinary", message, buffer);
    }

	public void OpenURL(string url)
	{
		this.mJo.Call ("openURL", url);
	}

	/// <summary>
	/// Sent to Java as DLogLevelResult; the C# name differs from the Java one.
	/// </summary>
	public void SubmitLevelResult(Int32 level, string scene, bool isWin)
	{
		this.mJo.Call ("DLogLevelResult", level, scene, isWin);
	}

	public bool IsAppInstalled(string packageName)
	{
		// The Java method name is used exactly as written here.
		return this.mJo.Call<bool> ("IsApplactionInstalled", packageName);
	}

	public void ShowExit()
	{
		this.mJo.Call ("showExit");
	}

	public void SubmitGameDataRecord(string jsonDataRecord)
	{
		this.mJo.Call ("submitGameDataRecord", jsonDataRecord);
	}

	public void GetGameDataRecord()
	{
		this.mJo.Call ("getGameDataRecord");
	}

	public void GetActivityData()
	{
		this.mJo.Call ("GetOperatingActivityInfo" );
	}

	public bool IsMusicEnable()
	{
		return this.mJo.Call<bool> ("isMusicEnable");
	}

	public string GetChannelId()
	{
		return this.mJo.Call<string> ("GetChannelId");
	}

	public void ShowCommunity()
	{
		this.mJo.Call ("ShowCommunity");
	}

	public void ShowLeaderBoard()
	{
		this.mJo.Call ("ShowLeaderBoard");
	}

	public void CommitScoreLeaderBoard(int score)
	{
		this.mJo.Call ("CommitScoreLeaderBoard", score);
	}

	public void ShowAchievements()
	{
		this.mJo.Call ("ShowAchievements");
	}

	public void UnlockAchievements(string aid)
	{
		this.mJo.Call ("UnlockAchievements", aid);
	}

	public void UnlockAchievementsSteps(string aid, int numSteps)
	{
		this.mJo.Call ("UnlockAchievementsSteps", aid, numSteps);
	}

	public void ShowGameExit()
	{
		this.mJo.Call ("ShowGameExit");
	}

	//gp相关
	public bool GetGooglePlayIsConnected()
	{
		return this.mJo.Call<bool> ("GetGooglePlayIsConnected");
	}

	public void GooglePlaySignIn()
	{
		this.mJo.Call ("GooglePlaySignIn");
	}

	public void GooglePlaySignOut()
	{
		this.mJo.Call ("GooglePlaySignOut");
	}
}
