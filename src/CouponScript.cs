/*
 * Redeems a typed coupon code against the regional list chosen by _GM._jpnChk, granting cash once
 * per code and recording the use in PlayerPrefs.
 */
using UnityEngine;

public class CouponScript : MonoBehaviour {

	public GM _GM;

	public string[] publicCouponList;  //쿠폰이름
	public int[] publicCouponRew;      //쿠폰보상
	
	public string[] jpnCouponList;  //쿠폰이름
	public int[] jpnCouponRew;      //쿠폰보상
	
	/// <summary>
	/// Returns 1 when the code is in the active list, whether newly granted or already used, and 0
	/// otherwise; each reward is read at the same index as its name.
	/// </summary>
	public int PublicCoupon(string _name){// 쿠폰 등록
		int _activeChk;
		_activeChk = 0;
		
		if(_GM._jpnChk){//일본 쿠폰
			for(int i = 0; i < jpnCouponList.Length; i++){
				if(_name == jpnCouponList[i]){
					// The key "Coupon_" plus the code persists across sessions, so entering a used
					// code shows the popup instead.
					if(PlayerPrefs.HasKey("Coupon_" + _name) == false){
						GameData.AddCash(jpnCouponRew[i]);
						PlayerPrefs.SetInt("Coupon_" + _name, 1);
						_GM._Item_notice.gameObject.SetActive(true);
						_GM._Item_notice.NoticeManage(0,0, jpnCouponRew[i],0,0,0,0,0);
					}
					else{
						PopUpScript.PopUpMessageCreat(_GM._LngScr.LocalTextDataList(33), _GM._LngScr.LocalTextDataList(34));
					}
					_activeChk = 1;
					break;
				}
			}
		}
		else{//국내 쿠폰
			for(int i = 0; i < publicCouponList.Length; i++){
				if(_name == publicCouponList[i]){
					if(PlayerPrefs.HasKey("Coupon_" + _name) == false){
						GameData.AddCash(publicCouponRew[i]);
						PlayerPrefs.SetInt("Coupon_" + _name, 1);
						_GM._Item_notice.gameObject.SetActive(true);
						_GM._Item_notice.NoticeManage(0,0,publicCouponRew[i],0,0,0,0,0);
					}
					else{
						PopUpScript.PopUpMessageCreat(_GM._LngScr.LocalTextDataList(33), _GM._LngScr.LocalTextDataList(34));
					}
					_activeChk = 1;
					break;
				}
			}
		}
		
		return _activeChk;
		
	}
	
}
