/*
 * Keeps pools of inactive copies of enemy, block, effect and bonus prefabs for reuse. Start fills
 * one linked list per pool type. The Give methods take the front object, or make a fresh copy when
 * the list is empty, and activate it. Return finds the list through the object's ObjectPoolType
 * component, deactivates the object and appends it there. Pools exist only after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsPool : MonoBehaviour
{
    /// <summary>
    /// Dont_destroy_object gets no list; Return accepts such objects but leaves them untouched.
    /// </summary>
    public enum ObjPoolType
    {
        Chui_Left,
        Chui_Right,
        Blocks,
        ComboEffect,
        Killer_left,
        Killer_right,
        Dont_destroy_object,
        Bonus_Block,
        Gift_Block
    }

    /// <summary>
    /// These are starting counts only: a pool grows past them because Give creates copies when
    /// empty and Return keeps every object handed back.
    /// </summary>
    private const int chuiRightInPool = 10;
    private const int chuiLeftInPool = 10;
    private const int blocksInPool = 40;
    private const int comboEffectsInPool = 6;
    /// <summary>
    /// Both killer pools use this count, so Start makes 15 left and 15 right.
    /// </summary>
    private const int killerEnemyInPool = 15;
    private const int bonusBlockInPool = 5;
    private const int giftBlockInPool = 3;


    public GameObject enemyLeft;
    public GameObject enemyRight;

    public GameObject[] blocks;

    public GameObject comboEffect;

    public GameObject killer_left;
    public GameObject killer_right;

    public GameObject bonusBlock;
    public GameObject giftBlock;
    private Dictionary<ObjPoolType, LinkedList<GameObject>> objects = new Dictionary<ObjPoolType, LinkedList<GameObject>>();

    private void Start()
    {
        Init(enemyRight, ObjPoolType.Chui_Right, chuiRightInPool);
        Init(enemyLeft, ObjPoolType.Chui_Left, chuiLeftInPool);
        InitRandom(blocks, ObjPoolType.Blocks, blocksInPool);
        Init(comboEffect, ObjPoolType.ComboEffect, comboEffectsInPool);
        Init(killer_left, ObjPoolType.Killer_left, killerEnemyInPool);
        Init(killer_right, ObjPoolType.Killer_right, killerEnemyInPool);
        Init(bonusBlock, ObjPoolType.Bonus_Block, bonusBlockInPool);
        Init(giftBlock, ObjPoolType.Gift_Block, giftBlockInPool);
    }

    public GameObject GiveEnemyLeft()
    {
        return Give(ObjPoolType.Chui_Left, enemyLeft);
    }

    public GameObject GiveEnemyRight()
    {
        return Give(ObjPoolType.Chui_Right, enemyRight);
    }

    public GameObject GiveBlock()
    {
        // The random prefab is used only when the pool is empty; otherwise the block is whichever
        // prefab sits at the front.
        return Give(ObjPoolType.Blocks, blocks[Random.Range(0, blocks.Length)]);
    }

    public GameObject GiveComboEffect()
    {
        return Give(ObjPoolType.ComboEffect, comboEffect);
    }

    public GameObject GiveKillerEnemy(bool isLeft)
    {
        var type = isLeft ? ObjPoolType.Killer_left : ObjPoolType.Killer_right;
        return Give(type, isLeft ? killer_left:killer_right);
    }
    public GameObject GiveBonusBlock()
    {
        return Give(ObjPoolType.Bonus_Block, bonusBlock);
    }
    public GameObject GiveGiftBlock()
    {
        return Give(ObjPoolType.Gift_Block, giftBlock);
    }

    /// <summary>
    /// Returns false and leaves the object active when it has no ObjectPoolType component, and true
    /// otherwise, even for Dont_destroy_object.
    /// </summary>
    public bool Return(GameObject go)
    {
        var holder = go.GetComponent<ObjectPoolType>();
        if (holder == null)
        {
            return false;
        }

        if (holder.objType == ObjPoolType.Dont_destroy_object)
        {
            return true;
        }
        Return(holder.objType, go);
        return true;
    }

    private void Return(ObjPoolType type, GameObject obj)
    {
        obj.SetActive(false);
        // Appending at the end while Give takes from the front makes each pool first-in,
        // first-out.
        objects[type].AddLast(obj);
    }

    private GameObject Give(ObjPoolType type, GameObject proto)
    {
        GameObject obj;
        // Indexing throws KeyNotFoundException if this runs before Start has added the type's
        // list.
        if (objects[type].Count == 0)
        {
            Debug.Log("Pool for " + type + " enemy is empty");
            obj = CreateObject(proto);
        }
        else
        {
            obj = objects[type].First.Value;
            objects[type].RemoveFirst();
        }
        obj.SetActive(true);
        return obj;
    }

    private void Init(GameObject proto, ObjPoolType key, int size)
    {
        var linkedList = new LinkedList<GameObject>();
        for (var i = 0; i < size; i++)
        {
            var obj = CreateObject(proto);
            linkedList.AddLast(obj);
        }
        // Add throws on a duplicate key, so each type can be initialized only once.
        objects.Add(key, linkedList);
    }

    private void InitRandom(GameObject[] proto, ObjPoolType key, int objInPool)
    {
        var linkedList = new LinkedList<GameObject>();
        for (var i = 0; i < objInPool; i++)
        {
            // The integer Random.Range excludes its upper bound, so the index is 0 to Length-1;
            // with 3 prefabs, the 40 slots hold a random mix of them.
            var index = Random.Range(0, proto.Length);
            var prt = proto[index];
            var obj = CreateObject(prt);
            linkedList.AddLast(obj);
        }
        objects.Add(key, linkedList);
    }

    private GameObject CreateObject(GameObject proto)
    {
        var go = Instantiate(proto);
        // Copies start inactive so they stay hidden until Give activates them.
        go.SetActive(false);
        return go;
    }
}
