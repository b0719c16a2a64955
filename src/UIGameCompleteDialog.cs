/*
 * Runs the end-of-level progress dialog. GameOver gets the start and end completion percent from
 * the score controller, picks which character icon and object groups to show, and arms Update.
 * After startDelay, Update calls UpdateDialog each frame to ease the fill bar, the rotating
 * emitter, the percent text and a counting score toward the end value. Two PlayerData flags divert
 * this into a locked state: the bar is full, and a wobbling lock button offers to unlock the
 * character for 5 tickets through a confirmation dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening; 
using static Common;


public class UIGameCompleteDialog : MonoBehaviour
{
    public GameController gameController;

    /// <summary>
    /// Completion percents in the 0–100 range, filled by CalculateCompleteInPercent in GameOver;
    /// the bar eases from start to end.
    /// </summary>
    [HideInInspector]
    public float startProgress = 0f;
    [HideInInspector]
    public float endProgress  = 0f;
    /// <summary>
    /// Level score being counted up; GameOver and UpdateDialog overwrite it from the score
    /// controller.
    /// </summary>
    [HideInInspector]
    public int score = 100500;
    public float smoothTime  = 1f;
    public float startDelay = 1f;   //开始增加之前的延迟

    public Image progressImage;
    public GameObject progressEmitter;
    public UITextFormatingControl percentFormater;  //百分比文本
    public UITextFormatingControl scoreFormater;    //分数文本
    public UITextFormatingControl scoreFormaterBig;    //分数文本
    public GameObject[] hideWhenCharacterOpened;
    public GameObject[] hideWhenAllCharactersOpened;    //当完成所有角色是都隐藏的游戏对象
    public GameObject[] showWhenAllCharactersOpened;    //当完成所有角色是都显示的游戏对象
    public Image characterIcon;   //下一个将要解锁的角色的图标
    public Text characterName; //下一个将要解锁的角色的名字
    public Animator characterOpenLockAnimation;

    private float cur0_100; //当前所处的0-100之间的进度值
    private Transform effectStart;
    /// <summary>
    /// Gates Update: only GameOver turns it on, and the lock state or the all-opened case turns it
    /// off.
    /// </summary>
    private bool isActive = false;

    // 解锁角色窗口
    private bool isNewCharacterOpened = false;
    private float tempTimer = 0f;    //临时计时器
    public float delayBeforeCharacterOpen = 3f;  //显示解锁窗口之前的延迟
    private bool isDelayCompleteFirstTime = false; //真表示将要激活该类，但是还需要延迟
    private bool stopScoreSoundStarted = true;  
    private bool stopScoreSoundPlay = false;    //停止分数音乐变化的方法是否已经开始调用

    //10个任务适配
    public RandomAd randomad;
    public Button lockButton;
    private Sequence lockBtnSeq;
    public Text unlockTipsText;
    public GameObject lockGO;

	void Start()
	{
        effectStart = progressEmitter.transform;
        progressEmitter.SetActive(false);
        isActive = false;
        stopScoreSoundStarted = true;
    }

    void Update()
    {
        if (!isActive) {
            return;
        }

		//10个任务适配
		bool isEnougnButNotUnlock = Singleton<PlayerData>.Instance.isEnougnButNotUnlock == 1 ? true : false;
		bool isFirstEnogunButNotUnlock = Singleton<PlayerData>.Instance.isFirstEnougnButNotUnlock == 0 ? true : false;

        //延迟
        if (Time.time - tempTimer < startDelay)
        {
            // tempTimer is set in GameOver, so nothing below runs during the first startDelay
            // seconds after the level ends.
            return;
        }
        
        // GameOver raises the flag, so the emitter and the bar sound start on the first frame
        // after the delay.
        if (isDelayCompleteFirstTime) { //只执行一次
            // 在点条刚开始动的时候，显示粒子效果和声音
            isDelayCompleteFirstTime = false;
            progressEmitter.SetActive(true);

            gameController.controllers.sounds.GameComplete_PointBar(true);
        }

        //! 最后的演出
        if (gameController.controllers.scoreController.IsAllOpened() && !gameController.controllers.scoreController.IsAllOpenedFirstTime()) {
            // Once every character is open and the all-open moment has already been seen, only the
            // big score text is refreshed and the bar stays still.
            scoreFormaterBig.Format("*{score}", score.ToString());
            return;
        }
        

        // new code 2.3.16.19, for 10 characters
		if (isEnougnButNotUnlock && isFirstEnogunButNotUnlock && (Time.time - tempTimer) > delayBeforeCharacterOpen)
		{
			// On the first game that reaches enough progress without unlocking, the bar animates
			// until delayBeforeCharacterOpen has passed, then stops and switches to the lock
			// state; writing 1 to isFirstEnougnButNotUnlock keeps later games off this delayed
			// path.
			isActive = false;

			if (isEnougnButNotUnlock && isFirstEnogunButNotUnlock) {
				Singleton<PlayerData>.Instance.isFirstEnougnButNotUnlock = 1;
			}

			OnEnoughButNotUnlockState(true);
		}
        else //如果处于延迟状态则以下代码不时执行
        {
            UpdateDialog();
        }
    }

    private void UpdateDialog()
    {
        score = gameController.controllers.scoreController.currentLevelScore;

        // velocity is a fresh zero each frame, so SmoothDamp carries no speed between frames and
        // each step depends only on the remaining distance, smoothTime and the frame time.
        Vector3 velocity = Vector3.zero;
        Vector3 a = new Vector3(cur0_100, 0, 0);
        Vector3 b = new Vector3(endProgress, 0, 0);
        cur0_100 = Vector3.SmoothDamp(a, b, ref velocity, smoothTime).x;
        float curFillAmount = cur0_100 / 100;
        // The emitter travels around the ring with the bar: 25 percent gives fillAmount 0.25 and a
        // rotation of -90 degrees.
        float rotAngle = cur0_100 * 360 / 100;

        //更新图片和指示粒子特效
        progressImage.fillAmount = curFillAmount;
        Quaternion rot = Quaternion.Euler(0, 0, -rotAngle);
        effectStart.transform.rotation = rot;

        //计算百分比
        percentFormater.Format("{percent}", string.Format("{0:N1}", cur0_100));

        //计算动态分数，从当前关的分数开始一点一点的增加直到到达当前关的最高分
        float _01 = Mathf.InverseLerp(startProgress, endProgress, cur0_100);
        // The score counts in step with the bar's progress from startProgress to endProgress.
        // Scaling to score + 1 lets the truncated int reach score before the bar converges; e.g.
        // with score 100 a ratio of 0.991 gives (int)100.09 = 100 and stops the bar sound. When
        // startProgress equals endProgress, the ratio is 0 and 0 is shown.
        int score2visualization = (int)Mathf.LerpUnclamped(0, score + 1, _01);
        // Skipped while inactive, so the static score that GameOver writes in the all-opened case
        // is not overwritten.
        if (isActive)
            scoreFormater.Format("{score}", score2visualization.ToString());

        //参考原版，但是未完成，先用+ 1方式变通解决
        if (score2visualization >= score) {//如果马上就要满进度
            if (gameController.controllers.sounds.gameComplete_PointBar.isPlaying) {
                gameController.controllers.sounds.GameComplete_PointBar(false);
            }
        }
    }




    public void GameStart()
    {
        isActive = false;
        progressEmitter.SetActive(false);
    }

    public void GameOver()
    {
		// new code 2.3.16.19, for 10 characters
		bool isEnougnButNotUnlock	= Singleton<PlayerData>.Instance.isEnougnButNotUnlock 			== 1 ? true : false;
		bool isFirstEnogunButNotUnlock = Singleton<PlayerData>.Instance.isFirstEnougnButNotUnlock 	== 0 ? true : false;
		
		// The animated path runs when the player is not in the enough-but-locked state, or sees it
		// for the first time; after that, later games go straight to the lock state showing the
		// next character's icon.
		if (!isEnougnButNotUnlock || (isEnougnButNotUnlock && isFirstEnogunButNotUnlock))
		{
			bool lockState = false;
			isActive = true;
			OnEnoughButNotUnlockState(lockState);
			
			// cur0_100 is reset after this call, so the bar starts at the freshly computed
			// startProgress rather than at the last game's end value.
			gameController.controllers.scoreController.CalculateCompleteInPercent(ref startProgress, ref endProgress);
			cur0_100 = startProgress;

			// (12.3.16.18)
			isNewCharacterOpened = gameController.controllers.scoreController.IsNewCharacterOpened();
			characterName.gameObject.SetActive(false);
			// Three cases: a character was just opened (show its closed icon), some remain locked
			// (show the next one), or all are open (write the final score, swap the groups and
			// leave the dialog inactive).
			if (isNewCharacterOpened)
			{
				ScoreEntry character = gameController.controllers.scoreController.GetPrevOpenedCharacterDescr();
				characterIcon.sprite = character.closedIcon;
				Common.ControlGameObjectsGroup(ref showWhenAllCharactersOpened, false);
			}
			else if (!gameController.controllers.scoreController.IsAllOpened())
			{
				ScoreEntry character = gameController.controllers.scoreController.GetNextCharacter();
				characterIcon.sprite = character.closedIcon;
				Common.ControlGameObjectsGroup(ref showWhenAllCharactersOpened, false);
			}
			else
			{
				score = gameController.controllers.scoreController.currentLevelScore;
				scoreFormater.Format("{score}", score.ToString());
				Common.ControlGameObjectsGroup(ref hideWhenAllCharactersOpened, false);
				Common.ControlGameObjectsGroup(ref showWhenAllCharactersOpened, true);
				isActive = false;
			}
			
			// Restarting the timer and the one-shot flag holds the animation for startDelay; the
			// immediate UpdateDialog call paints the starting values before that.
			tempTimer = Time.time;
			isDelayCompleteFirstTime = true;
			UpdateDialog();
		}
		else
		{		
			ScoreEntry character = gameController.controllers.scoreController.GetNextCharacter();
			characterIcon.sprite = character.closedIcon;
			Common.ControlGameObjectsGroup(ref showWhenAllCharactersOpened, false);
			
			OnEnoughButNotUnlockState(true);		
		}


        //10个任务适配
        randomad.RandomAdShow();
    }

    /// <summary>
    /// True makes the lock button clickable, shows the unlock tip instead of the percent text,
    /// fills the bar and starts the wobble; false reverses these and stops the wobble.
    /// </summary>
    public void OnEnoughButNotUnlockState(bool isOn)
    { 
		lockButton.interactable = isOn;
        unlockTipsText.gameObject.SetActive(isOn);
        percentFormater.textObject.gameObject.SetActive(!isOn);

        if (isOn) {
            progressImage.fillAmount = 1;
            StartPlayLockBtn();
        }
        else
            StopPlayLockBtn();
    }

	public void OnLockButtonClick(bool isCharacterPanel)
	{
        int curTicketCount = gameController.controllers.tikectController.GetTicketsNumber();
        // Unlocking costs 5 tickets. The confirmation text names the character from
        // GetPrevOpenedCharacterDescr, and only the dialog's callback performs the unlock; with
        // fewer tickets, an information dialog states the cost instead.
        if (curTicketCount >= 5)
        {
            string message = SmartLocalization.LanguageManager.Instance.GetTextValue("ui.Dialog.unlockcharacter");
            ScoreEntry character = gameController.controllers.scoreController.GetPrevOpenedCharacterDescr();
            string characterName = character.GameName();
            Common.ReplaceTag(ref message, "{charName}", characterName);
        
            string caption = string.Empty;
            gameController.uiDialogs.unlockConfirmation.Show(message, caption, (object[] param) => { UnlockCharater(isCharacterPanel); }, null, null);
        } else  // 奖券不足，弹框提示
        {
            string message = SmartLocalization.LanguageManager.Instance.GetTextValue("ui.Dialog.unlock.NotenoughTicket");

            int costTicketForOneCharacter = 5;
            Common.ReplaceTag(ref message, "{UnlockTicketCost}", costTicketForOneCharacter.ToString());

            string caption = "奖券不足";

            gameController.uiDialogs.information.Show(message, caption, null, null, null);
        }
    }

    private void StopPlayLockBtn()
    {       
        // The sequence is killed only while it is playing; the button's rotation is reset either
        // way.
        if (lockBtnSeq != null && lockBtnSeq.IsPlaying())
            lockBtnSeq.Kill();

        lockButton.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.identity;
    }

    /// <summary>
    /// The wobble turns lockGO to +20, -20, +10, -10 and back to 0 degrees over 0.75 seconds,
    /// pauses 0.5 seconds and repeats forever, a 1.25 second cycle; a new sequence is built only
    /// when none is playing.
    /// </summary>
    private void StartPlayLockBtn()
    {
        if (lockBtnSeq == null || !lockBtnSeq.IsPlaying())
        {
            RectTransform rect = lockGO.GetComponent<RectTransform>();
            if (rect != null)
            {
                lockBtnSeq = DOTween.Sequence();
                lockBtnSeq.SetUpdate(true); //避免当Time.scale为0时缺无法正常工作

                lockBtnSeq.Append(rect.DOLocalRotate(new Vector3(0, 0, 20), 0.1f));
                lockBtnSeq.Append(rect.DOLocalRotate(new Vector3(0, 0, -20), 0.2f));
                lockBtnSeq.Append(rect.DOLocalRotate(new Vector3(0, 0, 10), 0.15f));
                lockBtnSeq.Append(rect.DOLocalRotate(new Vector3(0, 0, -10), 0.1f));
                lockBtnSeq.Append(rect.DOLocalRotate(new Vector3(0, 0, 0), 0.2f));
                lockBtnSeq.AppendInterval(0.5f);

                lockBtnSeq.SetLoops(-1);

            }
        }
        else {  lockBtnSeq.Play(); }

    }

	/// <summary>
	/// Leaves the lock state and forwards the click to GameController.OnLockButtonClick, then swaps
	/// to the opened icon, shows the character's name and fires the animator's "Open" trigger.
	/// </summary>
	private void UnlockCharater(bool isCharacterPanel)
	{
        OnEnoughButNotUnlockState(false);	//2.3.16.18
		gameController.OnLockButtonClick(isCharacterPanel);
		Common.ControlGameObjectsGroup(ref hideWhenCharacterOpened, false);
		ScoreEntry character = gameController.controllers.scoreController.GetPrevOpenedCharacterDescr();
		characterIcon.sprite = character.openedIcon;

		//12.3.16.18
		characterName.gameObject.SetActive(true);
		characterName.text = character.GameName();
		characterOpenLockAnimation.SetTrigger("Open");
    }
}
