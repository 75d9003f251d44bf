using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System.Globalization;
using PlayFab;
using PlayFab.ClientModels;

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

	// The progress GameData and GM keep in the prefs: encrypted ints, floats and strings, then plain ints.
	static readonly string[][] _cloudKeys = {
		new[] { "floorNum_data", "totalFloor_data", "bestFloor_data", "bossBuffLv_data", "manaStone_data", "randomCompKey_data", "randomRecipeKey_data",
			"trueBossKillCnt_data", "removeAdChk", "pickAxEquipNum_data", "pickAxCnt_data", "getRcpCostX_data" },
		new[] { "cash_data", "goldBoostLeftTime_data", "autoAtkLeftTime_data", "redMinerLeftTime_data" },
		new[] { "gold_data", "_enemyGold_data", "_enemyHp_data", "lastDay_data", "lastDayShare_data", "menuLevList_data", "userMineral_data",
			"soldierLevList_data", "sEvolutionList_data", "soldierRetireList_data", "sSkillTier01_data", "sSkillTier02_data", "sSkillTier03_data",
			"sSkillTier04_data", "sSkillTier05_data", "itemTypeID_data", "itemTypeTier_data", "itemTypeLev_data", "recipeTypeID_data",
			"recipeTypeTier_data", "userPickAx_data", "sCraftLev_data", "mStoneChk_data", "chest01Chk_data", "chest02Chk_data", "archiveData_data",
			"adCoolLeftTime_data", "leftCoolTime_data", "questID_data", "questPrs_data", "compChk_data" },
		new[] { "tutoSort_data", "questCompChk1", "questCompChk2", "questCompChk3", "questCompChk4", "questCompChk5", "questCompChk6", "questCompChk7",
			"questCompChk8", "questCompChk9", "questCompChk10", "questCompChk11", "questCompChk12", "questCompChk13", "questCompChk14", "questCompChk15", "questCompChk16" } };

	/// <summary>
	/// Saves first, then stores every progress value on the login server, one user-data entry a key.
	/// </summary>
	public void CloudSaveAct(){
		_GM.SaveData();
		_GM.SaveQuest();
		Dictionary<string, string> _data = new Dictionary<string, string>();
		foreach (string _key in _cloudKeys[0]) _data[_key] = EncryptedPlayerPrefs.GetInt(_key, 0).ToString(CultureInfo.InvariantCulture);
		foreach (string _key in _cloudKeys[1]) _data[_key] = EncryptedPlayerPrefs.GetFloat(_key, 0f).ToString("R", CultureInfo.InvariantCulture);
		foreach (string _key in _cloudKeys[2]) _data[_key] = EncryptedPlayerPrefs.GetString(_key, string.Empty);
		foreach (string _key in _cloudKeys[3]) _data[_key] = PlayerPrefs.GetInt(_key).ToString(CultureInfo.InvariantCulture);
		PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = _data },
			result => PopUpScript.PopUpMessageCreat("CloudSave", "complete"),
			error => PopUpScript.PopUpMessageCreat("CloudSave", error.ErrorMessage));
	}

	/// <summary>
	/// Writes the stored values back into the prefs and reloads the game scene, which loads them.
	/// </summary>
	public void CloudLoadAct(){
		PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result => {
			if (result.Data.Count == 0) { PopUpScript.PopUpMessageCreat("CloudLoad", "no save"); return; }
			foreach (string _key in _cloudKeys[0]) if (result.Data.ContainsKey(_key)) EncryptedPlayerPrefs.SetInt(_key, int.Parse(result.Data[_key].Value, CultureInfo.InvariantCulture));
			foreach (string _key in _cloudKeys[1]) if (result.Data.ContainsKey(_key)) EncryptedPlayerPrefs.SetFloat(_key, float.Parse(result.Data[_key].Value, CultureInfo.InvariantCulture));
			foreach (string _key in _cloudKeys[2]) if (result.Data.ContainsKey(_key)) EncryptedPlayerPrefs.SetString(_key, result.Data[_key].Value);
			foreach (string _key in _cloudKeys[3]) if (result.Data.ContainsKey(_key)) PlayerPrefs.SetInt(_key, int.Parse(result.Data[_key].Value, CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
			Application.LoadLevel(2);
		}, error => PopUpScript.PopUpMessageCreat("CloudLoad", error.ErrorMessage));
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
