/*
 * Turns crafted upgrade levels into active helper characters and derived multipliers, and tracks
 * goblins spawned on floors so one can be brought to the center of the view. CharsActive reads
 * _GM.sCraftLev and the SpecialCraftList stats. The Sisco methods share the parallel arrays
 * _goblinSpawn, _centerScript and _gobObj, indexed by the same slot, where a nonzero _goblinSpawn
 * entry is a floor index into _GM.mFloorM.
 */
using UnityEngine;
using System.Collections;

public class CharsManager : MonoBehaviour {

	public GM _GM;
	public SpecialCrafts _SpecialCrafts;
	public AutoRewManager _AutoRewManager;

	public GameObject[] charsObj;
	public GameObject[] charsEff;
	
	public int[]  _goblinSpawn;
	public UICenterOnChild[] _centerScript; //각각 센터스크립트 참조
	public GameObject[]  _gobObj; // 참조할 고블린
	
	public void CharsActive () {

		for(int i = 0; i < charsObj.Length; i++){
			// Character i is unlocked by craft level slot i + 4, so charsObj[0] follows
			// sCraftLev[4].
			if(_GM.sCraftLev[i + 4] > 0){
				charsObj[i].SetActive(true);
			}
		}

		// Each value is its base times (1 + level × stat); with level 2 and stat 0.1, comboX is
		// 1.2 and comboTime is 7.2 seconds.
		_GM.comboX     =   1 * (1f + _GM.sCraftLev[5] * _SpecialCrafts.SpecialCraftList [6].stat);
		_GM.comboTime  =   6 * (1f + _GM.sCraftLev[6] * _SpecialCrafts.SpecialCraftList [7].stat);
		_AutoRewManager.autoGoldX = 0.005f * (1f + _GM.sCraftLev[8] * _SpecialCrafts.SpecialCraftList [9].stat);
		_AutoRewManager.autoMnrX  =0.0025f * (1f + _GM.sCraftLev[8] * _SpecialCrafts.SpecialCraftList [9].stat);

		_GM.magicMineGetX = 100 * (1f + _GM.sCraftLev[9] * _SpecialCrafts.SpecialCraftList [10].stat);
	}
	
	public void SiscoDetect(){
		int _goblinCnt = 0;
		for (int i = 0; i < _goblinSpawn.Length; i++) {
			if(_goblinSpawn[i] > 0){
				_centerScript[i] = _GM.mFloorM[_goblinSpawn[i]].GetComponent<UICenterOnChild>();
				_gobObj[i] = _GM.mFloorM[_goblinSpawn[i]].GetComponent<FloorInfo>()._goblin;
				_goblinCnt++;
			}
		}
		if(_goblinCnt > 0){
			charsEff[3].SetActive(true);
		}
		else{
			charsEff[3].SetActive(false);
		}
	}
	
	public void SiscoDisable(){
		for (int i = 0; i < _goblinSpawn.Length; i++) {
			if(_gobObj[i] != null && !(_gobObj[i].activeInHierarchy)){
				_goblinSpawn[i] = 0;
				_centerScript[i] = null;
				_gobObj[i] = null;
			}
		}
		SiscoDetect();
	}
	
	public void SiscoAct(){ //시스코 발동
		for (int i = 0; i < _centerScript.Length; i++) {
			if(_centerScript[i] != null){
				StartCoroutine(CenterGobblin(i));
				break;
			}
		}
	}
	
	IEnumerator CenterGobblin(int i){//센터가 있으면..
		
		// Switching the component off and on runs its enable logic again, and it is switched off
		// after 0.1 seconds.
		_centerScript[i].enabled  = false;
		_centerScript[i].enabled = true;
		yield return new WaitForSeconds(0.1f);
		_centerScript[i].enabled  = false;	
		
		yield return 0;
	}
}
