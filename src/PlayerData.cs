/*
 * Persists player settings and counters in PlayerPrefs. Each property reads or writes its own key
 * and falls back to a default. Ad cooldowns also live in two in-memory dictionaries keyed by ad
 * key: adDataDic holds the UTC start time and coutdownDic says whether that cooldown is still
 * live. Reflesh, called from Awake, rebuilds both dictionaries from the two known stored keys.
 * SetAdTime records a new start in the dictionaries and in PlayerPrefs. GetAdTime measures the
 * time left against a 600-second window and deletes the stored key once it expires.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
public class PlayerData : Singleton<PlayerData>
{
	private Dictionary<string,DateTime> adDataDic;
	private Dictionary<string,bool> coutdownDic;	
	public string AdvertiserId
	{
		get { return this.GetValueStr("AdvertiserId",string.Empty); }
		private set { this.SetValue("AdvertiserId", value); }
	}

	public string CurrentLang {
		get{ return GetValueStr("CurrentLanguage","zh-CHS"); }
		set { SetValue("CurrentLanguage",value); }
	}

    //广告
    public bool AdEnable 
    { 
        get
        { 
            // A missing key reads as enabled, and any stored text other than "enable" reads as
            // disabled.
            return PlayerPrefs.GetString("isAdEnable", "enable") == "enable" ? true : false; 
        }
        set 
        { 
            string str = value ? "enable" : "disable";
            PlayerPrefs.SetString("isAdEnable", str); 
        }
    }

    //是否处于广告cd状态
    public int isCountDowning
    {
        get { return PlayerPrefs.GetInt("isCountDowning", 0); }
        set { PlayerPrefs.SetInt("isCountDowning", value); }
    }


    public int GetTicketsNum
    {
        get{ return PlayerPrefs.GetInt("GetTicketsNum", 0); }
        set{ PlayerPrefs.SetInt ("GetTicketsNum", value); }
    }

    public int isFirstOpenGift
    {
        get { return PlayerPrefs.GetInt("isFirstOpenGift", 0); }
        set { PlayerPrefs.SetInt("isFirstOpenGift", value); }
    }

    public int isEnougnButNotUnlock
    {
        get { return PlayerPrefs.GetInt("isEnougnButNotUnlock", 0); }
        set { PlayerPrefs.SetInt("isEnougnButNotUnlock", value); }
    }

    //gift is enough but not unlock -- tutorial shows the first time
    public int isFirstEnougnButNotUnlock
	    {
	        get { return PlayerPrefs.GetInt("isFirstEnougnButNotUnlock", 0); }
	        set { PlayerPrefs.SetInt("isFirstEnougnButNotUnlock", value); }
	    }
    
    //GiftNumber
    public int GiftNum
    {
        get { return PlayerPrefs.GetInt("GiftNumber", 0); }
        set { PlayerPrefs.SetInt("GiftNumber", value); }
    }

	//最高分数
	public int MaxScore
	{
		get { return PlayerPrefs.GetInt("MaxScore", 0); }
		set { PlayerPrefs.SetInt("MaxScore", value); }
	}

	//最高登场人物ID
	public int MaxRoleID
	{
		get { return PlayerPrefs.GetInt("MaxRoleID", 0); }
		set { PlayerPrefs.SetInt("MaxRoleID", value); }
	}

	private void Awake()
	{	
		Reflesh();
	}

	private string GetValueStr(string key, string defaultValue = null)
	{	      
		return PlayerPrefs.GetString(key, defaultValue);
	}

	
	private void SetValue(string key, string value, bool save = false)
	{
		PlayerPrefs.SetString(key, value);
		// Without save, the write stays in PlayerPrefs' pending state until Unity saves it, for
		// example on quit.
		if (save)
		{
			PlayerPrefs.Save();
		}
	}

	private void RemoveKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	
	public void Reflesh() 
	{       
		// Both dictionaries are replaced, so cooldowns set under other keys are lost on every
		// Reflesh.
		adDataDic = new Dictionary<string,DateTime>();
		coutdownDic = new Dictionary<string,bool>();

		if (HasKey("GameCompleteAdCountdown") )
		{
			// The stored text is DateTime.ToBinary written as a decimal number; the fallback
			// argument is never used here because HasKey was checked first.
			adDataDic.Add ("GameCompleteAdCountdown",
			               DateTime.FromBinary(Convert.ToInt64(GetValueStr("GameCompleteAdCountdown", DateTime.UtcNow.ToBinary().ToString())))
			               );
			coutdownDic.Add("GameCompleteAdCountdown",true);
		}

		if (HasKey("LiveAdvertisementDateTime") )
		{
			adDataDic.Add ("LiveAdvertisementDateTime",
			               DateTime.FromBinary(Convert.ToInt64(GetValueStr("LiveAdvertisementDateTime", DateTime.UtcNow.ToBinary().ToString())))
			               );
			coutdownDic.Add("LiveAdvertisementDateTime",true);
		}

	}

	public static bool HasKey(string key)
	{	
		return PlayerPrefs.HasKey(key);
	}

	
	public void SetAdTime(string key)
	{
        DateTime time = DateTime.UtcNow;
           
		// Removing the old entries first lets Add succeed without a duplicate-key exception;
		// clicking again restarts the full window.
		if (coutdownDic.ContainsKey(key) )
		{
			coutdownDic.Remove(key);
		}
		if (adDataDic.ContainsKey(key) )
		{
			adDataDic.Remove(key);
		}
		
       
		coutdownDic.Add(key,true);
		adDataDic.Add(key, time);
		
        SetValue(key, time.ToBinary().ToString(), false);    
	}
	
	public TimeSpan GetAdTime(string key)
	{		
		// In the shown code both dictionaries always gain a key together, so a true flag
		// guarantees that adDataDic has an entry.
		if (coutdownDic.ContainsKey(key) && coutdownDic[key]) 
		{			
			DateTime countdown = adDataDic[key];
			var time = ("AdvertisementDateTime" == key) ? 10 * 60 : 10 * 60;

			TimeSpan dif = DateTime.UtcNow.Subtract (countdown);
			// For a start 130 seconds ago, 600 minus 130 leaves 470 seconds, which shows as 07:50.
			TimeSpan differ = TimeSpan.FromSeconds(time - dif.TotalSeconds);
			
			if (differ.TotalSeconds <= 0)
			{
				// On expiry the flag is turned off and the stored key is deleted, so the next
				// Reflesh does not reload the cooldown.
				coutdownDic[key] = false;
				this.RemoveKey (key);
				return TimeSpan.FromTicks (0);
			}
			return differ;
		}		
	
		return TimeSpan.FromTicks (0);
		
	}

    //根据观看视频奖励类型返回奖励门票数
    //blockIdIndex: 0代表获取一张门票  其他代表获取两张门票(双倍)
    public int GetAdRewardTicketNum(int blockIdIndex)
    {
        // Index 0 gives one ticket; every other value, negative ones included, gives two.
        if (blockIdIndex == 0)
        {
            return 1;
        }
        return 2;
    }
}
