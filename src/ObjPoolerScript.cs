/*
 * Reuses GameObjects to avoid creating and destroying them during play. Awake builds a starting
 * set of inactive copies of one prefab and publishes the pooler through the static field. Callers
 * take the first inactive copy from GetPooledObject and activate it themselves; deactivating it
 * returns it to the pool. ShrinkObj trims idle copies when few are in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjPoolerScript : MonoBehaviour {

	/// <summary>
	/// Last pooler to run Awake; callers reach the pool through this without holding a reference.
	/// </summary>
	public static ObjPoolerScript current;
	public GameObject pooledObject;
	/// <summary>
	/// Starting size and also the lower limit that ShrinkObj never trims below.
	/// </summary>
	public int pooledAmount = 20;
	public bool willGrow = true;
	public bool willShrink;
	public List<GameObject> pooledObjects;

	void Awake() {
		current = this;
		for(int i = 0; i < pooledAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(pooledObject);
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}

	public GameObject GetPooledObject()
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			if(!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		// No idle copy exists; growing adds a copy that is not deactivated here, and without
		// growth the caller receives null.
		if(willGrow)
		{
			GameObject obj = (GameObject)Instantiate(pooledObject);
			pooledObjects.Add(obj);
			return obj;	
		}
		return null;
	}
	public void ShrinkObj() {
		if(willShrink)
		{
			int _cnt = 0;
			for(int i = 0; i < pooledObjects.Count; i++)
			{
				if(!pooledObjects[i].activeInHierarchy)
				{
					_cnt++;
				}
			}
			// With 50 copies and 30 idle, the use rate is 0.4 and the target is 20 × 1.2 = 24. An
			// empty list gives 0/0 = NaN, so the test below fails and nothing is removed.
			float _useRate = 1f - ((float) _cnt / pooledObjects.Count);
			float _targetSize = (pooledObjects.Count - _cnt) * 1.2f;
			if(_targetSize < pooledAmount) {
				_targetSize = pooledAmount;
			}
			Debug.Log ("_cnt : " + _cnt.ToString () + "_useRate : " + _useRate.ToString() + "_targetSize : " + _targetSize.ToString());
			
			Debug.Log ("beforePoolSize = " + pooledObjects.Count.ToString());
			if(_useRate < 0.8f) {
				// The target is at least the active count times 1.2, so while the count exceeds it
				// an idle copy remains and each pass removes one.
				while(pooledObjects.Count > _targetSize) {
					for(int i = 0; i < pooledObjects.Count; i++)
					{
						if(!pooledObjects[i].activeInHierarchy)
						{
							DestroyImmediate(pooledObjects[i]);
							pooledObjects.RemoveAt(i);
							break;
						}
					}
				}
			}
			Debug.Log ("afterPoolSize = " + pooledObjects.Count.ToString());
		}
	}
}
