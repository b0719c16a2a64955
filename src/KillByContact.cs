/*
 * Objects entering this trigger go back to the pool, or are destroyed when Return reports false.
 */
using UnityEngine;

public class KillByContact : MonoBehaviour {
	public ObjectsPool objectsPool;

	void OnTriggerEnter2D (Collider2D other) {
		GameObject otherObject = other.gameObject;
		if(!objectsPool.Return(otherObject))
		{
			Destroy(otherObject);
		}
		
	}
}
