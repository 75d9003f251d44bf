/*
 * Sends moveFloor with floorNum to any Soldier-tagged collider that enters the trigger.
 */
using UnityEngine;

public class DungeonEnter : MonoBehaviour {

	public int floorNum;
	void OnTriggerEnter (Collider other) {
		if(other.CompareTag ("Soldier")){
			other.SendMessage("moveFloor", floorNum);
		}
	}
}
