/*
 * Runs a stepwise tutorial dialog whose steps are animator triggers taken from triggerArray in
 * order. Update unlocks the Next button, or on the final step the start button, only after
 * delayBeforeNextButton seconds have passed since the step began. StartTutorial picks the start
 * button's click event: from the lobby it borrows the lobby button's event, otherwise it restores
 * the original event and clears the PlayerPrefs flag that NeedShowTutorial reads. Start must run
 * first, since it caches that original event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITutorialController : MonoBehaviour {

    public GameController gameController;

    [SerializeField]
    private string[] triggerArray = new string[] 
    {
        "Reset",
        "Jump_Enemy",
        "Enemy_Combo",
        "Combo_Stun",
    };


    public Animator tutorialAnimator;
    public Button nextButton;
    public Button startGameButton;

    public Button lobbyStartGameButton;
    
    private UIGroupController groupController;

    private int ind;

    public float delayBeforeNextButton = 5; //сколько секунд ждать перед кнопикой "Далее"

    private float delayTimer;

    private bool isStarted;

    private bool isStartFromLobby;

    private Button.ButtonClickedEvent startGameEvent;

    void Start()
    {
        groupController = GetComponent<UIGroupController>();
        startGameEvent = startGameButton.onClick;
    }

    void Update()
    {
        if (!isStarted)
            return;

        // Example: a step shown at time 10 with a delay of 5 unlocks its button once Time.time
        // passes 15.
        if (Time.time - delayTimer > delayBeforeNextButton)
        {
            if (ind >= triggerArray.Length - 1)
            {
                if (!startGameButton.interactable)
                    startGameButton.interactable = true;
            }
            else
            {
                if (!nextButton.interactable)
                    nextButton.interactable = true;
            }
        }
    }

    public bool NeedShowTutorial()
    {
        // A missing key defaults to 1, so the tutorial is shown until StartTutorial clears the
        // flag.
        return PlayerPrefs.GetInt("game.tutorial.needShow", 1) == 1;
    }

    public void StartTutorial(bool isStartFromLobby)
    {
        this.isStartFromLobby = isStartFromLobby;
        startGameButton.onClick.RemoveListener(TutorialComplete_UI);

        if(isStartFromLobby)
        {
            // This assigns the lobby button's event object itself, so both buttons share one event
            // and the listener added below lands on it too.
            startGameButton.onClick = lobbyStartGameButton.onClick;
        }
        else
        {
            startGameButton.onClick = startGameEvent;
            // Only a start outside the lobby marks the tutorial as seen.
            PlayerPrefs.SetInt("game.tutorial.needShow", 0);
        }

        // The listener was taken off the previous event above, so repeated starts add no extra
        // completion calls.
        startGameButton.onClick.AddListener(TutorialComplete_UI);
        groupController.Show();
        TutorialDialogShow();
    }

	public void NextButtonClick_UI()
    {
        // The index is raised first, so reaching Length - 1 (3 with four triggers) means this is
        // the final step.
        ind++;

        if (ind >= triggerArray.Length - 1)
        {
            nextButton.gameObject.SetActive(false);
            startGameButton.gameObject.SetActive(true);
            // The start button appears locked until Update sees the delay has passed.
            startGameButton.interactable = false;
        }
        else
            nextButton.interactable = false;

        tutorialAnimator.SetTrigger(triggerArray[ind]);
        delayTimer = Time.time;
    }

    public void TutorialComplete_UI()
    {
        // From the lobby the game is not started here; the borrowed lobby event handles the rest.
        groupController.Hide();

        if (!isStartFromLobby)
            gameController.GameStart();
    }

    //Вызывать каждый раз когда диалоговое окно показывается. Этот метод сбрасывает диалог на начало
    public void TutorialDialogShow()
    {
        nextButton.interactable = false;
        nextButton.gameObject.SetActive(true);
        startGameButton.gameObject.SetActive(false);
        // Resetting to 0 replays the Reset trigger and restarts the delay, so the dialog can be
        // shown again from its first step.
        ind = 0;
        tutorialAnimator.SetTrigger(triggerArray[ind]);
        isStarted = true;
        delayTimer = Time.time;
    }
}
