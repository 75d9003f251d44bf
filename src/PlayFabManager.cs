/*
 * Connects the game to PlayFab and redeems coupons. Awake picks one of two title ids and logs in
 * with the device id on Android or iOS, unless _jpnChk is set. Login success requests title data,
 * and a "ver" value that differs from _versionCode stops play through VersionQuit. Coupon
 * redemption turns the first granted item into cash or a package, with a one-time guard in
 * PlayerPrefs for promo items.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.GroupsModels;

public class PlayFabManager : MonoBehaviour {
	/// <summary>
	/// Title id used when _GM._freeChk is false; TitleId_02 is used when it is true.
	/// </summary>
	public string TitleId;
	public string TitleId_02;
	/// <summary>
	/// Compared with the server's "ver" title data entry; any difference blocks play.
	/// </summary>
	public string _versionCode;
	public GM _GM;
	
	void Awake () {
		if(!_GM._jpnChk)
		{
			// The title id must be set before a login call, since the login requests go to that
			// title.
			if(_GM._freeChk)
			{
				PlayFabSettings.TitleId = TitleId_02;
			}
			else
			{
				PlayFabSettings.TitleId = TitleId;
			}
			if(UnityEngine.Application.platform == RuntimePlatform.Android) 
			{
				ClientLoginWithAndroidDeviceID();
			}
			else if(UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) 
			{
				ClientLoginWithIOSDeviceID();
			}
		}
		// Billing is started on every path, even when the PlayFab login is skipped.
		UM_BillingManager.Init();
	}

	//================== PlayFabClientAPI ===================
	public void ClientLoginWithAndroidDeviceID(){
		// CreateAccount makes the first login from a device register a new account, so later
		// logins reach the same one.
		LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest { 
			AndroidDeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier,
			CreateAccount = true
		};		
		PlayFabClientAPI.LoginWithAndroidDeviceID(request, (LoginResult result) => {
			ClientGetTitleData();
			// The auto-reward object is shown only after a login succeeds.
			_GM._autoRewObj.SetActive(true);
		}, (PlayFabError error) => {
			PopUpScript.PopUpMessageCreat("ClientLogin", "network error");
			Debug.Log(error.ErrorMessage); 
		});
	}

	public void ClientLoginWithIOSDeviceID(){
		LoginWithIOSDeviceIDRequest request = new LoginWithIOSDeviceIDRequest { 
			DeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier,
			CreateAccount = true
		};		
		PlayFabClientAPI.LoginWithIOSDeviceID(request, (LoginResult result) => {
			ClientGetTitleData();
			_GM._autoRewObj.SetActive(true);
		}, (PlayFabError error) => {
			PopUpScript.PopUpMessageCreat("ClientLogin", "network error");
			Debug.Log(error.ErrorMessage); 
		});
	}

	public void ClientGetTitleData(){
		GetTitleDataRequest request = new GetTitleDataRequest();
		PlayFabClientAPI.GetTitleData(request, (GetTitleDataResult result) => {
			// The comparison is by string value, so "1.0" and "1.00" count as different versions.
			if(_versionCode != result.Data["ver"]) {
				VersionQuit();
			}
		}, (PlayFabError error) => {
			PopUpScript.PopUpMessageCreat("ClientGetTitleData", error.ErrorMessage);
			Debug.Log(error.ErrorMessage); 
		});
	}

	/// <summary>
	/// Sets the update-quit flag, turns the soldiers off and shows window 14 in its alternative
	/// form, so play cannot continue.
	/// </summary>
	private void VersionQuit () {
		_GM.updateQuitChk = true;
		_GM._SoldierSpawn.SoldiersOff();
		UIWindow.GetWindow(14).ShowAlternative();
	}
	//================== PlayFabClientAPI ===================

	//Client Coupon
	public void ClientRedeemCoupon(string _code)
	{
		var request = new RedeemCouponRequest();
		request.CouponCode = _code;
		PlayFabClientAPI.RedeemCoupon(request, result => { 
			// Only the first granted item decides the reward; any further items in the result are
			// not examined here.
			switch (result.GrantedItems[0].ItemId)
			{
			   case "Coupon_Promo01":
				// Promo coupons pay once per device. A missing key or a stored 0 grants the reward
				// and stores 1, a stored 1 shows the already-used message (texts 33 and 34), and
				// any other stored value does nothing.
				if(PlayerPrefs.HasKey("Coupon_Promo01_data"))
				{
					if(PlayerPrefs.GetInt("Coupon_Promo01_data") == 1) {
						PopUpScript.PopUpMessageCreat(_GM._LngScr.LocalTextDataList(33),_GM._LngScr.LocalTextDataList(34));
					} else if (PlayerPrefs.GetInt("Coupon_Promo01_data") == 0) {
						GameData.AddCash(100);
						CouponPopUp(100);
						PlayerPrefs.SetInt("Coupon_Promo01_data", 1);
					}
				} else {
					GameData.AddCash(100);
					CouponPopUp(100);
					PlayerPrefs.SetInt("Coupon_Promo01_data", 1);
				}
			    break;
			   case "Coupon_Promo02":
				if(PlayerPrefs.HasKey("Coupon_Promo02_data"))
				{
					if(PlayerPrefs.GetInt("Coupon_Promo02_data") == 1) {
						PopUpScript.PopUpMessageCreat(_GM._LngScr.LocalTextDataList(33),_GM._LngScr.LocalTextDataList(34));
					} else if (PlayerPrefs.GetInt("Coupon_Promo02_data") == 0) {
						GameData.AddCash(200);
						CouponPopUp(200);
						PlayerPrefs.SetInt("Coupon_Promo02_data", 1);
					}
				} else {
					GameData.AddCash(200);
					CouponPopUp(200);
					PlayerPrefs.SetInt("Coupon_Promo02_data", 1);
				}
			    break;
			   case "Coupon_Promo03":
				if(PlayerPrefs.HasKey("Coupon_Promo03_data"))
				{
					if(PlayerPrefs.GetInt("Coupon_Promo03_data") == 1) {
						PopUpScript.PopUpMessageCreat(_GM._LngScr.LocalTextDataList(33),_GM._LngScr.LocalTextDataList(34));
					} else if (PlayerPrefs.GetInt("Coupon_Promo03_data") == 0) {
						GameData.AddCash(300);
						CouponPopUp(300);
						PlayerPrefs.SetInt("Coupon_Promo03_data", 1);
					}
				} else {
					GameData.AddCash(300);
					CouponPopUp(300);
					PlayerPrefs.SetInt("Coupon_Promo03_data", 1);
				}
			    break;
			   // Cash coupons have no local guard and add their amount on every successful
			   // redemption.
			   case "cash_100":
			    GameData.AddCash(100);
				CouponPopUp(100);
			    break;
			   case "cash_600":
			    GameData.AddCash(600);
				CouponPopUp(600);
			    break;
			   case "cash_1300":
			    GameData.AddCash(1300);
				CouponPopUp(1300);
			    break;
			   case "cash_4200":
			    GameData.AddCash(4200);
				CouponPopUp(4200);
			    break;
			   case "cash_19980":
			    GameData.AddCash(19980);
				CouponPopUp(19980);
			    break;
				// Item ids are lowercase here but are passed on capitalized, as "Package_00" and
				// "Package_01".
				case "package_00":
				GameData.PackageConsume("Package_00");
				break;
				case "package_01":
				GameData.PackageConsume("Package_01");
				break;
				  
			   default:
				break;
			}
			
			// Runs for every redeemed item, including unknown ids, so the UI always reflects the
			// current cash.
			_GM.UIRefresh();
		},error => {
			PopUpScript.PopUpMessageCreat("Coupon Failed", error.ErrorMessage);
		});
	}

	/// <summary>
	/// Shows the item notice with the amount in the third argument slot and zeros in every other
	/// slot.
	/// </summary>
	private void CouponPopUp (int _num)
	{
		_GM._Item_notice.gameObject.SetActive(true);
		_GM._Item_notice.NoticeManage(
			0, 0, _num, 0, 0, 
			0, 0, 0
		);
	}

}
