/*
 * Moves the player character in hops between landing points computed by
 * ThisGameCommon.getPlayerNextPostion. MoveController calls UpdatePosition each frame with a
 * 0-to-1 progress value; the horizontal position is interpolated from it, and a drop in that value
 * marks a landing. A click reverses the direction for the next hop, or at once if the hop has only
 * just begun. Trigger contacts with kill zones, blocks, bonus and gift blocks drive sounds,
 * combos, score and death. A death, like leaving the horizontal bounds, only sets markAsDead, and
 * GameOver is called at the next landing. ScoreAndComboDescription is a separate settings holder
 * edited in the Inspector.
 */
using System;
using UnityEngine;

/// <summary>
/// Inspector-editable settings grouping a default score entry, a per-distance score and a list of
/// combo entries.
/// </summary>
[Serializable]
public class ScoreAndComboDescription
{
    public ComboElementDescription defaultScore;
    public int scorePerDistance;
    public ComboElementDescription[] combos;
}

public class PlayerController : MonoBehaviour
{
    const float speedFactor = 0.57575756f;

	public GameController gameController;
	
	public SkinManager skinManager;
	
	public float exclaminationTime;

	public Effects effects;
    public SpriteRenderer leftSprite;
    public SpriteRenderer rightSprite;

    private Animator animator;

    private bool isCurrentDirectionLeft;
    private bool isNextDirectionLeft;

    /// <summary>
    /// Set by a lethal collision or by leaving the horizontal bounds; the player keeps moving until
    /// the next landing, where GameOver is called.
    /// </summary>
    private bool markAsDead = false;

    private GameObject monster;

    private string nextSkinName;

    private Vector3 nextPosition = Vector3.zero;
    private Vector3 startPosition = Vector3.zero;
    /// <summary>
    /// Horizontal distance covered over one full hop: 0.5 by default, or the distance left to the
    /// new landing point after a quick turn.
    /// </summary>
    private float distanceTraveled = 0.5f;
    private float animationSpeedAceel = 1.0f;
    /// <summary>
    /// prevDist is the last progress value seen; startDist is the progress at which the current
    /// horizontal leg began, and is non-zero only after a quick turn.
    /// </summary>
    private float prevDist = 0.0f;
    private float startDist = 0.0f;
    private bool isReachBounds;

    private float exclaminationLastTime;

    // if a player will press mouse button when it already so close the next mouse down, change 'next direction'
    [Range(0.0f, 0.3f)]
    public float quikTurnDistance = 0.15f;
    /// <summary>
    /// Allows at most one quick turn per hop; it is cleared at the next landing.
    /// </summary>
    private bool quickTurnLock = false;

    void Start ()
    {
        this.getControllers();

        this.startPosition = this.gameObject.transform.position;

        this.isCurrentDirectionLeft = isNextDirectionLeft;

        // The first landing point is computed from the spawn position and the initial direction,
        // which starts as right because isNextDirectionLeft defaults to false.
        this.nextPosition = ThisGameCommon.getPlayerNextPostion(this.startPosition, this.isCurrentDirectionLeft);

        UpdateAnimationSpeed();

        this.SwithcSpriteToDirectionLeft(isCurrentDirectionLeft);

        this.animator.SetTrigger("jump");

        this.isReachBounds = false;
	}

    void SwithcSpriteToDirectionLeft(bool isDirectionLeft)
    {
        this.leftSprite.enabled = isDirectionLeft;
        this.rightSprite.enabled = !isDirectionLeft;
    }

    void Update ()
    {
        if (this.gameController.isGamePause) {
            return;
        }

        bool isGameStarted = this.gameController.IsGameStarted();

        bool isGameOver = this.gameController.IsGameOver();

        if(!isGameOver && isGameStarted)
		{
			// Plays the emotion sound once every exclaminationTime seconds while a run is active.
			// Outside a run the timer is held at the current time, so the first sound comes a full
			// interval after the start.
			if(Time.time -this.exclaminationLastTime > this.exclaminationTime)
			{
                this.exclaminationLastTime = Time.time;

                this.gameController.controllers.sounds.Char_Base_Emotion();
			}
		}
        else
        {
            this.exclaminationLastTime = Time.time;
        }
	}
    
