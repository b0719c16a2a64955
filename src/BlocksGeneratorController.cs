using UnityEngine;

/// <summary>
/// Keeps the field of block rows filled down to rowsBelowPlayer rows under the hero. Every object
/// comes from the pool; rows leaving the top are returned by the scene's border.
/// </summary>
public class BlocksGeneratorController : MonoBehaviour
{
    private const float rowStep = 0.869047f;
    private const float cellTop = 0.43421f;
    private static readonly string[] fieldTags = { "Block", "Enemy", "BonusBlock", "GiftBlock" };

    public ObjectsPool objectsPool;
    public Transform player;
    public int rowsBelowPlayer = 10;
    public int safeRows = 3;
    public float enemyChance;
    public float killerChance = 0.3f;
    public float bonusBlockChance = 0.05f;
    public float giftBlockChance = 0.01f;
    public float currentBonusBlockAmountFactor = 1f;
    private bool isGameStarted;

    /// <summary>
    /// One object of the lowest row; rows scroll, so its current y is the row's y.
    /// </summary>
    private GameObject lowestRowObject;
    private float lowestRowLeftX;
    /// <summary>
    /// Rows laid after the hero's row.
    /// </summary>
    private int rowsLaid;

    // The pool builds its lists in its own Start, so the field is only generated from Update.
    void Update()
    {
        FillField();
    }

    /// <summary>
    /// Rebuilds the field so that the rows line up with the hero again.
    /// </summary>
    public void GameStart()
    {
        isGameStarted = true;
        ClearField();
        // The hero's own row is left out, so no block under it counts as a landing at once, and the
        // next row sits slightly up, so the first MoveController frame does not read as one either.
        LayFirstRow(ThisGameCommon.getNextPosition(HeroRow(0.001f)));
        FillField();
    }

    private void FillField()
    {
        if (lowestRowObject == null || !lowestRowObject.activeInHierarchy)
        {
            LayFirstRow(HeroRow(0f));
        }

        float limit = player.position.y - rowsBelowPlayer * rowStep;
        while (lowestRowObject.transform.position.y > limit)
        {
            Vector3 last = new Vector3(lowestRowLeftX, lowestRowObject.transform.position.y, 0f);
            rowsLaid++;
            LayRow(ThisGameCommon.getNextPosition(last), !isGameStarted || rowsLaid <= safeRows);
        }
    }

    /// <summary>
    /// The leftmost cell of the row the hero stands on, five-wide if the hero's x is a five-wide cell.
    /// </summary>
    private Vector3 HeroRow(float yOffset)
    {
        Vector3 heroPos = player.position;
        return new Vector3(ThisGameCommon.isRow5(heroPos) ? -2f : -1.5f, heroPos.y - cellTop + yOffset, 0f);
    }

    private void LayFirstRow(Vector3 leftCell)
    {
        rowsLaid = 0;
        LayRow(leftCell, true);
    }

    private void LayRow(Vector3 leftCell, bool plainOnly)
    {
        int cells = ThisGameCommon.isRow5(leftCell) ? 5 : 4;
        bool prevDangerous = false;
        int dangerous = 0;

        for (int i = 0; i < cells; i++)
        {
            Vector3 cell = new Vector3(leftCell.x + i, leftCell.y, 0f);
            // No two dangerous neighbours, and never a fully dangerous row.
            bool allowDanger = !plainOnly && !prevDangerous && dangerous < cells - 1;

            bool isDangerous = false;
            GameObject go = plainOnly ? objectsPool.GiveBlock() : GiveRandom(cell, allowDanger, out isDangerous);
            go.transform.position = cell;

            prevDangerous = isDangerous;
            if (isDangerous)
            {
                dangerous++;
            }
            if (i == 0)
            {
                lowestRowObject = go;
                lowestRowLeftX = cell.x;
            }
        }
    }

    private GameObject GiveRandom(Vector3 cell, bool allowDanger, out bool isDangerous)
    {
        isDangerous = allowDanger;
        if (allowDanger)
        {
            if (ThisGameCommon.IsKiller(cell) && Random.value < killerChance)
            {
                return objectsPool.GiveKillerEnemy(cell.x < 0);
            }
            if (Random.value < enemyChance)
            {
                return ThisGameCommon.IsLeftEnemy(cell) ? objectsPool.GiveEnemyLeft() : objectsPool.GiveEnemyRight();
            }
        }

        isDangerous = false;
        if (Random.value < bonusBlockChance * currentBonusBlockAmountFactor)
        {
            return objectsPool.GiveBonusBlock();
        }
        if (Random.value < giftBlockChance)
        {
            return objectsPool.GiveGiftBlock();
        }
        return objectsPool.GiveBlock();
    }

    private void ClearField()
    {
        for (int t = 0; t < fieldTags.Length; t++)
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag(fieldTags[t]);
            for (int i = 0; i < objs.Length; i++)
            {
                if (!objectsPool.Return(objs[i]))
                {
                    Destroy(objs[i]);
                }
            }
        }
        lowestRowObject = null;
    }
}
