using UnityEngine;
using System.Collections;

public class ChestVideoScript : MonoBehaviour {

	public GM _GM;
	public UIButtonExtended _btn;

	void OnEnable () {
		StartCoroutine(BtnManagerStart());
	}
	
	IEnumerator BtnManagerStart(){
		// Waiting five seconds gives the ad mediator time to report readiness before the button is
		// shown or hidden.
		yield return new WaitForSeconds(5.0f);
		BtnManager();
	}
	
	public void BtnManager(){
		_GM._AdMediation.AdMediator();
		
		// adCoolChk[1] == 1 means the reward is on cooldown, and then the button is always hidden.
		if(_GM.adCoolChk[1] != 1){//광고가 활성화 되있지 않을 때만 버튼노출
			if(_GM._jpnChk){
				_btn.gameObject.SetActive(_GM._AdMediation._adState[1]);//adc가 원활하게 작동할 때만 노출

			}
			else{
				_btn.gameObject.SetActive(_GM._AdMediation._adReady);
			}
		}
		else{
			_btn.gameObject.SetActive(false);
		}
		Debug.Log("btn manage");
	}
	
	public void BtnActive(){//버튼 누르면 팝업창.
		UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
		_GM._BuyCashTemScr.BoardUpdate(15, _GM._LngScr.LocalTextDataList(508), 0);//광고 캐시 보상 명시
		Debug.Log("chest btn active");
	}
}
