// Stands in for the Java side on Android: Unity's AndroidJavaObject/AndroidJavaClass bridge and the game's activity
// (the company's SDK with billing, ads and games services behind it), which answers by UnitySendMessage on the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly bool isActivity;

        internal AndroidJavaObject(bool isActivity)
        {
            this.isActivity = isActivity;
        }

        public void Call(string method, params object[] args)
        {
            Invoke(method, args);
        }

        public T Call<T>(string method, params object[] args)
        {
            object result = Invoke(method, args);
            return result is T ? (T)result : default(T);
        }

        private object Invoke(string method, object[] args)
        {
            if (!isActivity)
            {
                Debug.Log("AndroidJavaObject: " + method + " called on an object that is not the activity");
                return null;
            }
            return AndroidActivity.Call(method, args ?? new object[0]);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className)
            : base(false)
        {
            this.className = className;
        }

        /// <summary>UnityPlayer.currentActivity gives the activity; any other field is logged and gives default(T).</summary>
        public T GetStatic<T>(string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity")
            {
                object activity = new AndroidJavaObject(true);
                if (activity is T)
                {
                    return (T)activity;
                }
            }
            Debug.Log("AndroidJavaClass: no static " + className + "." + field);
            return default(T);
        }
    }

    /// <summary>The game's Android activity: its state, the calls it got, and its answers.</summary>
    public static class AndroidActivity
    {
        /// <summary>Whether a video ad is cached (GetCacheReady); false says none is.</summary>
        public static bool AdCached = true;
        /// <summary>Set only by a test's own call: then PayProduct answers PurchaseSuccess instead of PurchaseFail.</summary>
        public static bool PurchasesSucceed;
        /// <summary>The product list GetProductInfo answers with (a JSON array).</summary>
        public static string CatalogJson = "[]";
        /// <summary>Every call as "Name arg1 arg2".</summary>
        public static readonly List<string> Calls = new List<string>();

        private static bool signedIn;

        public static void Reset()
        {
            AdCached = true;
            PurchasesSucceed = false;
            CatalogJson = "[]";
            Calls.Clear();
            signedIn = false;
        }

        internal static object Call(string method, object[] args)
        {
            string line = method;
            foreach (object arg in args)
            {
                line += " " + Convert.ToString(arg, CultureInfo.InvariantCulture);
            }
            Calls.Add(line);
            Debug.Log("AndroidActivity: " + line);
            string first = args.Length > 0 ? Convert.ToString(args[0], CultureInfo.InvariantCulture) : string.Empty;

            switch (method)
            {
                case "GetCacheReady":
                    return AdCached;
                case "Show":
                    UnitySendMessage("SkyNetController", "RewardCallback", first);
                    return null;
                case "PayProduct":
                    UnitySendMessage("SkyNetController", PurchasesSucceed ? "PurchaseSuccess" : "PurchaseFail", first);
                    return null;
                case "GetProductInfo":
                    UnitySendMessage("SkyNetController", "ProductRequestSuccessful", CatalogJson);
                    return null;
                case "GooglePlaySignIn":
                    UnitySendMessage("GameController", "GooglePlaySignInsSuccess", string.Empty, () => signedIn = true);
                    return null;
                case "GooglePlaySignOut":
                    UnitySendMessage("GameController", "GooglePlaySignOutSuccess", string.Empty, () => signedIn = false);
                    return null;
                case "GetGooglePlayIsConnected":
                    return signedIn;
                case "InitAdSDK":
                case "InitAdSDK_Page":
                case "ShowInterstitialAd":
                case "CommitScoreLeaderBoard":
                case "UnlockAchievements":
                case "UnlockAchievementsSteps":
                case "ShowLeaderBoard":
                case "ShowAchievements":
                case "ShowGameExit":
                    return null;
                default:
                    Debug.Log("AndroidActivity: " + method + " is not handled here");
                    return null;
            }
        }

        /// <summary>Java's UnitySendMessage: on the next frame, GameObject.Find(objectName).SendMessage(method, text).</summary>
        private static void UnitySendMessage(string objectName, string method, string text, Action before = null)
        {
            Host.Post(() =>
            {
                if (before != null)
                {
                    before();
                }
                GameObject go = GameObject.Find(objectName);
                if (go == null)
                {
                    Debug.Log("AndroidActivity: UnitySendMessage found no object '" + objectName + "' for " + method);
                    return;
                }
                go.SendMessage(method, text);
            });
        }
    }
}
