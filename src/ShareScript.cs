/*
 * Limits sharing the store page to once a day: the button is enabled only while Google Play Games
 * is connected and no share is recorded for today, and a share stores that day on GM so the button
 * stays off until the next day.
 */
using UnityEngine;
using System;

public class ShareScript : MonoBehaviour {
	public GM _GM;
	public UIButtonExtended _btn;

	private double nowDay;

	private void OnEnable() {
		BtnManager();
	}

	void BtnManager(){
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
			// Today as an eight-digit year-month-day number, so any later day compares greater
			// than the stored one.
			nowDay = Convert.ToDouble (DateTime.Now.ToString ("yyyyMMdd"));

			if(_GM.lastDayShare == 0){
				_btn.isEnabled = true;
			}else if(nowDay > _GM.lastDayShare){
				_btn.isEnabled = true;
			}else{
				_btn.isEnabled = false;
			}
		}else{
			_btn.isEnabled = false;
		}
	}

	public void ShareActive(){
		if(_GM._freeChk){
			AndroidSocialGate.StartShareIntent("세살버릇 용사까지 던져라 던전",
				"https://play.google.com/store/apps/details?id=com.example.ThrowingHeroFree",
				"");	
		}else{
			AndroidSocialGate.StartShareIntent("세살버릇 용사까지 던져라 던전",
				"https://play.google.com/store/apps/details?id=com.example.ThrowingHero",
				"");	
		}
		// Stores the date BtnManager took when the share window opened.
		_GM.lastDayShare = nowDay;
	}
}
