/*
 * Runs a prize wheel that costs two tickets per spin. Update moves a private state from NotStarted
 * through Rotated and Stopping to Stopped on timers, then GetPrize reads the wheel's final z
 * rotation to pick an entry from wheelBonuses. Star and ticket prizes are granted at once. The
 * other boosts are stored as PlayerPrefs flags, which the static LoadBonusType and
 * ClearBonusFromConfig read and consume when a game starts. Init shuffles the list before placing
 * icons, so each on-screen slot matches the list index GetPrize later reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using DG.Tweening;

public class FortuneWhelController : MonoBehaviour
{
    /// <summary>
    /// Stars and Ticket are applied the moment they are won. The next four are kept as PlayerPrefs
    /// flags until a game starts. None is what LoadBonusType returns when no flag is set.
    /// </summary>
    public enum BonusType
    {
        Stars_100,
        Stars_250,
        Stars_500,
        Ticket,
        AdditionalBonusCubes,
        Combo,   
        AdditionalBonusTime,
        AdditionalComboTime,
        None
    }
    
    /// <summary>
    /// Serializable so entries can be filled in the Inspector; both description IDs are keys passed
    /// to LanguageManager.GetTextValue.
    /// </summary>
    [Serializable]
    public struct WheelElement
    {
        public string shortDescriptionID;
        public string longDescriptionID;
        public Sprite icon;
        public BonusType bonusType;
    }

    public GameController gameController;
    
    public Animator wheelAnimator;
    public Button spinButton;
    public Button continueButton;
    public Button closeButton;
	public Button rewardedVideoButton;
    public GameObject wheel;
    
    public Image descriptionIcon;
    public Text descriptionShort;
    public Text DescriptionLong;
    
    /// <summary>
    /// Slot i shows wheelBonuses[i]; Init writes one slot per list entry, so this array needs at
    /// least as many images as the list has entries.
    /// </summary>
    public Image[] itemPlaceholder;
    public List<WheelElement> wheelBonuses;

    /// <summary>
    /// The state only moves forward and nothing in this class sets it back, so after the first spin
    /// OnSpinButtonClicked always returns early.
    /// </summary>
    private enum WheelState
    {
		NotStarted,
    	Rotated,
        Stopping,
        Stopped
    }
    private WheelState wheelState = WheelState.NotStarted;
    private float wheelStartTimer;
    private float wheelStopTimer;
    /// <summary>
    /// Added to the wheel's z rotation in GetPrize before dividing into 45-degree segments, so
    /// changing it shifts which segment wins.
    /// </summary>
    public float arrowAngleOffset = 67.5f; 
    public float waitBeforeWheelStop = 3f;
    /// <summary>
    /// Replaced with a random value between 2.5 and 3.5 seconds on every spin.
    /// </summary>
    private float spinTimeDelay = 3f;

    void Start()
    {
        Init();
        UISetupBonusIcon();
    }

    void Update()
    {
        // Each block below also checks the state, so the stop trigger and the prize each fire once
        // per spin.
        if (wheelState == WheelState.NotStarted)
        {
            return;
        }

        if (Time.time - wheelStartTimer > spinTimeDelay && wheelState == WheelState.Rotated)
        {
            wheelState = WheelState.Stopping;
            wheelAnimator.SetTrigger("Spin_Stop");
            wheelStopTimer = Time.time;
        }

        // Needs the Stopping state, so the initial zero in wheelStopTimer can't end the spin
        // early.
        if (Time.time - wheelStopTimer > waitBeforeWheelStop && wheelState == WheelState.Stopping)
        {
            wheelState = WheelState.Stopped;
            gameController.controllers.sounds.FortuneWheel_Spin(false);
            gameController.controllers.sounds.FortuneWheel_ShowPrize();
            wheelAnimator.SetTrigger("Show_Prize");
            GetPrize();
        }
    }
    public void OnSpinButtonClicked()
    {
        if (wheelState != WheelState.NotStarted)
        {
            return;
        }

        int ticketsNum = gameController.controllers.tikectController.GetTicketsNumber();
        // With fewer than two tickets the state stays NotStarted; the dialog's confirm callback
        // starts a ticket purchase, and the player can spin again afterwards.
        if (ticketsNum < 2)
        {
            string notEnoughtTicketsMessage =
                LanguageManager.Instance.GetTextValue("game.shop.notenoughttickets_message");
            string notEnoughtTicketsCaption =
                LanguageManager.Instance.GetTextValue("game.shop.notenoughttickets_caption");
            gameController.uiDialogs.buyConfirmation.Show(notEnoughtTicketsMessage,  notEnoughtTicketsCaption, p =>
            {
                gameController.controllers.shopController.Buy("stack_of_tickets");
            }, null);
            return;
        }

		gameController.controllers.sounds.FortuneWheel_Spin(true);
        // The close and rewarded-video buttons are disabled below as well, so the panel can't be
        // left or topped up mid-spin.
        gameController.controllers.tikectController.RemoveTicket(2);

        spinTimeDelay = UnityEngine.Random.Range(2.5f, 3.5f);
        
        wheelState = WheelState.Rotated;
        wheelAnimator.SetTrigger("Spin_Start");
        spinButton.interactable = false;
        wheelStartTimer = Time.time;
        closeButton.interactable = false;
        rewardedVideoButton.interactable = false;
    }

    public void Init()
    {
        // The shuffle must come first so the icon order matches the list order GetPrize indexes
        // into.
        Shuffle(ref wheelBonuses);

        for (int i = 0; i < wheelBonuses.Count; i++)
        {
            itemPlaceholder[i].sprite = wheelBonuses[i].icon;
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle: c walks down from the last index and swaps slot c with a random slot
    /// in [0, c]. For three items, c=2 swaps with one of 0..2, then c=1 swaps with 0 or 1.
    /// </summary>
    void Shuffle(ref List<WheelElement> l)
    {      
      System.Random r = new System.Random();
      int c = l.Count;       
      while (c > 1)
      {
        c--;
        int v = r.Next(c + 1);
        var t = l[v];
        l[v] = l[c];
        l[c] = t;
      }
    }

    void GetPrize()
    {
		// Example: z=300 gives 367.5, which the next line wraps to 7.5; 7.5/45 floors to index 0.
		float angleValue = wheel.transform.localEulerAngles.z + arrowAngleOffset;
		angleValue = angleValue > 360f ? angleValue - 360f : angleValue;
        const float segment = 360f / 8f;
        int index = Mathf.FloorToInt(angleValue / segment);
        descriptionIcon.sprite = wheelBonuses[index].icon;
        string description = LanguageManager.Instance.GetTextValue(wheelBonuses[index].shortDescriptionID);
        descriptionShort.text = description;
        
        string descriptionLong = LanguageManager.Instance.GetTextValue(wheelBonuses[index].longDescriptionID);
        DescriptionLong.text = descriptionLong;

        spinButton.gameObject.SetActive(false);
        continueButton.gameObject.SetActive(true);

        // There is no None case, so a None entry grants nothing.
        switch (wheelBonuses[index].bonusType)
        {
				case BonusType.Stars_100:
					gameController.controllers.scoreController.AddScore(100);
                    break;
				case BonusType.Stars_250:
					gameController.controllers.scoreController.AddScore(250);
                    break;
				case BonusType.Stars_500:
					gameController.controllers.scoreController.AddScore(500);
                    break;			
				case BonusType.Ticket:
                    gameController.controllers.tikectController.AddTickets(2);
                    break;
				case BonusType.AdditionalBonusCubes:
					// These flags wait in PlayerPrefs until GameController reads them through
					// LoadBonusType.
					PlayerPrefs.SetInt("game.fortunewheel.additional_bonus_cubes", 1);
                    break;
				case BonusType.Combo:
					PlayerPrefs.SetInt("game.fortunewheel.combo", 1);
                    break;
				case BonusType.AdditionalBonusTime:
					PlayerPrefs.SetInt("game.fortunewheel.bonustime", 1);
                    break;
				case BonusType.AdditionalComboTime:
					PlayerPrefs.SetInt("game.fortunewheel.combotime", 1);
                    break;
        }
    }

    /// <summary>
    /// Checks the flags in a fixed order (cubes, combo, bonus time, combo time) and returns the
    /// first one set.
    /// </summary>
    static public BonusType LoadBonusType()
    {
        bool bonusLoaded = false;

        bonusLoaded = PlayerPrefs.GetInt("game.fortunewheel.additional_bonus_cubes", 0) == 1;
        if (bonusLoaded)
        {
            return BonusType.AdditionalBonusCubes;
        }

        bonusLoaded = PlayerPrefs.GetInt("game.fortunewheel.combo", 0) == 1;
        if (bonusLoaded)
        {
            return BonusType.Combo;
        }

        bonusLoaded = PlayerPrefs.GetInt("game.fortunewheel.bonustime", 0) == 1;
        if (bonusLoaded)
        {
            return BonusType.AdditionalBonusTime;
        }

        bonusLoaded = PlayerPrefs.GetInt("game.fortunewheel.combotime", 0) == 1;
        if (bonusLoaded)
        {
            return BonusType.AdditionalComboTime;
        }

        return BonusType.None;
    }

    /// <summary>
    /// Deletes all four keys, so LoadBonusType returns None until a new prize is stored.
    /// </summary>
    static public void ClearBonusFromConfig()
    {
        PlayerPrefs.DeleteKey("game.fortunewheel.additional_bonus_cubes");
        PlayerPrefs.DeleteKey("game.fortunewheel.combo");
        PlayerPrefs.DeleteKey("game.fortunewheel.bonustime");
        PlayerPrefs.DeleteKey("game.fortunewheel.combotime");
    }

    /// <summary>
    /// Shows the icon of the pending boost in the game UI. The icon comes from the first list entry
    /// with that type and stays null if none matches.
    /// </summary>
    void UISetupBonusIcon()
    {
        BonusType type = LoadBonusType();
        if (type == BonusType.None)
        {
            return;
        }

        Sprite iconSprite = null;
        for (int i = 0; i < wheelBonuses.Count; i++)
        {
            if (wheelBonuses[i].bonusType == type)
            {
                iconSprite = wheelBonuses[i].icon;
                break;
            }
        }

        gameController.controllers.inGameController.SetUpBonusIcon(iconSprite);
    }

    public void OnSecretFound()
    {
        // The key is set before the dialog opens, so repeat calls show nothing. The two tickets
        // are added only when the dialog's callback runs.
        int found = PlayerPrefs.GetInt("game.secrets.fortunewheel1", 0); //#1 tickets secret
        if (found == 0)
        {
            PlayerPrefs.SetInt("game.secrets.fortunewheel1", 1);
            string message = LanguageManager.Instance.GetTextValue("game.secrets.fortunewheel1");
            string caption = LanguageManager.Instance.GetTextValue("game.secrets.caption");
            gameController.uiDialogs.information.Show(message, caption, p =>
            {
                gameController.controllers.tikectController.AddTickets(2);
            }, null);
        }
    }
}
