/*
 * Pre-creates pooledAmount inactive copies of a prefab and hands out any inactive copy. When none
 * is free, it adds a new copy if willGrow is set, or returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponPoolerScript : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last pooler to wake is the one held here.
	/// </summary>
	public static WeaponPoolerScript currentW;

	public GameObject pooledObject;
	public List<GameObject> pooledObjects;
	public int pooledAmount=20;
	public bool willGrow=true;

	void Awake(){
		currentW=this;
		pooledObjects = new List<GameObject>();
		for(int i=0; i<pooledAmount;i++){
			GameObject obj =(GameObject)Instantiate(pooledObject);
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}


	//hierarchy chk
	public GameObject GetPooledObject(){
		for(int i=0; i<pooledObjects.Count; i++){
			if(!pooledObjects[i].activeInHierarchy){
				return pooledObjects[i];
			}
		}
		// The grown copy is added and returned without being deactivated.
		if(willGrow){
			GameObject obj = (GameObject)Instantiate (pooledObject);
			pooledObjects.Add(obj);
			return obj;
		}	
		return null;
	}

}
