/*
 * Sets up one mine floor once FloorNumInfo gives it a number. It labels the floor, works out which
 * minerals the floor yields, shows their icons, activates miners and applies the visibility rule.
 * MnrList builds the parallel lists _mnrCnt, _mnrPcnt and _mnrID, which mnrUIAct and MineralGet
 * read, so it must run before them.
 */
using UnityEngine;
using System.Collections;

public class FloorInfo : MonoBehaviour {

	public GM _GM;
	public Minerals _Minerals;

	public int _floorNum;
	public GameObject _minerSpawn;
	public GameObject[] _minerSet = new GameObject[7];
	public GameObject _goblin;
	public GoblinScript _gobScr;

	public int [] _mnrPcnt;
	public int [] _mnrID;
	private int _mnrCnt;

	public UILabel _floorText;
	public UISprite[] _mnrIcon = new UISprite[4];

	public bool mgChk;
	public UILabel _mnrText;

	private bool _visChk;

	void FloorNumInfo (int _floorCnt) {
		_floorNum = _floorCnt;
		_floorText.text = "B" + (_floorCnt).ToString();
		StartCoroutine (MineReset());
	}

	IEnumerator MineReset () {
		_GM = GameObject.Find ("GM").GetComponent<GM>();
		_Minerals = GameObject.Find ("IM").GetComponent<Minerals>();
		//가끔 밑에줄 프로그램 튕김을 방지하고자 yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds (0.1f);
		for(int _mIB = 0; _mIB < _mnrIcon.Length; _mIB++){
			_mnrIcon[_mIB].gameObject.SetActive(false);
		}
		MnrList();
		MinerChk();
		OnBecameInvisible();
	}

	void MnrList () {
		_mnrCnt = 0;

		int _mFloorCnt = 0;
		// Floors above 1000 reuse the table by floor % 1000, so floor 1234 yields like floor 234.
		if(_floorNum > 1000){
			_mFloorCnt = _floorNum%1000;
		}else{
			_mFloorCnt = _floorNum;
		}
		
		// The first pass counts the minerals with FloorMin < floor <= FloorMax so the arrays can
		// be sized; the second fills slots in table order.
		for(int _mL = 0; _mL < 13; _mL ++){
			if(_mFloorCnt > _Minerals.MineralList[_mL].FloorMin){
				if(_mFloorCnt <= _Minerals.MineralList[_mL].FloorMax){
					_mnrCnt ++;
				}
			}
		}

		System.Array.Resize <int>(ref _mnrPcnt, _mnrCnt);
		System.Array.Resize <int>(ref _mnrID, _mnrCnt);
		
		for(int _mP = 0 ; _mP < _mnrPcnt.Length; _mP ++){
			_mnrPcnt[_mP] = 0;
			_mnrID[_mP] = 0;
		}


			for(int _mL2 = 0; _mL2 < 13; _mL2 ++){
				if(_mFloorCnt > _Minerals.MineralList[_mL2].FloorMin){
					if(_mFloorCnt <= _Minerals.MineralList[_mL2].FloorMax){
						for(int _mN = 0; _mN < _mnrCnt ; _mN++){
							if(_mnrPcnt[_mN] == 0){
								_mnrPcnt[_mN] = _Minerals.MineralList[_mL2].Pcnt;
								_mnrID[_mN] = _mL2;
								break;
							}
						}
					}
				}
			}

		mnrUIAct();
	}

	void mnrUIAct () {
		if(mgChk){
			_mnrText.gameObject.SetActive(true);
			_mnrText.text = "x" + _GM.magicMineGetX;
		}else{
			_mnrText.gameObject.SetActive(false);
		}

		for(int _mS = 0; _mS < _mnrIcon.Length; _mS++){
			_mnrIcon[_mS].gameObject.SetActive(false);
		}
		
		for(int _mN = 0; _mN < _mnrCnt ; _mN++){
			_mnrIcon[_mN].gameObject.SetActive(true);
			_mnrIcon[_mN].spriteName = (_mnrID[_mN]+1).ToString();
		}
	}

	void MineralGet () {
		int _mnrCheck;
		int _mnrRndCheck;

		if(_mnrText.text != "x" + _GM.magicMineGetX){
			_mnrText.text = "x" + _GM.magicMineGetX;
		}

		if(_mnrCnt > 0){
			for(int _mC = 0 ; _mC < _GM.userMiner ; _mC++){

				// Each miner picks one mineral evenly, then finds it when a 0..10000 roll is below
				// its Pcnt, so Pcnt 2500 means about 25%.
				_mnrCheck = (int)(Well512.Next(0, _mnrCnt));
				_mnrRndCheck = (int)(Well512.Next(0, 10000));
				if(_mnrRndCheck < _mnrPcnt[_mnrCheck]){
					if(mgChk){
						for(int _mgI = 0; _mgI < _GM.magicMineGetX; _mgI ++){
							_GM.SendMessage("MnrConCenter", _mnrID[_mnrCheck]);
						}
					}else{
						_GM.SendMessage("MnrConCenter", _mnrID[_mnrCheck]);
					}
					// The effect plays only on screen, but the find is reported regardless.
					if(_visChk && _minerSet[_mC].activeInHierarchy)	{
						_minerSet[_mC].SendMessage("MnrGetEff", _mnrID[_mnrCheck]);
					}
				}
			}
		}
	}
	
	void MinerChk () {
		for(int _mC = 0 ; _mC < _GM.userMiner; _mC++){
			if(_GM.userMiner <= _GM.charLevLim[2]){
				_minerSet[_mC].SetActive(true);
			}
		}
	}
	
	public void GoblinClick () {
		if(_gobScr.clickChk == false){
			_GM.GoblinReward();
			_gobScr.clickChk = true;
			_gobScr._tA.enabled = true;
			_gobScr._tA.ResetToBeginning ();
		}
	}

	public void SiscoSend () {
		_GM._CharsManager.SiscoDisable ();
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Soldier")){
			other.SendMessage ("StartPos");
		}
	}

	void OnBecameVisible () {
		_visChk = true;
		_minerSpawn.SetActive (true);
	}
	
	void OnBecameInvisible () {
		_visChk = false;
		// With floorCnt 50 and leftDgFloor 3 the limit is 46, so lower floors switch their spawner
		// off.
		if(_floorNum < GameData.floorCnt - _GM.leftDgFloor-1){				// _GM.leftDgfloor-1 : 쳐리될 객체들 갯수를  캠에 보이지 않을 층수만큼 -1 : 보이는 층수에서는 miner_spawn 살림
		_minerSpawn.SetActive (false);
		}
	}
}
