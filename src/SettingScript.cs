using UnityEngine;
using MiniJSON;

#if UNITY_ANDROID
using SA.Android.App;
#endif

#if UNITY_IOS
using SA.IOSNative.StoreKit;
using SA.IOSNative.Social;
#endif

using SA.Common.Pattern;

public class SettingScript : MonoBehaviour {
	public GM _GM;
	public GameObject _credit;
	public UIButtonExtended _bgmBtn, _sfxBtn;
	public PlayFabManager _PlayFabManager;
	public CouponScript _CouponScript;
	public UISprite _leaderboardIcon, _achievementsIcon;

	public GameObject _couponBtnObj, _cafeBtnObj, _creditBtnObj, _lngBtnObj;
	public GameObject _facebookBtn, _facebookBanner;
	public UILabel _faceText;
	public GameObject _faceBefore, _faceAfter;
	
	public GameObject _bgmXObj, _sfxXObj, _dripXObj;

	private void Start(){
		if(Application.platform == RuntimePlatform.Android){
			_leaderboardIcon.spriteName = "games_leaderboards_white_80a";
			_achievementsIcon.spriteName = "games_achievements_white_80a";
		}else{
			_leaderboardIcon.spriteName = "leaderboard_ios";
			_achievementsIcon.spriteName = "achievement_ios";
			_couponBtnObj.SetActive(false);		
		}
		JPNSetting();
		FaceRewChk(false);
	}

	void JPNSetting(){
		if(_GM._jpnChk){
			_cafeBtnObj.SetActive(false);
			_creditBtnObj.SetActive(false);
			_lngBtnObj.SetActive(false);
			_couponBtnObj.SetActive(false);
			_facebookBtn.SetActive(true);
			_facebookBanner.SetActive(false);
		}
	}

	public void SettingRefresh(){
		FaceRewChk(false);

		Debug.Log("show complete timing");
	}

	private void OnEnable() {
		if (PlayerPrefs.HasKey("BgmOnOff_data")){
			int _bgmChk = PlayerPrefs.GetInt ("BgmOnOff_data");
			BgmControl (_bgmChk);
		}else{
			BgmControl (1);
		}
		if (PlayerPrefs.HasKey("SfxOnOff_data")){
			int _sfxChk = PlayerPrefs.GetInt ("SfxOnOff_data");
			SfxControl (_sfxChk);
		}else{
			SfxControl (1);
		}
		if (PlayerPrefs.HasKey("DripOnOff_data")){
			int _dripChk = PlayerPrefs.GetInt ("DripOnOff_data");
			DripControl (_dripChk);
		}else{
			DripControl (1);
		}
	}

	public void CloudSaveAct(){
	}

	public void CloudLoadAct(){
	}

	/// <summary>
	/// Bgm play button activation
	/// </summary>
	public void BGMToggle(){
		if(_GM.BgmManager.mute){
			BgmControl (1);		
		}else{
			BgmControl (0);		
		}
	}
	public void BgmControl(int _chk){
		if(_chk == 1){
			_GM.BgmManager.mute = false;
			_bgmXObj.SetActive(false);
		}else{
			_GM.BgmManager.mute = true;
			_bgmXObj.SetActive(true);
		}
		PlayerPrefs.SetInt ("BgmOnOff_data", _chk);
	}
	public void FaceBookOpen(){
		if(_GM._jpnChk){
			Application.OpenURL ("https://publisher.example/");
		}else{
			Application.OpenURL ("https://studio.example/");
			FaceRewChk(true);
		}
	}
	void FaceRewChk(bool _rew){
        if (GameData.faceLikeChk)
        {
            _faceAfter.SetActive(true);
            _faceBefore.SetActive(false);
            _faceText.text = _GM._LngScr.LocalTextDataList(831);
        }else{
            if (_rew)
            {
                PlayerPrefs.SetInt("faceLikeChk_data", 1);
                GameData.AddCash(5);
				_GM._Item_notice.gameObject.SetActive(true);
				_GM._Item_notice.NoticeManage(0, 0, 5, 0, 0, 0, 0, 0);
            }
            _faceBefore.SetActive(true);
            _faceAfter.SetActive(false);
            _faceText.text = _GM._LngScr.LocalTextDataList(830);
        }
	}
	public void CafeOpen(){
		Application.OpenURL ("https://community.example/throwinghero");
	}

	public void ReviewOpen(){
		if(Application.platform == RuntimePlatform.Android){
			if(_GM._jpnChk){
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.nagero");
			}else	if(_GM._freeChk){
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.ThrowingHeroFree");
			}else{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.ThrowingHero");
			}
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer){
            MNIOSNative.RedirectToAppStoreRatingPage(IOSNativeSettings.Instance.AppleId);
		}
	}

	/// <summary>
	/// Sfx play button activation
	/// </summary>
	public void SoundToggle(){
		if(_GM.SfxManager.mute){
			SfxControl (1);
		}else{
			SfxControl (0);
		}
	}
	public void SfxControl(int _chk){
		if(_chk == 1){
			_GM.SfxManager.mute = false;
			_sfxXObj.SetActive(false);
		}else{
			_GM.SfxManager.mute = true;
			_sfxXObj.SetActive(true);
		}
		PlayerPrefs.SetInt ("SfxOnOff_data", _chk);
	}

	/// <summary>
	/// Rank view
	/// </summary>
	public void RankingView(){
		if(UM_GameServiceManager.Instance.IsConnected){
			_GM.SendMessage("WeaponRankUpdate");
			UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
		}else{
			UM_GameServiceManager.Instance.Connect();
		}
	}
	public void AchievementsView(){
		if(UM_GameServiceManager.Instance.IsConnected){
			UM_GameServiceManager.Instance.ShowAchievementsUI();
		}else{
			UM_GameServiceManager.Instance.Connect();
		}
	}
	public void IntroView(){
		_GM.introObj.SetActive (true);
		UIWindow.GetWindow (UIWindow.WindowID.Menu).HideAlternative ();
	}
	public void CreditView(){
		_credit.SetActive (true);
		UIWindow.GetWindow (UIWindow.WindowID.Menu).HideAlternative ();
	}

	public void DripToggle(){
		int _dripChk = PlayerPrefs.GetInt ("DripOnOff_data");
		if(_dripChk == 1){
			DripControl (0);
		}else{
			DripControl (1);
		}
	}
	public void DripControl(int _chk){
		if(_chk == 1){
			_dripXObj.SetActive(false);
		}else{
			_dripXObj.SetActive(true);
		}
		_GM._WalpredoScr.DripToggle(_chk);
		PlayerPrefs.SetInt ("DripOnOff_data", _chk);
	}

	/// <summary>
	/// Language button
	/// </summary>
	public void LngControl(){
		_GM._LngScr.LocalChange();
	}

	/// <summary>
	/// Use coupon
	/// </summary>
	public void CouponSend(){
		string _couponString = string.Empty;

		if (PlayerPrefs.HasKey("CouponCode")){
			_couponString = PlayerPrefs.GetString ("CouponCode");
			PlayerPrefs.DeleteKey("CouponCode");
		}
		if(_CouponScript.PublicCoupon(_couponString) == 0 && !_GM._jpnChk){
            _PlayFabManager.ClientRedeemCoupon(_couponString);
		}
	}

	public void CounponBtnActive(){
		if(!_couponBtnObj.activeInHierarchy){
			_couponBtnObj.SetActive(true);
		}
	}

	public void PrivateInfo(){
		if(_GM._jpnChk){
			Application.OpenURL ("https://publisher.example/privacy");
		}else{
			Application.OpenURL ("https://help.example/privacy");
		}
	}
} 
