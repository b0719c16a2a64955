/*
 * Scrolls every object tagged Block, Enemy, BonusBlock, GiftBlock or ComboEffect vertically by
 * gameSpeed times frame time. It then tells PlayerController how far the hop toward the nearest
 * object below the player has progressed. Nothing moves while the game is over or paused.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveController : MonoBehaviour {

    const float speedFactor = 0.57575756f;
    const float hopHeight = 0.8684211f;

    GameController gameController;
    GameObject player;
    PlayerController playerController;

	void Start ()
    {
        this.gameController = GameController.Get();

        this.player = GameObject.FindWithTag("Player");
        if (!this.player) {
            Debug.LogError("can't find object with tag 'Player'");
            return;
        }

        this.playerController = this.player.GetComponent<PlayerController>();
        if (!this.playerController) {
            Debug.LogError("can't find component 'PlayerController'");
            return;
        }

        float blockGap = this.UpdateObjectsGroup("Block", 0.0f, this.player.transform.position);

        float enemyGap = this.UpdateObjectsGroup("Enemy", 0.0f, this.player.transform.position);

        float nearestGap = blockGap < enemyGap ? blockGap : enemyGap;
    }
	
	void Update ()
    {
        if (this.gameController.isGameOver) {
            return;
        }

        if (this.gameController.isGamePause) {
            return;
        }

        // dy is added to each y, so a positive gameSpeed moves objects upward toward the player.
        float dy = this.gameController.gameSpeed * Time.deltaTime;

        List<float> completed = new List<float>();

        completed.Add(this.UpdateObjectsGroup("Block", dy, this.player.transform.position));

        completed.Add(this.UpdateObjectsGroup("Enemy", dy, this.player.transform.position));

        completed.Add(this.UpdateObjectsGroup("BonusBlock", dy, this.player.transform.position));

        completed.Add(this.UpdateObjectsGroup("GiftBlock", dy, this.player.transform.position));

        completed.Sort();

        // After the ascending sort, the first entry is the smallest gap among the four groups; a
        // group with nothing below the player yields 150.
        float nearestGap = completed[0];

        // ComboEffect objects are only scrolled; their gap result is discarded.
        UpdateObjectsGroup("ComboEffect", dy, Vector3.zero);

        // With hopHeight 0.8684211, a gap of 0.2 gives 1 - 0.2/0.8684211 ≈ 0.77, and a gap near
        // zero gives nearly 1.
        playerController.UpdatePosition(1 - nearestGap / hopHeight);
    }

    float UpdateObjectsGroup(string groupName, float dy, Vector3 playerPos)
    {
        float smallestGap = 150.0f;

        GameObject[] objs = GameObject.FindGameObjectsWithTag(groupName);
        for (int i = 0; i < objs.Length; ++i) {
            var pos = objs[i].transform.position;
            pos.y += dy;
            objs[i].transform.position = pos;

            // The gap is measured to a point 0.43421 above each object, and only points strictly
            // below the player count.
            float diff = playerPos.y - (pos.y + 0.43421f);
            if (diff > 0 && diff < smallestGap) {
                smallestGap = diff;
            }
        }

        return smallestGap;
    }

}
