/*
 * Shows the popup for a newly gained soldier: enabling it closes the other UI windows and flags a
 * popup as active on GM. Half a second later the shine and end label appear, the flag clears and a
 * touch can close it; otherwise it hides itself after _destroyTime more seconds.
 */
using UnityEngine;
using System.Collections;

public class SoldierPopUp : MonoBehaviour {
	public GM _GM;
	public Soldiers _Soldiers;

	public UISpriteAnimation sprAnim;
	public UILabel NameLable;
	public GameObject _fxShine;
	public GameObject _endLable;
	public float _destroyTime = 4;

	bool _closeChk;
	public UILabel _titleText, _touchText;

	private IEnumerator PopUpActive(int _ID){
		// Soldier names are localized text entries 300 plus the soldier ID, and the animation uses
		// the soldier's RES_NUM frames.
		NameLable.text = _GM._LngScr.LocalTextDataList(300+_ID);

		sprAnim.namePrefix = _Soldiers.SoldierDataList[_ID].RES_NUM+"_";
		
		yield return 0;
	}

	private IEnumerator AutoTimeDisable(){
		yield return new WaitForSeconds(0.5f);
		_fxShine.SetActive(true);
		_closeChk = true;
		_endLable.SetActive(true);
		_GM.popActiveChk = false;
		yield return new WaitForSeconds(_destroyTime);
		gameObject.SetActive(false);
	}

	public void DisableSelf () {
		if(_closeChk)
			gameObject.SetActive(false);
	}
	
	private void OnEnable() {
		_titleText.text = _GM._LngScr.LocalTextDataList(1008);
		_touchText.text = _GM._LngScr.LocalTextDataList(1009);
		_GM.CloseUIWindows();
		StartCoroutine(AutoTimeDisable());
		_closeChk = false;
		_GM.popActiveChk = true;
	}
	private void OnDisable() {
		_fxShine.SetActive(false);
		_endLable.SetActive(false);
		_closeChk = false;
		_GM.popActiveChk = false;
	}
}
