/*
 * Coordinates one game session and the menus around it. Update runs a one-time setup on its first
 * frame. During play it ramps game speed and times bonus mode. Half a second after GameOver it
 * routes once to the gift panel or the fortune wheel. The AndroidBack integer records which screen
 * is showing: each menu method sets it, and the Android Escape key dispatches on it. Rewarded ads
 * run through SkyNetController callbacks, with currentBlockIndex remembering the placement so the
 * reward matches it. Fortune-wheel boosts stored in PlayerPrefs are applied and cleared when play
 * begins.
 */
using System;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Analytics = UnityEngine.Analytics.Analytics;

public class GameController : MonoBehaviour
{
    [HideInInspector] public bool isGameOver;
    /// <summary>
    /// Base bonus-mode length in seconds; the AdditionalBonusTime wheel boost adds 5 to it in
    /// LoadFortuneWheelBonus.
    /// </summary>
    [HideInInspector] public float bonusModeInSeconds = 10f;
    [HideInInspector] public bool markAsDead;
    public PlayerController playerController;
    public BlocksGeneratorController blocksGenerator;
    public SkinManager skinManager;
    public SocialManager socialManager;
    public Controllers controllers;
    public Menus menus;
    public UIDialogs uiDialogs;

    /// <summary>
    /// Set to startGameSpeed when play begins, then raised linearly to endGameSpeed over speedTime
    /// seconds by EncreaseGameSpeed.
    /// </summary>
    [HideInInspector] public float gameSpeed = 0.1f;
    public float startGameSpeed = 1.5f;
    public float endGameSpeed = 2.5f;
    public float speedTime = 2f;

    private bool isFirstUpdate = true;
    private bool isGameStarted;
    private float gameStartedTime;
    /// <summary>
    /// Time when GameOver was first called; Update waits 0.5 seconds after it before leaving the
    /// game screen.
    /// </summary>
    private float lastTime;
    private bool isMaxSpeedReached;
    /// <summary>
    /// Stops the end-of-game routing in Update from running more than once.
    /// </summary>
    private bool gameAlreadyComplete;
    private bool isInBonusMode;
    private float bonusModeStartTime;
    private float gameSessionLength;
    /// <summary>
    /// Index into SkyNetController.blockids for the last rewarded ad requested; OnRewardedVideoShow
    /// chooses the reward from it.
    /// </summary>
    private int currentBlockIndex;

    public CanvasScaler canvasScaler;
    public ParticleSystem giftStar;
    public ParticleSystem giftFlash;
	/// <summary>
	/// Records where the gift panel was opened from, which decides where HideGiftPanel and HideRole
	/// return to.
	/// </summary>
	private GiftPanelPosition giftPanelPosition;

    /// <summary>
    /// The sound setting saved before an ad mutes the game, so sound is turned back on only if it
    /// was on before.
    /// </summary>
    private bool tempSoundConfig;
    public AdCountDownScript adCountdown;

    /// <summary>
    /// Screen code used by the Escape handler in Update: 1 gift, 2 shop, 3 role, 4 cleared, 5
    /// dialog, 6 playing, 7 wheel, 8 game complete; 0 or any other value opens the exit prompt.
    /// </summary>
    private int AndroidBack;
    //google signin btn 
    public GameObject googleplaySignInBtn;
    public GameObject googleplaySignOutBtn;
    public bool isGamePause;
    
    void Start()
    {
        BackgroundMusicController.Instance.StartBackgroundMusic();
        // Plain assignment replaces any earlier handler, then the player's handler is added, so
        // BonusModeEnter runs first.
        controllers.collectObjectsProgressController.onProgressComplete = BonusModeEnter;
        controllers.collectObjectsProgressController.onProgressComplete += playerController.BonusModeStarted;

		if (PlayerData.Instance.CurrentLang == "zh-CHS")
		{
			// For this language, the font from the tagged text object is applied to both dialogs;
			// nothing changes if the object isn't found.
			GameObject obj = GameObject.FindWithTag ("CnFontObj"); 
			if (obj != null)
			{
		
				Font f = obj.GetComponent<Text>().font;
				uiDialogs.information.SetFont(f);
				uiDialogs.confirmation.SetFont(f);
			}
		}

    }

