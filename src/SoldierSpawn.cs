/*
 * Shows, restarts and hides the soldier objects in _soldierSet, where soldier _sID uses slot
 * _sID-1 and a soldier is brought back only while its soldierRetireList entry is 0.
 */
using UnityEngine;
using System.Collections;

public class SoldierSpawn : MonoBehaviour {
	
	public Soldiers _Soldiers;
	public GM _GM;
	public GameObject[] _soldierSet;
	public int _setSize;
	
	private void Start() {
	}

	private IEnumerator Spawn(int _sID){
		if(_GM.soldierRetireList[_sID-1]==0){
			_soldierSet[_sID-1].SetActive(true);
		}
		yield return 0;
	}

	/// <summary>
	/// Respawn waits the soldier's sRT seconds, scaled by GM.userSkillB[1] while skill 1 is active,
	/// then reruns its Start to reset HP, position and sprite, or hides it if it was retired during
	/// the wait.
	/// </summary>
	private IEnumerator ReSpawn(int _sID){
		float _sRT = 0;
		if(_GM.skillActiveChk[1]){
			_sRT = (_GM.sRT[_sID - 1])*(_GM.userSkillB[1]);			
		}else{
			_sRT = (_GM.sRT[_sID - 1]);
		}
		yield return new WaitForSeconds (_sRT);
		if(_GM.soldierRetireList[_sID-1]==0){
			_soldierSet[_sID-1].SendMessage ("Start");
		}else{
			_soldierSet[_sID-1].SetActive(false);
		}
	}

	public void RetireSpawn(int _sID){
		if(_GM.soldierRetireList[_sID-1]==0){
			_soldierSet[_sID-1].SetActive(true);
			_soldierSet[_sID-1].SendMessage ("Start");
		}
	}

	private IEnumerator SoldierLevUp(int _sID){
		if(_soldierSet[_sID-1].activeSelf){
			_soldierSet[_sID-1].SendMessage ("LevUp");
		}
		yield return 0;
	}
	
	public void SoldiersOff(){
		for (int i = 0; i < _soldierSet.Length; i++) {
			if(_soldierSet[i].activeInHierarchy){
				_soldierSet[i].SetActive(false);
			}
		}
	}

	public void SoldierFloorChk(int _num){
		for (int i = 0; i < _soldierSet.Length; i++) {
			// Active soldiers on the given floor or below are sent StartPos.
			if(_soldierSet[i].activeInHierarchy && _soldierSet[i].GetComponent<SoldierScript>()._floorNum <= _num){
				_soldierSet[i].SendMessage ("StartPos");
			}
		}
	}
}
