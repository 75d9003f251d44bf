/*
 * Drives the combo gauge on a 0.1-second loop. Below the maximum, the amount drains by one each
 * tick. Reaching _GM.comboMax starts ComboAct, which auto-attacks each tick and raises the barrier
 * for _GM.comboTime seconds before emptying the gauge.
 */
using UnityEngine;
using System.Collections;

public class ComboScript : MonoBehaviour {

	public GM             _GM;
	public PlayerController _PlayerController;
	public WalpredoScr    _WalpredoScr;
	
	public UISprite _guageSpr;
	public UISprite _icon;
	
	public GameObject _comboEff;
	public bool comboChk;
	// Use this for initialization
	void Start () {
		StartCoroutine(ComboCalcul());
	}
	
	IEnumerator ComboCalcul () {
		while(true){
			
			if(comboChk){
				_PlayerController.PlayerAttackCurrent ();
			}
			if(!comboChk){
				if(_GM.comboAmount > 0 && _GM.comboAmount < _GM.comboMax){
					_GM.comboAmount--;
				}
				else if(_GM.comboAmount >= _GM.comboMax){
					_GM.comboAmount = _GM.comboMax;
					// ComboAct sets comboChk at once, so later ticks skip this branch and no
					// second burst starts.
					StartCoroutine(ComboAct());
				}
				else if(_GM.comboAmount <= 0){
					_GM.comboAmount = 0;
				}
			}
			// With comboMax 100 and amount 50, the gauge shows half full.
			_guageSpr.fillAmount = _GM.comboAmount / _GM.comboMax;
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	IEnumerator ComboAct(){
		Debug.Log("ComboAct()");
		comboChk = true;
		_GM.barrierChk = true;
		_comboEff.SetActive(true);
		
		_icon.GetComponent<UISpriteAnimation>().enabled = true;
		_WalpredoScr.SendMessage ("ComboText");
		
		_guageSpr.color = new Color(1f, 0.26666668f, 0f, 1f);
		
		yield return new WaitForSeconds (_GM.comboTime);
		comboChk = false;
		_GM.barrierChk = false;
		_comboEff.SetActive(false);
		_icon.GetComponent<UISpriteAnimation>().enabled = false;
		
		_guageSpr.color = new Color(1f, 0.8862745f, 0f, 1f);
		_icon.spriteName = "ComboIcon";
		_GM.comboAmount = 0f;
		yield return 0;
	}
	
}
