/*
 * When a pooled object is re-enabled, it is reset according to its pool category by calling the
 * reset method of the matching controller component on the same GameObject. The category comes
 * from objType, which is set per instance. OnEnable switches on it, and a category with no case
 * gets no reset.
 */
using UnityEngine;

public class ObjectPoolType : MonoBehaviour {

	public ObjectsPool.ObjPoolType objType;
	
	void OnEnable()
	{
	switch(objType)
		{
		
		case ObjectsPool.ObjPoolType.Blocks:
			ResetBlock();
			break;


		case ObjectsPool.ObjPoolType.Chui_Left:
		case ObjectsPool.ObjPoolType.Chui_Right:
			ResetEnemy();
			break;

		case ObjectsPool.ObjPoolType.ComboEffect:
			ResetComboEffect();
			break;

		case ObjectsPool.ObjPoolType.Killer_left:
		case ObjectsPool.ObjPoolType.Killer_right:
			KillerReset ();
			break;

		case ObjectsPool.ObjPoolType.Bonus_Block:
			ResetBonusBlock();
			break;

		// Gift blocks share the bonus block reset, so a gift block also needs a
		// BonusBlockController. GetComponent returns null when that component is missing, and the
		// Reset call then throws.
		case ObjectsPool.ObjPoolType.Gift_Block:
			ResetBonusBlock();
			break;


		}
	}
	
	void ResetBlock()
	{
		BlockController blockController = gameObject.GetComponent<BlockController>() ;
			blockController.RestoreFromPool ();
	}

	void ResetEnemy()
	{
		ChuiController enemyController = gameObject.GetComponent<ChuiController>();
		enemyController.Reset();
	}

	void ResetComboEffect()
	{
		ComboEffectController comboController = gameObject.GetComponent<ComboEffectController>();
		comboController.Reset();
	}

	void KillerReset()
	{
		KillerController killerController = gameObject.GetComponent<KillerController> ();
		killerController.Reset ();
	}

	void ResetBonusBlock()
	{
		BonusBlockController bonusBlockController = gameObject.GetComponent<BonusBlockController>();
		bonusBlockController.Reset();
	}
}