    void Update()
    {
        if (isFirstUpdate)
        {
            isFirstUpdate = false;
            OnFirstUpdate();
        }

        // Pending gifts are offered before the wheel; closing the gift panel then opens the wheel
        // because the position is gameover.
        if (isGameOver && Time.time > lastTime + 0.5f && !gameAlreadyComplete)
        {
            isGameStarted = false;
            gameAlreadyComplete = true;
			giftPanelPosition = GiftPanelPosition.gameover;
			if (PlayerData.Instance.GiftNum > 0)
			{
				ShowGiftPanel();
			}else
			{
				ShowFortuneWheel();
			}
            BackgroundMusicController.Instance.SwitchToMenu();
            gameSessionLength = Time.time - gameSessionLength;
            gameSessionLength = 0f;
        }
        else if (IsGameStarted())
        {
            EncreaseGameSpeed();
            if (isInBonusMode)
            {
                if (Time.time - bonusModeStartTime > bonusModeInSeconds)
                {
                    isInBonusMode = false;
                    controllers.collectObjectsProgressController.Reset();
                    controllers.sounds.Game_Stun(false);
                }
                else
                {
                    // Remaining fraction of bonus time; for example 4 seconds into 10 gives 0.6.
                    float inversePercentage = 1 - (Time.time - bonusModeStartTime)/bonusModeInSeconds;
                    controllers.collectObjectsProgressController.UpdateProgressBar(inversePercentage);
                }
            }
        }
        //Android back 按键处理
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) { 
            switch (AndroidBack)
            {
                case 1:
                HideGiftPanel();//gift
                break;
                case 2:
                HideShop();//shop
                break;
                case 3:
                HideRole();//role
                break;
                case 4:
                AndroidBack = 0;//x
                break;
                case 5:
                uiDialogs.information.OnYesSelected();//dialod
                break;
                case 6:
                Pause();//play
                break;
                case 7:
                // Closing the wheel goes straight to the game-complete menu.
                menus.fortuneWheel.Hide();
                ShowGameOverMenu();//wheel
                break;
                case 8:
                RestartGame(false);//complete
                break;
                default:
                SkyNetController.ShowGameExit();
                break;
            }
        }
    }





    /// <summary>
    /// //pause the game when the app losing the focus
    /// </summary>
    void OnApplicationPause()
    {
        // Pauses only while a game is running on Android.
        if(isGameStarted && Application.platform == RuntimePlatform.Android)
        {
            Pause();
        }
    }

    void OnFirstUpdate()
    {
        // RestartGame(true) sets this key before reloading the scene; deleting it means only the
        // next load skips the lobby.
        if (PlayerPrefs.HasKey("startImmediately"))
        {
            PlayerPrefs.DeleteKey("startImmediately");
            menus.ingame.Show();
            menus.background.Hide();
            GameStart();
        }else
        {
            menus.lobby.Show();
            bool googlePlaySignStatus = SkyNetController.Instance.GoogleSignIn;
            googleplaySignInBtn.SetActive(!googlePlaySignStatus);
            googleplaySignOutBtn.SetActive(googlePlaySignStatus);
        }
    }

    public bool IsInBonusMode()
    {
        return isInBonusMode;
    }

    public bool IsGameStarted()
    {
        return isGameStarted;
    }

    //This is a function connected to 'countdown ended' event of countdown controller
    public void Countdown_Event()
    {
        GameStartDirectly();
    }

    /// <summary>
    /// Resets the per-game state and starts every subsystem for a new run. The stored wheel boost
    /// is applied and cleared here, so it lasts for this game only.
    /// </summary>
    public void GameStartDirectly()
    {
        gameSessionLength = Time.time;
        isGameStarted = true;
        gameSpeed = startGameSpeed;
        gameStartedTime = Time.time;
        isInBonusMode = false;

        controllers.difficultyLevelsController.OnGameStart();
        LoadFortuneWheelBonus();

        blocksGenerator.GameStart();
        skinManager.SetLevelSkinToDefault(); // parralax
        controllers.scoreController.OnGameStarted();
        controllers.collectObjectsProgressController.GameStart();

        controllers.gameCompleteController.GameStart();
    }
   /// <summary>
   /// Back is set to 6 so Escape pauses play. A first-time player gets the tutorial; otherwise the
   /// countdown runs, and its end starts the game through Countdown_Event.
   /// </summary>
   public void GameStart()
   {
        //back
        AndroidBack = 6;
        BackgroundMusicController.Instance.SwitchToGame();
        //#79tutorial
        if (menus.tutorial.NeedShowTutorial())
        {
            menus.tutorial.StartTutorial(false);
        }else
        {
            controllers.countdownController.StartCountdown();
            controllers.inGameController.GameStart();
        }
   }

   void ShowFortuneWheel()
   {
        //back
        AndroidBack = 7;
        menus.background.Show();
        menus.ingame.Hide();
        menus.fortuneWheel.Show();
   }

   /// <summary>
   /// Marks the game complete and sets the gift position to gamecomplete, so gift or role panels
   /// opened from here return here. It then submits the score and takes a screenshot.
   /// </summary>
   public void ShowGameOverMenu()
   {
        //back
        AndroidBack = 8;
        //interstitial ad
        SkyNetController.Instance.ShowInterstitialAd(SkyNetController.blockidspic[0]);
        
        gameAlreadyComplete = true;
        giftPanelPosition = GiftPanelPosition.gamecomplete;
        menus.gameComplete.Show();
        controllers.scoreController.OnGameOver();
        controllers.collectObjectsProgressController.GameOver();
        controllers.gameCompleteController.GameOver();
        controllers.screenShotController.MakeScreenshot();
        controllers.socialManager.ReportScore(controllers.scoreController.currentLevelScore);
   }

    public void GameOver()
    {
        // The guard keeps the first call's time in lastTime. Bonus mode ends at once so its stun
        // sound stops.
        if (!isGameOver)
        {
            isGameOver = true;
            lastTime = Time.time;
            if (isInBonusMode)
            {
                isInBonusMode = false;
                controllers.sounds.Game_Stun(false);
            }
        }
    }
    public bool IsGameOver()
    {
		// Also true while paused, so anything polling it treats a pause as stopped play.
		return isGameOver || isGamePause;
    }

    public void ZeroGameSpeed() {
        gameSpeed = 0;
    }

	public void OnNewCharacterOpened(string name)
	{
		playerController.NextSkin(name);
	}

    /// <summary>
    /// Example with start 1.5, end 2.5 and speedTime 2: one second in gives 1.5 + 1.0 * 1 / 2 =
    /// 2.0; from two seconds on, elapsed is clamped and the speed stays 2.5.
    /// </summary>
    void EncreaseGameSpeed() {
        if (isGameOver) return;

        float elapsed = Time.time - gameStartedTime;
        
        elapsed = elapsed > speedTime ? speedTime : elapsed;

        gameSpeed = startGameSpeed + (endGameSpeed-startGameSpeed) * elapsed / speedTime;

        if (gameSpeed >= endGameSpeed && !isMaxSpeedReached)
        {
            isMaxSpeedReached = true;
        }
    }
    public float GameStartedTime() {
        return gameStartedTime;
    }
	public void UI_OnRewardedVideoButtonClick(int blockidIndex)
	{
        currentBlockIndex = blockidIndex;
        string blockid = SkyNetController.blockids[blockidIndex];
		// Sound is saved and muted, and both callbacks are registered before ShowVideoAd, so
		// either outcome restores sound. If no ad is available, only an information dialog is
		// shown.
		if (SkyNetController.Instance.IsAdPlayable(blockid))
		{
			tempSoundConfig = controllers.sounds.gameObject.GetComponent<SoundManager>().IsSoundEnabledInConfig();
			controllers.sounds.gameObject.GetComponent<SoundManager>().Disable();

			SkyNetController.Instance.SetRewardFunc (OnRewardedVideoShow);
			SkyNetController.Instance.SetCannotRewardFunc(OnRewardedFailed);
			SkyNetController.Instance.ShowVideoAd(blockid);
		}
		else
		{
			string rewardedNotAvailableMessage = 
				LanguageManager.Instance.GetTextValue("game.rewardedvideo.notavailable.message");
			string rewardedNotAvailableCaption = 
				LanguageManager.Instance.GetTextValue("game.rewardedvideo.notavailable.caption");
			uiDialogs.information.Show(rewardedNotAvailableMessage, rewardedNotAvailableCaption, null, null);
		}
	}

	public void OnRewardedVideoShow(string msg)
	{
        //sound enable
		if (controllers.sounds != null && tempSoundConfig)
		{
			controllers.sounds.gameObject.GetComponent<SoundManager>().Enable();
		}
        //10次奖励gift，现在gift前的广告
        if (currentBlockIndex != 3)
        {
			// gift after game over ads
			if (currentBlockIndex == 2)
			{
				adCountdown.OnAdButtonClick();
			}
            int rewardedNumber = Singleton<PlayerData>.Instance.GetAdRewardTicketNum(currentBlockIndex);
            controllers.tikectController.AddTickets(rewardedNumber);
            string rewardedMessage = LanguageManager.Instance.GetTextValue("game.rewardedvideo.message");
            // The localized message carries a {ticket_num} tag, which is filled in with the ticket
            // count for this placement.
            Common.ReplaceTag(ref rewardedMessage, "{ticket_num}", rewardedNumber.ToString());
            string rewardedCaption = LanguageManager.Instance.GetTextValue("game.rewardedvideo.caption");
            uiDialogs.information.Show(rewardedMessage, rewardedCaption, null, null);
        }else
        {
            StartOpenGift();
            // The achievement is reported only on the first gift opened this way, tracked by
            // isFirstOpenGift.
            if (PlayerData.Instance.isFirstOpenGift == 0)
            {
                controllers.socialManager.ReportAchievementsProgress(2, 100);
                PlayerData.Instance.isFirstOpenGift = 1;
            }
        }
	}

	/// <summary>
	/// A failed or skipped ad only restores sound; no reward is granted.
	/// </summary>
	public void OnRewardedFailed(string msg)
	{
		if (controllers.sounds != null && tempSoundConfig)
		{
			controllers.sounds.gameObject.GetComponent<SoundManager>().Enable();
		}
	}

    /// <summary>
    /// Returns null when the tagged object or its component is missing, logging which one was not
    /// found.
    /// </summary>
    public static GameController Get()
    {
        GameController controller = null;
        GameObject controllerGO = GameObject.FindWithTag("GameController");
        if (controllerGO) 
        {
            controller = controllerGO.GetComponent<GameController>();
            if (!controller)
            {
                Debug.Log("Can't find component 'GameController' class");
            }
        }
        else 
        {
            Debug.Log("Can't find game object with tag 'GameController'");
        }
        return controller;
    }

	static string sceneName = "mainScene"; 
    /// <summary>
    /// With startImmediately set, OnFirstUpdate in the reloaded scene skips the lobby and starts
    /// play.
    /// </summary>
    public void RestartGame(bool startImmediately)
    {
        if (startImmediately)
        {
            PlayerPrefs.SetInt("startImmediately", 1);
        }
		SceneManager.UnloadScene(sceneName);
		SceneManager.LoadScene(sceneName);
    }

    public void ResetAll()
    {
        // Wipes every PlayerPrefs key, including stored wheel boosts and found secrets, before
        // reloading the scene.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
		SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Records the start time that Update uses to end bonus mode. Every Enemy-tagged object that
    /// has a ChuiController is put to sleep; others are skipped.
    /// </summary>
    private void BonusModeEnter()
    {
        bonusModeStartTime = Time.time;
        isInBonusMode = true;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i =0;i<enemies.Length;i++)
        {
            ChuiController enemy = enemies[i].GetComponent<ChuiController>();
            if (enemy == null)
            {
                continue;
            }
            enemy.PutInSleep();
        }

        controllers.sounds.Game_Stun(true);
    }

    private void LoadFortuneWheelBonus()
    {
        // The flags are cleared even when a boost is found, so it applies to one game only.
        // Examples: bonus time goes from 10 to 15 seconds, and combo duration doubles.
        FortuneWhelController.BonusType type = FortuneWhelController.LoadBonusType();
        FortuneWhelController.ClearBonusFromConfig();
        if (type == FortuneWhelController.BonusType.None)
        {
            return;
        }

        if (type == FortuneWhelController.BonusType.AdditionalBonusCubes)
        {
            blocksGenerator.currentBonusBlockAmountFactor = 2 * blocksGenerator.currentBonusBlockAmountFactor;
        }else if (type == FortuneWhelController.BonusType.Combo)
        {
            controllers.comboController.Add(2);
        }else if (type == FortuneWhelController.BonusType.AdditionalBonusTime)
        {
            bonusModeInSeconds = 5 + bonusModeInSeconds;
        }else if (type ==  FortuneWhelController.BonusType.AdditionalComboTime)
        {
            controllers.comboController.comboDuratation = 2 * controllers.comboController.comboDuratation;
        }
    }

    public void OnIAPcompleted(ShopController.ProductDescription product)
    {
        // Ticket packs grant 30, 135 or 350 tickets; remove_ads turns off ads and the interstitial
        // switch instead.
        if (product.name.CompareTo("stack_of_tickets") == 0)
        {
            controllers.tikectController.AddTickets(30);
			UnityEngine.Debug.Log("IAP: Complete stack_of_tickets");
        }else if (product.name.CompareTo("pile_of_tickets") == 0)
        {
            controllers.tikectController.AddTickets(135);
			UnityEngine.Debug.Log("IAP: Complete pile_of_tickets");
        }else if (product.name.CompareTo("heap_of_tickets") == 0)
        {
            controllers.tikectController.AddTickets(350);
			UnityEngine.Debug.Log("IAP: Complete heap_of_tickets");
        }else if (product.name.CompareTo("remove_ads") == 0)
        {
            PlayerData.Instance.AdEnable = false;
			SkyNetController.Instance.SetInterstitialSwitch (false);

			UnityEngine.Debug.Log("IAP: Complete remove_ads");
        }
    }

    public void AnalyticsEvent(string name)
    {
        Analytics.CustomEvent (name, null);
    }

    public void OpenUrl(string url)
    {
        // Expects an address without a scheme, since a scheme prefix is always added.
        url = "http://"+url;
        Debug.Log("openurl:" + url);
        if (!string.IsNullOrEmpty(url))
        {
            Debug.Log("in the openurl:"+url);
            Application.OpenURL(url);
        }
    }

	public void ShowGiftPanel()
	{
        //back
        AndroidBack = 1;
		menus.gameComplete.Hide();
		menus.ingame.Hide();
        menus.lobby.Hide();
		menus.background.Show();
		menus.giftPanel.Show();
		// The controller is told where the panel was opened from.
		controllers.giftController.OnShow(giftPanelPosition);
	}

	public void HideGiftPanel()
	{
		controllers.giftController.stars.Stop();
		// gameover continues to the wheel, lobby returns to the lobby, and anything else returns to
		// the game-complete screen.
		if (giftPanelPosition == GiftPanelPosition.gameover )
		{
			// The position is switched so a later gift panel from game complete returns there, not
			// to the wheel.
			giftPanelPosition = GiftPanelPosition.gamecomplete;
			menus.giftPanel.Hide();
			ShowFortuneWheel();
		}else if (giftPanelPosition == GiftPanelPosition.lobby )
		{
			menus.giftPanel.Hide();
            menus.lobby.Show();
            //back
            AndroidBack = 0;
		}else
		{
			menus.giftPanel.Hide();
			menus.gameComplete.Show();
            //back
            AndroidBack = 8;
		}
	}

	/// <summary>
	/// Plays the effects, flies the block's image to the gift counter and adds one to the stored
	/// gift count.
	/// </summary>
	public void OnGiftBlockTrigger(Collider2D giftBlock)
	{
        giftStar.Play();
        giftFlash.Play();
		GameObject block = giftBlock.gameObject;

        BlockFlyToUI(block, controllers.inGameController.GiftDestination);

		int giftNumber = PlayerData.Instance.GiftNum;
		++giftNumber;
		PlayerData.Instance.GiftNum = giftNumber;
		controllers.inGameController.RefreshGiftNumText();
	}

	void StartOpenGift()
	{
		controllers.giftController.OnOpenGift();
	}

	/// <summary>
	/// Converts the block's world position to screen space through the main camera, then into the
	/// canvas camera's world space, keeping the canvas z. One shared giftFlyGO is used, so a second
	/// trigger moves the same image. The image hides and the particles stop when the one-second
	/// tween ends.
	/// </summary>
	void BlockFlyToUI(GameObject block, GameObject destinationGO)
	{
        Vector3 screenPos = Camera.main.WorldToScreenPoint(block.transform.position);
        Vector3 worldPos = canvasScaler.gameObject.GetComponent<Canvas>().worldCamera.ScreenToWorldPoint(screenPos);
        Vector3 newWorldPos = new Vector3(worldPos.x, worldPos.y, canvasScaler.gameObject.GetComponent<RectTransform>().anchoredPosition3D.z);
        Image image = controllers.inGameController.giftFlyGO.GetComponent<Image>();
        RectTransform rectTransform = controllers.inGameController.giftFlyGO.GetComponent<RectTransform>();
        rectTransform.position = newWorldPos;
        image.enabled = true;

        rectTransform.DOLocalMove(destinationGO.GetComponent<RectTransform>().anchoredPosition, 1f).OnComplete(() =>
        {
            image.enabled = false;
            giftStar.Stop();
            giftFlash.Stop();
        });
	}

	/// <summary>
	/// Charges 5 tickets, selects the previously opened character, clears the pending-unlock flags,
	/// adjusts the score and reports achievement progress. MaxRoleID is only ever raised here,
	/// never lowered.
	/// </summary>
	public void OnLockButtonClick(bool isCharacterPanel)
	{
		controllers.sounds.GameComplete_CharUnlock();
		controllers.tikectController.RemoveTicket(5);

		int prevCharID = controllers.scoreController.GetPrevOpenedCharacterID();
		PlayerPrefs.SetInt("game.currentSkinID", prevCharID);
        //清除未解锁的记录
		PlayerData.Instance.isEnougnButNotUnlock = 0;
        PlayerData.Instance.isFirstEnougnButNotUnlock = 0;
		
		controllers.scoreController.FixScoreAfterUnlock();
		if (isCharacterPanel)
		{
			controllers.selectCharacter.UI_OnShow();
		}

        if (prevCharID > PlayerData.Instance.MaxRoleID)
        {
            PlayerData.Instance.MaxRoleID = prevCharID;
        }
        controllers.socialManager.ReportAchievementsProgress(1, prevCharID);
	}

    //android back 
    public void HideShop()
    {
        menus.shop.Hide();
        menus.lobby.Show();
        AndroidBack = 0;
    }
    /// <summary>
    /// Returns to the lobby or the game-complete menu depending on where panels were opened from,
    /// and sets Back to match: 0 or 8.
    /// </summary>
    public void HideRole()
    {
        if (giftPanelPosition == GiftPanelPosition.lobby)
        {
            menus.role.Hide();
            menus.lobby.Show();
        }else
        {
		    menus.role.Hide();
            menus.gameComplete.Show();
        }
        AndroidBack = giftPanelPosition == GiftPanelPosition.lobby ? 0 : 8;
    }
    //others
    public void SetAndroidBackParam(int value)
    {
        AndroidBack = value;
    }
    //goolgle play
    public void GooglePlaySignIn()
    {
        SkyNetController.GooglePlaySignIn();
    }

    public void GooglePlaySignOut ()
    {
        SkyNetController.GooglePlaySignOut();
    }

    /// <summary>
    /// Swaps the sign-in buttons, then submits the stored best score and the highest character ID
    /// to the online services.
    /// </summary>
    public void GooglePlaySignInsSuccess()
    {   
        //排行榜
        SkyNetController.Instance.GoogleSignIn = true;
        googleplaySignInBtn.SetActive(false);
        googleplaySignOutBtn.SetActive(true);

        int bestScore = PlayerPrefs.GetInt("game.BestScore", 0);
        SkyNetController.CommitScoreLeaderBoard(bestScore);
        //成就
        int maxRoleId = PlayerData.Instance.MaxRoleID;
        controllers.socialManager.ReportAchievementsProgress(1, maxRoleId);
    }
    
    public void GooglePlaySignOutSuccess()
    {
        SkyNetController.Instance.GoogleSignIn = false;
        googleplaySignInBtn.SetActive(true);
        googleplaySignOutBtn.SetActive(false);
    }

    /// <summary>
    /// The pause flag makes IsGameOver return true, and code 5 lets Escape confirm the dialog. The
    /// dialog callback unpauses, sets code 6 again and triggers the player's jump animation if a
    /// Player object exists.
    /// </summary>
    private void Pause()
    {
        AndroidBack = 5;
        isGamePause = true;
        string cancelCaption = "繼續遊戲";
        string pauseMessage = string.Empty;
        uiDialogs.information.Show(cancelCaption, pauseMessage, p =>{
				isGamePause = false;
                AndroidBack = 6;
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if (player) {
					Animator playerAnimator = player.GetComponent<Animator> ();
					playerAnimator.SetTrigger ("jump");
				} 
		}, null);
    }
}
