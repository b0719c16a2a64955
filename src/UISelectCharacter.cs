/*
 * Builds and refreshes the character selection list from the score controller's table. On its
 * first call, UI_OnShow creates one preview tile per entry, placing the tiles in a zigzag down the
 * content with slanted base lines between them; later calls reuse the same tiles. Each tile is
 * then marked open, in progress or locked relative to the next character to unlock. Tile clicks
 * come back through OnCharacterSelect, which moves the highlight and switches the skin, and
 * UI_CloseDialog returns to the screen chosen by the last OnClose_ call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UISelectCharacter : MonoBehaviour
{
    public GameController gameController;

    public GameObject viewPortContent;
    public GameObject contentPrefab;
    public Sprite selectedCharacterIcon;
    public Sprite nonSelectedCharacterIcon;
    public GameObject baseLineLeftPrefab;
    public GameObject baseLineRightPrefab;
    public GameObject baseLineGroup;
    /// <summary>
    /// Tile i is placed at x = +startPos.x for even i and -startPos.x for odd i, and y = startPos.y
    /// - i * posDy, giving (170, 442), (-170, 247) and (170, 52) for the first three tiles.
    /// </summary>
    public Vector3 startPos = new Vector3(170, 442, 0);
    public int posDy = 195;
    public bool startFromLeftPrefab = true; //若为真则从左边开始，该值交替false->true->false->...
    public Vector3 baselineStartPos = new Vector3(0, 254, 0); //该项调整基线的上下位置
    public int basePosDy = 195; //该项调整基线的间距

    private List<GameObject> items = new List<GameObject>();

    public enum ReturnTo
    {
        Return_to_lobby = 0,
        Return_to_gamecomplete = 1
    }


    private int selectedID; //与PlayerData-》containerValues中的key:"game.currentSkinID"一样

    /// <summary>
    /// Stays Return_to_lobby, the enum's zero value, until an OnClose_ method sets it.
    /// </summary>
    private ReturnTo returnTo;

    public void UI_OnShow()
    {
        int n = gameController.controllers.scoreController.scoreTable.Count; //要显示角色模型的数量

        bool allOpened = gameController.controllers.scoreController.IsAllOpened();
        int firstNextCharacterID = gameController.controllers.scoreController.GetReallyNextCharacterID();
        selectedID = PlayerPrefs.GetInt("game.currentSkinID", 0);   //被选中的隶属ID，取出时要特殊设置一下

        // With every character open, int.MaxValue puts every index below the threshold, so every
        // tile shows as open.
        if (allOpened)
            firstNextCharacterID = int.MaxValue;
        
        // Tiles are created only while the list is empty; later calls index the stored tiles, so
        // the table must not grow between calls.
        bool hasItems = (items.Count != 0);
		// With startFromLeftPrefab true, odd indices get the left base line and even ones the
		// right, and false swaps them; the last tile gets none, so n tiles get n - 1 lines.
		int tempLeftOrRight = (startFromLeftPrefab == true) ? 1 : 0;
        for (int i = 0; i < n; ++i)
        {
            GameObject go = null;
            if (hasItems)
            {
                go = items[i];
            }
            else
            {
                //Base Line Creation
				if (i != (n - 1))
					CreateBaseLine(ref viewPortContent, ((i % 2) == tempLeftOrRight), i);
				
                //Prefab Instantiate Line
                go = Instantiate(contentPrefab, Vector3.zero, Quaternion.identity);
                go.transform.SetParent(viewPortContent.transform);
				
                Vector3 pos = new Vector3();
                pos.x = startPos.x * ((i % 2) == 0 ? 1 : -1);
                pos.y = startPos.y - i * posDy;
                pos.z = 0;
                go.transform.localPosition = pos;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                items.Add(go);
            }

            UICharacterPreviewController item = go.GetComponent<UICharacterPreviewController>();
            // Runs on every show, re-caching the tile's components and setting its name from the
            // table.
            item.InitObj(i, gameController.controllers.scoreController.scoreTable[i].GameName());
            // The tile matching the saved skin ID, 0 by default, gets the selected sprite.
            if (i == selectedID)
            {
                item.SetActive(selectedCharacterIcon);
            }

            if (i < firstNextCharacterID)   //完成前几个
            {
                item.SetOpen();
                item.SetIcon(gameController.controllers.scoreController.scoreTable[i].openedIcon);
            }
            else if (i == firstNextCharacterID) //正则进行的第一个
            {
                float cur0_100 = 0.0f;
                float max0_100 = 0.0f;
                // The percent is computed only while the next character is actually in progress;
                // after a fresh unlock, or with all open, the values stay 0. SetOpening shows the
                // end value max0_100.
                if (!gameController.controllers.scoreController.IsNewCharacterOpened() && !gameController.controllers.scoreController.IsAllOpened())
                {
                    gameController.controllers.scoreController.CalculateCompleteInPercent(ref cur0_100, ref max0_100);
                }

                //按钮默认状态
                Button lockBtn = go.GetComponent<UICharacterPreviewController>().lockObj.GetComponent<Button>();
                //10个任务适配
                bool isEnougnButNotUnlock = Singleton<PlayerData>.Instance.isEnougnButNotUnlock == 1 ? true : false;


                // In the enough-but-locked state, the tile shows 100% and its lock button opens
                // the same unlock flow as the game-complete dialog; listeners are cleared first so
                // repeated shows do not stack handlers.
                if (isEnougnButNotUnlock)
                {
                    //直接显示满条和解锁状态
                    max0_100 = 100f;
                    if (lockBtn)
                    {
                        lockBtn.interactable = true;
                        lockBtn.onClick.RemoveAllListeners();
                        lockBtn.onClick.AddListener(() => { this.gameController.controllers.gameCompleteController.OnLockButtonClick(true); });
                    }
                }
                else
                {
                    //10个任务适配，防止报错
                    if (lockBtn)
                        lockBtn.interactable = false;
                }

                item.SetOpening(max0_100);
                item.SetIcon(gameController.controllers.scoreController.scoreTable[i].closedIcon);
            }
            else   //没有完成的游戏
            {
                item.SetClose();
                item.SetIcon(gameController.controllers.scoreController.scoreTable[i].closedIcon);
            }
        }
    }

    /// <summary>
    /// 生成下划线
    /// </summary>
    /// <param name="isLeft">若为真则从左边开始</param>
    /// <param name="ind">第几个下划线</param>
    private void CreateBaseLine(ref GameObject parentObj, bool isLeft, int ind) {
        // The left line is turned 30 degrees and the right one 330, parented to baseLineGroup and
        // placed at y = baselineStartPos.y - ind * basePosDy, e.g. 254, 59, -136 for the first
        // three.
        float angleL = 30.0f;
        float angleR = 360.0f - angleL;
        float zAngle = isLeft ? angleL : angleR;

        GameObject baseLine = Instantiate(isLeft ? baseLineLeftPrefab : baseLineRightPrefab, Vector3.zero, Quaternion.identity);

        baseLine.SetActive(true);
        baseLine.transform.SetParent(baseLineGroup.transform);

        Vector3 pos = new Vector3();
        pos.y = baselineStartPos.y - ind * basePosDy;
        baseLine.transform.localPosition = pos;
        baseLine.transform.localScale = Vector3.one;

        baseLine.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, zAngle));
    }

    void AddListner(Button b, int ind)
    {
        b.onClick.AddListener(() => { OnCharacterSelect(ind);});
    }
	
	public void OnCharacterSelect(int ind)
	{
		// Out-of-range indices are ignored; the highlight is cleared from every tile before the
		// chosen one gets it.
		if (ind < 0 || ind >= items.Count)
			return;
	
		DeselectAll();
		
		UICharacterPreviewController item = items[ind].GetComponent<UICharacterPreviewController>();
		item.SetActive(selectedCharacterIcon);

		selectedID = ind;

        //! ind为预览图片上的角色标识
        //! 要修改动态生成的模型以及要设置PlayerData中的伙伴值
		gameController.skinManager.ChangeSkinTo(ind);
	}

    public void DeselectAll()
    {
        for (int i = 0; i < items.Count; ++i)
        {
            UICharacterPreviewController item = items[i].GetComponent<UICharacterPreviewController>();
            if (item != null)
            {
                 item.SetActive(nonSelectedCharacterIcon);
            }
        }
    }

    public void OnClose_ReturnToLobby()
    {
        returnTo = ReturnTo.Return_to_lobby;
    }

    public void OnClose_ReturnToGamecoplete()
    {
        returnTo = ReturnTo.Return_to_gamecomplete;
    }

    public void UI_CloseDialog()
    {
        // Hides this dialog, then shows the lobby or the game-complete group according to
        // returnTo.
        UIGroupController current = gameObject.GetComponent<UIGroupController>();
        UIGroupController lobby = gameController.menus.lobby.GetComponent<UIGroupController>();
        UIGroupController gameComplete = gameController.menus.gameComplete.GetComponent<UIGroupController>();
        current.Hide();

        if (returnTo == ReturnTo.Return_to_lobby)
        {
            lobby.Show();
        }
        else if (returnTo == ReturnTo.Return_to_gamecomplete)
        {
            gameComplete.Show();
        }
    }
}
