/*
 * Covers the paths that earn tickets or touch the platform: store purchases and restores, rewarded
 * and interstitial ads, and sign-in with its leaderboard and achievement reports. It also covers
 * the website button and texture blending. AndroidActivity stands in for the platform: its Calls
 * list records each request the game makes. Flags such as PurchasesSucceed and AdCached choose how
 * purchases and ads answer. Tickets are read with AroundRun.Tickets and start at 3 on a fresh
 * load, so each expected total below is 3 plus the grants traced in that test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopAndAdsTests
{
    [Fact]
    public void ShopShowsTheStorePricesAndAnUnpaidPurchaseGrantsNothing()
    {
        GameController game = Scene.Load();
        Scene.Click("Shop");
        Host.Frame();
        Assert.True(Scene.Visible(game.menus.shop));
        Assert.False(Scene.Visible(game.menus.lobby));
        Assert.True(Scene.Shows("StackPrice: $0.99"));
        Assert.True(Scene.Shows("NoAdsPrice: $1.99"));

        Scene.Click("BuyStack");
        Host.Frame();
        // With PurchasesSucceed unset the request goes out but no success comes back, so tickets
        // stay at 3 and no dialog appears.
        Assert.Contains("PayProduct ticket_stack", AndroidActivity.Calls);
        Assert.Equal(3, AroundRun.Tickets());
        Assert.False(AroundRun.Shown(game.uiDialogs.information));
        Scene.NoErrors();
    }

    [Fact]
    public void PaidProductsGrantTheirTicketsOrRemoveTheInterstitialAds()
    {
        GameController game = Scene.Load();
        AndroidActivity.PurchasesSucceed = true;
        Scene.Click("Shop");
        Scene.Click("BuyStack");
        Host.Frame();
        // The stack grants 30: 3 + 30 = 33.
        Assert.Equal(33, AroundRun.Tickets());
        Assert.True(Scene.Shows("InformationMessage: 你获得了 30 张奖券。"));
        Assert.True(Scene.Shows("InformationCaption: 购买成功"));
        Scene.Click("BuyPile");
        Host.Frame();
        // The pile grants 135: 33 + 135 = 168.
        Assert.Equal(168, AroundRun.Tickets());
        Scene.Click("BuyHeap");
        Host.Frame();
        // The heap grants 350: 168 + 350 = 518.
        Assert.Equal(518, AroundRun.Tickets());
        Scene.Click("BuyNoAds");
        Host.Frame();
        // No-ads grants no tickets and turns AdEnable off.
        Assert.Equal(518, AroundRun.Tickets());
        Assert.True(Scene.Shows("InformationMessage: 广告已去除。"));
        Assert.False(PlayerData.Instance.AdEnable);

        Scene.Click("ShopClose");
        AroundRun.EndRun();
        Scene.Click("WheelClose");
        Assert.True(Scene.Visible(game.menus.gameComplete));
        // Ending a run and closing the wheel reaches game complete without any interstitial
        // request.
        Assert.DoesNotContain(AndroidActivity.Calls, c => c.StartsWith("ShowInterstitialAd"));
        Scene.NoErrors();
    }

    [Fact]
    public void UnknownProductsGrantNothingAndARestoreGrantsItsFirstProduct()
    {
        GameController game = Scene.Load();
        GameObject store = GameObject.Find("SkyNetController");
        // Calls the store callback directly by message; an unknown product id changes nothing and
        // shows no dialog.
        store.SendMessage("PurchaseSuccess", "gold_bar");
        Assert.Equal(3, AroundRun.Tickets());
        Assert.False(AroundRun.Shown(game.uiDialogs.information));

        store.SendMessage("RestoreSuccess", "ticket_pile;no_ads");
        // Only ticket_pile from the list is applied: 3 + 135 = 138, and ads stay enabled although
        // no_ads was listed.
        Assert.Equal(138, AroundRun.Tickets());
        Assert.True(PlayerData.Instance.AdEnable);
        Assert.True(Scene.Shows("InformationMessage: 购买已恢复。"));
        Scene.NoErrors();
    }

    [Fact]
    public void FreeTicketAdGivesOneTicketWithTheSoundOffDuringTheAd()
    {
        Scene.Load();
        Scene.Click("FreeTicket");
        Assert.Contains("Show YOUR_VIDEO_BLOCK_ID_1", AndroidActivity.Calls);
        // Sound is muted while the ad plays and comes back on the next frame, together with the
        // reward.
        Assert.Equal(0f, AudioListener.volume);

        Host.Frame();
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Scene.Shows("Tickets: 4"));
        Assert.True(Scene.Shows("InformationMessage: 你获得了 1 张奖券！"));
        Assert.True(Scene.Shows("InformationCaption: 奖励"));
        Scene.NoErrors();
    }

    [Fact]
    public void WheelAndGameCompleteAdsGiveTwoTicketsAndTheLatterLocksItsButtonForTenMinutes()
    {
        Scene.Load();
        AroundRun.EndRun();
        Scene.Click("WheelFreeTickets");
        Host.Frame();
        // The wheel's ad gives 2, so 3 + 2 = 5; the game complete ad adds 2 more, making 7.
        Assert.Equal(5, AroundRun.Tickets());
        Assert.True(Scene.Shows("InformationMessage: 你获得了 2 张奖券！"));

        Scene.Click("WheelClose");
        Scene.Click("GameCompleteAd");
        Host.Frame();
        Assert.Equal(7, AroundRun.Tickets());
        Scene.Seconds(2f);
        // After 2 s the ten-minute lock reads 09:5x; 10:00 is also accepted to allow for rounding.
        Assert.Matches("AdCountdown: (09:5[0-9]|10:00)", Host.ScreenText());
        Assert.Equal("GameCompleteAd is locked", Host.Click("GameCompleteAd"));

        // A countdown set to another key starts under that key.
        GameController.Get().adCountdown.adKey = "LiveAdvertisementDateTime";
        GameController.Get().adCountdown.OnAdButtonClick();
        // A nonzero saved time under the new key shows that the click wrote there.
        Assert.True(PlayerData.Instance.GetAdTime("LiveAdvertisementDateTime").Ticks > 0);
        Scene.NoErrors();
    }

    [Fact]
    public void WithNoAdCachedTheNotAvailableDialogShowsAndNothingIsGranted()
    {
        Scene.Load();
        // With no ad ready, no Show request is sent, tickets stay at 3 and the volume is never
        // lowered.
        AndroidActivity.AdCached = false;
        Scene.Click("FreeTicket");
        Host.Frame();
        Assert.True(Scene.Shows("InformationMessage: 视频暂时不可用，请稍后再试。"));
        Assert.DoesNotContain(AndroidActivity.Calls, c => c.StartsWith("Show "));
        Assert.Equal(3, AroundRun.Tickets());
        Assert.Equal(1f, AudioListener.volume);
        Scene.NoErrors();
    }

    [Fact]
    public void OnIPhoneTheAdSdkRewardsTheVideoAndBackIsNotAndroids()
    {
        GameController game = Scene.Load(RuntimePlatform.IPhonePlayer);
        Scene.Click("FreeTicket");
        Host.Frame();
        Assert.Equal(4, AroundRun.Tickets());
        // On iPhone the reward arrives without any AndroidActivity call, and Back leaves the lobby
        // showing with no exit dialog.
        Assert.Empty(AndroidActivity.Calls);

        Scene.Back();
        Assert.True(Scene.Visible(game.menus.lobby));
        Assert.DoesNotContain("Show Game Exit", Host.Log);
        Scene.NoErrors();
    }

    [Fact]
    public void TicketsAreKeptAcrossSceneLoadsAndTwentyEarnedReportTheAchievement()
    {
        Scene.Load();
        Scene.Click("SignIn");
        Scene.Click("FreeTicket");
        Host.Frame();
        AroundRun.Relaunch();
        Assert.True(Scene.Shows("Tickets: 4"));

        // One ticket earned before the relaunch plus 18 here makes 19 earned and 22 tickets; the
        // next click is the 20th and must report the achievement exactly once.
        for (int earned = 1; earned < 19; earned++)
        {
            Scene.Click("FreeTicket");
            Host.Frame();
        }
        Assert.Equal(0, AroundRun.Calls("UnlockAchievements achievement_tickets"));
        Scene.Click("FreeTicket");
        Host.Frame();
        Assert.True(Scene.Shows("Tickets: 23"));
        Assert.Equal(1, AroundRun.Calls("UnlockAchievements achievement_tickets"));
        Scene.NoErrors();
    }

    [Fact]
    public void SignInSwapsTheButtonsAndCommitsTheBestScoreAndCharacterAchievement()
    {
        Scene.Load();
        // Stored before sign-in; signing in commits this best score and reports MaxRoleID as
        // achievement steps.
        PlayerPrefs.SetInt("game.BestScore", 120);
        PlayerPrefs.SetInt("MaxRoleID", 2);
        Scene.Click("SignIn");
        Host.Frame();
        Assert.True(Scene.Shows("[SignOut: 退出登录]"));
        Assert.False(Scene.Shows("[SignIn"));
        Assert.Contains("CommitScoreLeaderBoard 120", AndroidActivity.Calls);
        Assert.Contains("UnlockAchievementsSteps achievement_characters 2", AndroidActivity.Calls);

        Scene.Click("SignOut");
        Host.Frame();
        Assert.True(Scene.Shows("[SignIn: 登录]"));
        Assert.False(Scene.Shows("[SignOut"));
        Scene.NoErrors();
    }

    [Fact]
    public void SignedOutNoScoreOrAchievementIsReported()
    {
        GameController game = Scene.Load();
        PlayerPrefs.SetInt("GiftNumber", 1);
        AroundRun.EndRun();
        Scene.Click("GiftOpen");
        Host.Frame();
        Scene.Click("GiftContinue");
        // A large score set just before game complete, still not reported while signed out.
        game.controllers.scoreController.currentLevelScore = 3000;
        Scene.Click("WheelClose");

        Assert.True(Scene.Visible(game.menus.gameComplete));
        Assert.DoesNotContain(AndroidActivity.Calls, c => c.StartsWith("CommitScoreLeaderBoard") || c.StartsWith("UnlockAchievements"));
        Scene.NoErrors();
    }

    [Fact]
    public void WebsiteOpensTheUrlWithHttpAndRecordsTheEvent()
    {
        Scene.Load();
        Scene.Click("Website");
        Assert.Equal("http://www.example.com", Application.lastOpenedUrl);
        Assert.Contains("website", UnityEngine.Analytics.Analytics.events);
        Scene.NoErrors();
    }

    [Fact]
    public void CombineTexturesBlendsTheOverlayByItsAlpha()
    {
        Texture2D bottom = new Texture2D(3, 1);
        bottom.SetPixels(new[] { Color.red, Color.red, Color.red });
        Texture2D overlay = new Texture2D(3, 1);
        // Overlay alphas of 1, 0 and 0.5 over opaque red.
        overlay.SetPixels(new[] { new Color(0f, 0f, 1f, 1f), new Color(0f, 0f, 1f, 0f), new Color(0f, 0f, 1f, 0.5f) });

        Color[] result = Common.CombineTextures(bottom, overlay).GetPixels();
        Assert.Equal(new[] { 0f, 0f, 1f, 1f }, Channels(result[0]));
        Assert.Equal(new[] { 1f, 0f, 0f, 1f }, Channels(result[1]));
        // Half-transparent blue over red gives 0.5 red and 0.5 blue with alpha 0.75.
        Assert.Equal(new[] { 0.5f, 0f, 0.5f, 0.75f }, Channels(result[2]));
    }

    static float[] Channels(Color c)
    {
        // Rounded to three decimals so float error in the blend doesn't fail an exact comparison.
        return new[] { c.r, c.g, c.b, c.a }.Select(v => (float)System.Math.Round(v, 3)).ToArray();
    }
}
