/*
 * Sets up in-game HUD elements. SetUpBonusIcon gives both icons the bonus sprite and marks a bonus
 * as set. GameStart then plays the icon's Show animation, or hides both icons if none was set, and
 * refreshes the gift count from PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIingameContoller : MonoBehaviour
{
    public GameController gameController;

    public Image bonusIconBig;
    public Image bonusIconSmall;
    public Animator bonusIconAnimator;

	public GameObject GiftDestination;
	public Text giftNum;
	public GameObject giftFlyGO;

    private bool isEnabled;

    public void SetUpBonusIcon(Sprite spr)
    {
        bonusIconBig.sprite = spr;
        bonusIconSmall.sprite = spr;

        isEnabled = true;
    }

    public void GameStart()
    {
		RefreshGiftNumText ();

        if (isEnabled)
            bonusIconAnimator.SetTrigger("Show");
        else
        {
            bonusIconBig.gameObject.SetActive(false);
            bonusIconSmall.gameObject.SetActive(false);
        }
    }

    public void GameShowSound_Trigger()
    {
        // The bonus sound plays only if SetUpBonusIcon has run.
        if (isEnabled)
            gameController.controllers.sounds.Game_BonusShow();
    }

	public void RefreshGiftNumText()
	{
		int num = Singleton<PlayerData>.Instance.GiftNum;
		giftNum.text = num.ToString ();
	}

}
