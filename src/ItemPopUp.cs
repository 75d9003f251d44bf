/*
 * Shows a popup for a newly obtained item. OnEnable closes other UI windows, sets GM.popActiveChk
 * and hides both buttons for two seconds. PopUpActive fills the item's sprite, name, tier colour
 * and level, then after half a second shows the shine and allows closing. PopTitle picks the
 * heading and flags titles 2 and 4 for an ad, which OnDisable shows after clearing the flags and
 * hiding the reget texts.
 */
using UnityEngine;
using System.Collections;

public class ItemPopUp : MonoBehaviour
{
	public GM _GM;
	public IM _IM;
	public UISprite _itemSprite;
	public UILabel _itemName;
	public UILabel _popTitle;
	public UILabel _levLable;
	public GameObject _fxShine;
	public GameObject _endLable;
	/// <summary>
	/// Set once the shine appears; DisableSelf ignores close requests until then.
	/// </summary>
	private bool _closeChk = false;
	
	public float _destroyTime = 4f;
	
	public UILabel _btnText01;
	public UILabel _btnText02;
	public GameObject _btn01;
	public GameObject _btn02;

	private bool _showAdChk;
	
	IEnumerator PopUpActive(int _itemID)
	{
		// Tier-0 items are named and given sprites by their ID, and the stat index is the ID minus
		// 400; ID 402 uses text 604 and pickAxStatList[2]. Other tiers use the resource name and
		// itemTypeLev indexed by TYPE minus one.
		if(_IM.Item_CraftList[_itemID].Tier ==0)
		{
			_itemSprite.spriteName = _itemID.ToString ();
			_itemName.text = _GM._LngScr.LocalTextDataList(202+_itemID);
			_itemName.color = _GM.TierColor(_IM.Item_CraftList[_itemID].Tier);
			_levLable.text=_GM.pickAxStatList[(_itemID-400)].ToString()+"/"+_GM._LngScr.LocalTextDataList(12);
		}
		else
		{
			_itemSprite.spriteName = _IM.Item_CraftList[_itemID].ResName;
			_itemName.text = _GM.TierName(_IM.Item_CraftList[_itemID].Tier)+_GM.ItemName(_IM.Item_CraftList[_itemID].Tier, _IM.Item_CraftList[_itemID].TYPE-1);
			_itemName.color = _GM.TierColor(_IM.Item_CraftList[_itemID].Tier);				
			_levLable.text="Lv. "+_GM.itemTypeLev[(_IM.Item_CraftList[_itemID].TYPE-1)].ToString("N0");
		}
		yield return new WaitForSeconds(0.5f);
		_fxShine.SetActive(true);
		_closeChk = true;
		yield return 0;
	}
	
	IEnumerator PopTitle(int _i)
	{
		_showAdChk = false;
		
		if (_i == 0) {
			_popTitle.text = _GM._LngScr.LocalTextDataList(1001);
		} else if (_i == 1) {			
			_popTitle.text = _GM._LngScr.LocalTextDataList(1002);
		} else if (_i == 2) {
			_popTitle.text = _GM._LngScr.LocalTextDataList(1003);
			_showAdChk = true;
		} else if (_i == 3) {
			_popTitle.text = _GM._LngScr.LocalTextDataList(1004);
		} else if (_i == 4) {
			_popTitle.text = _GM._LngScr.LocalTextDataList(1005);
			_showAdChk = true;
		}
		
		yield return 0;
	}
	
	public void ShareActive()
	{
		StartCoroutine(ScreenShare());
	}
	
	IEnumerator ScreenShare()
	{
		// Waiting for the end of the frame lets rendering finish before ReadPixels copies the
		// whole screen into an RGB24 texture, which is destroyed after sharing.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);

		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		tex.Apply ();

		UM_ShareUtility.ShareMedia(string.Empty, _GM._LngScr.LocalTextDataList(1007), tex);
		Destroy(tex);
	}
	
	IEnumerator BtnActive()
	{
		_btn01.SetActive(false);
		_btn02.SetActive(false);
		yield return new WaitForSeconds(2f);
		_btn01.SetActive(true);
		_btn02.SetActive(true);
		yield return 0;
	}
	
	IEnumerator AutoTimeDisable()
	{
		// Closes on its own. The shine appears after 0.5 seconds, and closing is allowed with
		// popActiveChk cleared after 1.5. The popup hides after 1.5 seconds plus _destroyTime,
		// which is 5.5 at the default of 4.
		yield return new WaitForSeconds(0.5f);
		_fxShine.SetActive(true);
		yield return new WaitForSeconds(1f);
		_closeChk = true;
		_GM.popActiveChk=false;
		yield return new WaitForSeconds(_destroyTime);
		gameObject.SetActive(false);
	}


	public void DisableSelf()
	{
		if(_closeChk)
			gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		_btnText01.text = _GM._LngScr.LocalTextDataList(1006);
		_btnText02.text = _GM._LngScr.LocalTextDataList(23);
		
		_GM.CloseUIWindows();
		StartCoroutine(BtnActive());
		
		_closeChk=false;
		_GM.popActiveChk=true;
	}

	void OnDisable()
	{
		_fxShine.SetActive(false);
		_closeChk=false;
		_GM.popActiveChk=false;
		_GM.compReGetTextObj.SetActive(false);
		_GM.reGetTextObj.SetActive(false);
		if (_showAdChk)
			_GM._AdmobManager.ShowAd03();
	}
}
