/*
 * Drives a gift-opening panel. OnShow reads the stored gift count from PlayerData, restarts two
 * looping DOTween light effects, and sets which box and which buttons are visible. OnOpenGift
 * spends one gift, writes the new count back to PlayerData, grants one ticket through the game
 * controller, and plays the opening animation with ClickBlock active. AfterOpenGiftPlay later
 * fades ClickBlock out and hides it. OnShow has to run before the click handlers, because it sets
 * giftPanelPosition, which picks between the Get and Continue buttons and decides what OnGetClick
 * does.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftController : MonoBehaviour {

	public GameObject GiftPanel;

	public GameObject Gift_Close;
	public GameObject Gift_Open;
	public GameObject Gift_Top;

	public GameObject light;

	public GameObject ClickBlock;

	public Image OpenLight;

	public GameObject Button_Open;
	public GameObject Button_Get;
	public GameObject Button_Continue;

	public ParticleSystem stars;

	public Text Text_GiftNum;

	public Animator animator;

	private int giftnum;

	private Tween lightRotate;
	private Sequence openlight;

	public GameController gameController;

    [HideInInspector]
	public GiftPanelPosition giftPanelPosition;


	public void OnShow(GiftPanelPosition pos){
        this.giftPanelPosition = pos;
		// The tweens of an earlier show are killed first, so they do not pile up.
		if (openlight != null) {
			lightRotate.Kill ();
			openlight.Kill ();
		}
		// Turns the light a full circle every 5 seconds at constant speed, looping forever (-1
		// loops).
		lightRotate = light.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0,0,-360),5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
		
		// Pulses OpenLight's alpha between 0.6 and 1.0, half a second each way, repeating forever.
		openlight = DOTween.Sequence ();
		
		openlight.Append (OpenLight.DOFade (0.6f, 0.5f));
		
		openlight.Append (OpenLight.DOFade (1.0f, 0.5f));
		
		openlight.SetLoops (-1);

        this.giftnum = Singleton<PlayerData>.Instance.GiftNum;

        this.SetGiftNumText(this.giftnum);

		this.SetButtonState ();
		
		this.RefleshGiftBoxState ();
	}
	// Update is called once per frame
	void Update () {
		
	}


	public void OpenGiftAnimation(){
		ResetGiftTopPosition ();

		animator.Play ("OpenGift");

		stars.Play ();

	}

	private void ResetGiftTopPosition(){
	}

	/// <summary>
	/// A count of 3 is written as "x 3"; if no text is assigned, nothing is written.
	/// </summary>
	private void SetGiftNumText(int num){
        var strNum = "x " + num;
		
		if (Text_GiftNum) {
			Text_GiftNum.text = strNum;
		}
	}

	/// <summary>
	/// With at least one gift the panel shows the closed box; at zero the whole panel is hidden.
	/// </summary>
	private void RefleshGiftBoxState(){
        if (this.giftnum > 0) {
			GiftPanel.SetActive (true);
			Gift_Open.SetActive (false);
			Gift_Close.SetActive (true);
		} else {
			GiftPanel.SetActive (false);
		}
	}

	/// <summary>
	/// While gifts remain, only Open is shown. At zero the panel position decides: gameover shows
	/// Continue, and any other position shows Get.
	/// </summary>
	private void SetButtonState(){

        if (this.giftnum > 0) {

			Button_Open.SetActive (true);
			Button_Get.SetActive (false);
			Button_Continue.SetActive (false);
		
		} else {

			if(this.giftPanelPosition == GiftPanelPosition.gameover){
				Button_Continue.SetActive (true);
				Button_Get.SetActive (false);

			}else{
				Button_Continue.SetActive (false);
				Button_Get.SetActive (true);

			}

			Button_Open.SetActive (false);
		}
	}

	public void OnOpenGift(){
		ClickBlock.SetActive (true);

        // This runs before the decrement, so it tests the old count, and opening the last gift
        // leaves the panel visible for the animation.
        RefleshGiftBoxState();

		// The count is not checked here; the Open button is only shown while it is above zero.
		this.giftnum = this.giftnum - 1;

        Singleton<PlayerData>.Instance.GiftNum = this.giftnum;

		this.SetGiftNumText (giftnum);

		this.SetButtonState ();

		var tickets = 1;

        this.gameController.controllers.tikectController.AddTickets (tickets);
		
		this.stars.Stop ();
		
		this.animator.Play ("BeforeOpen");

		this.RollGift ();
	}

	public void OnGetClick(){
		this.stars.Stop ();

		// After game completion the game restarts with RestartGame(true); from any other position
		// it starts with GameStart.
		if (giftPanelPosition == GiftPanelPosition.gamecomplete) {
			this.gameController.RestartGame (true);
		} else {
			this.gameController.GameStart ();
		}
	}

	public void OnContinueClick(){
	}

	/// <summary>
	/// ClickBlock stays active until its image has faded to transparent over 0.5 s, and is
	/// deactivated only in the completion callback.
	/// </summary>
	public void AfterOpenGiftPlay(){
		ClickBlock.GetComponent<Image>().DOFade (0, 0.5f).OnComplete (() => {
			ClickBlock.SetActive (false);
		});
	}

	void RollGift(){

	}

}
