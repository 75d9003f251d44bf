/*
 * Runs a reward chest. ChestID rolls an item for the floor's tier, and ChestOpen plays the open
 * animation once and gives that item to the GM. _chest0102ID chooses the inventory list and status
 * array, and _chestCnt chooses the slot.
 */
using UnityEngine;
using System.Collections;

public class ChestScript : MonoBehaviour {

	bool _chestChk;
	public int _chestID;
	public int[] _IdNum;
	public IM           _IM;
	public GM           _GM;
	public Animator _chestAnim;
	public int _chest0102ID;
	public int _chestCnt;

	// Use this for initialization
	void Start () {
		_chestChk = true;
		_IM = GameObject.Find ("IM").GetComponent<IM>();
		_GM = GameObject.Find ("GM").GetComponent<GM> ();
	}
	void OnEnable(){
		// Reset on each enable so a chest deactivated by DestroySelf can be opened again.
		_chestChk = true;
		GetComponent<BoxCollider>().enabled = true;
	}
	
	IEnumerator ChestID(int _floorNUM){//층번호 구해서 랜덤아이템 생성
		
		yield return new WaitForSeconds (0.05f);
		int _tier = _GM.RandomGetTier(_floorNUM);
		_chestID = _GM.RandomGetItem(_tier);
		Debug.Log(_chestID);
		
		yield return 0;
	}
	IEnumerator AddReward(int _floorNum){
			yield return 0;
	}
	IEnumerator ChestOpen(){
		if(_chestChk){
			_chestChk = false;
			_chestAnim.SetBool("openChk", true);
			// Disabling the collider keeps further touches from reaching this chest.
			GetComponent<BoxCollider>().enabled = false;
						
			if(_chest0102ID == 1){
				_GM.AddItem (0, _chestID);
				_GM.chest01Chk[_chestCnt] = 3;
			}
			else if(_chest0102ID == 2){
				_GM.AddItem (1, _chestID);
				_GM.chest02Chk[_chestCnt] = 3;
			}
		}
		yield return 0;
	}
	
	void Chest0102ID(int _id){
		_chest0102ID = _id;
	}
	
	void ChestCntInput(int _cnt){
		_chestCnt = _cnt;
	}
	
	IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds (2.0f);
		gameObject.SetActive(false);
	}
}