    /// <summary>
    /// A kill zone counts only for monsters whose name starts with chui_ or killer_, compared
    /// case-insensitively. A chui_ monster is harmless while shut or during bonus mode.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if (this.gameController.IsGameOver() || this.markAsDead) {
            return;
        }

        GameObject otherObject = other.gameObject;
        if (other.CompareTag("PlayerKillZone")) {
            this.monster = other.transform.parent.gameObject;
            if (this.monster.name.ToLower().StartsWith("chui_")) {
                ChuiController monsterController = this.monster.GetComponent<ChuiController>();

                if (monsterController.isShut() || this.gameController.IsInBonusMode()) {
                    return;
                }

                // Marking dead first makes every later trigger return early.
                this.markAsDead = true;
                MonsterEatPlayer(otherObject);

                this.gameController.controllers.sounds.Char_Death_Enemy();
            }
            else if (this.monster.name.ToLower().StartsWith("killer_")) {

                markAsDead = true;
                MonsterEatPlayer(otherObject);

                this.gameController.controllers.sounds.Char_Death_SideKiller();

            }

        }
        else if (other.CompareTag("MonsterKillZone")) {
            if (!this.markAsDead) {
                this.gameController.controllers.sounds.Enemy_Pain();

                this.gameController.controllers.comboController.EnemyKilled(other.gameObject.transform.position);

                this.gameController.controllers.scoreController.AddScorePerDistance();
            }
        }
        else if (other.CompareTag("Block")) {
            if (!this.markAsDead) {
                this.gameController.controllers.sounds.PlayerJumpSound();
            }

            // The jump sound plays even before the game has started, but combo and score count
            // only once it has.
            if (this.gameController.IsGameStarted()) {
                this.gameController.controllers.comboController.BlockIteraction();

                this.gameController.controllers.scoreController.AddScorePerDistance();
            }
        }
        else if (other.CompareTag("BonusBlock")) {
            if (this.gameController.IsGameOver()) {
                return;
            }

            BonusBlockController bonusController = other.GetComponent<BonusBlockController>();
            if (bonusController != null) {
                bonusController.Activate();
            }

            // Bonus blocks add collection progress only outside bonus mode, though they are
            // activated either way.
            if (!this.gameController.IsInBonusMode()) {
                this.gameController.controllers.collectObjectsProgressController.Increment();
            }

            this.gameController.controllers.sounds.Char_Jump_Bonus();
        }
        else if (other.CompareTag("GiftBlock")) {
            if (this.gameController.IsGameOver()) {
                return;
            }

            BonusBlockController bonusController = other.GetComponent<BonusBlockController>();
            if (bonusController != null) {
                bonusController.Activate();
            }

            this.gameController.OnGiftBlockTrigger(other);
        }
    }

    private void getControllers()
    {
        // find components
        this.animator = this.gameObject.GetComponent<Animator>();
        if (!this.animator) {
            Debug.LogError("can not find 'Animator' component");
            return;
        }
    }

    /// <summary>
    /// A click always queues the opposite direction for the next hop. If no quick turn was used
    /// this hop and the player is still within quikTurnDistance of the hop's start, the turn
    /// happens at once. The leg then restarts from the current position toward the opposite landing
    /// point, and startDist records the current progress so the new leg is spread over the rest of
    /// the hop.
    /// </summary>
    void UpdateInput()
    {
        if (this.markAsDead) {
            return;
        }

        if (Input.GetMouseButtonDown(0)) {

            isNextDirectionLeft = !isCurrentDirectionLeft;

            if (!quickTurnLock) {
                Vector3 pos = this.gameObject.transform.position;

                float posDiff = Mathf.Abs(startPosition.x - pos.x);

                if (posDiff < quikTurnDistance) {
                    quickTurnLock = true;

                    startDist = prevDist;

                    bool isNextLeft = !isCurrentDirectionLeft;
                    isNextDirectionLeft = isNextLeft;
                    isCurrentDirectionLeft = isNextLeft;

                    nextPosition = ThisGameCommon.getPlayerNextPostion(startPosition, isNextLeft);

                    startPosition = pos;

                    float dist = Mathf.Abs(startPosition.x - nextPosition.x);
                    distanceTraveled = dist;

                    SwithcSpriteToDirectionLeft(isNextLeft);
                }
            }
        }
    }

    public void UpdatePosition(float completedFrom0to1)
    {
        if (!this.gameController.IsGameStarted()) {
            return;
        }

        this.UpdateInput();
        this.UpdateAnimationSpeed();
		
        Vector3 pos = this.gameObject.transform.position;

        // Progress is rescaled to the part of the hop left after startDist. For example, startDist
        // 0.2 and progress 0.6 give 0.4 / 0.8, which is half of distanceTraveled.
        float fullDist = 1.0f- startDist;
        float dist = completedFrom0to1 - startDist;


        float distanceTraveledOnFrame = distanceTraveled * dist / fullDist;

        if (isCurrentDirectionLeft) {
            pos.x = startPosition.x - distanceTraveledOnFrame;
        } else {
            pos.x = startPosition.x + distanceTraveledOnFrame;
        }

        //  check horisontal bounds
        if (Mathf.Abs(pos.x) >= 2.2 && !this.isReachBounds) {
            // Leaving |x| 2.2 only marks the player dead; GameOver follows at the next landing.
            this.isReachBounds = true;
            this.markAsDead = true;
        }


        // Progress climbs toward 1 during a hop and falls when a farther object becomes the
        // nearest one below, so a value lower than the previous one means a landing.
        bool nextBlockReached = prevDist > completedFrom0to1;

        // On landing the player snaps to nextPosition and every per-hop value resets. A dead
        // player triggers GameOver instead of starting a new jump.
        if (nextBlockReached) {
            startDist = 0;
            pos = nextPosition;
            startPosition = nextPosition;
            distanceTraveled = 0.5f;
            animationSpeedAceel = 1.0f;
            quickTurnLock = false;

            if (markAsDead) {
                this.gameController.GameOver();
            }
            else {
                SwithcSpriteToDirectionLeft(isNextDirectionLeft);
                this.animator.SetTrigger("jump");
                this.isCurrentDirectionLeft = this.isNextDirectionLeft;
                nextPosition = ThisGameCommon.getPlayerNextPostion(nextPosition, isCurrentDirectionLeft);
            }
        }

        // Once the game is over, position and prevDist stop changing.
        if (!this.gameController.IsGameOver()) {
            this.gameObject.transform.position = pos;

            prevDist = completedFrom0to1;
        }
    }
    
    /// <summary>
    /// The animator speed follows gameSpeed, scaled by animationSpeedAceel, which each landing
    /// resets to 1.
    /// </summary>
    void UpdateAnimationSpeed()
    {
        float animationSpeed = this.gameController.gameSpeed * animationSpeedAceel;
        this.animator.SetFloat("animationSpeed", animationSpeed);
    }

    /// <summary>
    /// Picks the death effect by the same name prefixes used in OnTriggerEnter2D: chui_ monsters
    /// play their eat action and the death trigger, and killer_ ones the killer death trigger and
    /// splash.
    /// </summary>
    void MonsterEatPlayer(GameObject other)
    {
        if (this.monster.name.ToLower().StartsWith("chui_")) {
            ChuiController monsterController = this.monster.GetComponent<ChuiController>();

            monsterController.EatPlayer();

            this.animator.SetTrigger("death");
        }
        else if (this.monster.name.ToLower().StartsWith("killer_")) {
            this.animator.SetTrigger("death_by_killer");
            this.effects.killerSplash.Play();
        }
    }

    /// <summary>
    /// Sets the last progress value, which decides whether the next UpdatePosition call sees a
    /// landing.
    /// </summary>
    public void SetPrevDist(float pd)
    {
        this.prevDist = pd;
    }

    public void NextSkin(String skinName)
    {
        this.nextSkinName = skinName;
    }

    public void BonusModeStarted()
    {
        this.effects.bonusMode.Play();
    }
}
