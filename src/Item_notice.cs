/*
 * Fills a reward popup. NoticeManage turns eight reward amounts into strings, hides every notice
 * slot, then shows one slot per non-zero amount, in order, with that reward's sprite and an "x"
 * count. Enabling the popup raises the GM popup flag, closes other UI windows and plays a sound,
 * and disabling it clears the flag.
 */
using UnityEngine;

public class Item_notice : MonoBehaviour {

    public GM _GM;
    public GameObject[] _noticeObj;
    public UISprite[] _noticeSpr;
    public UILabel[] _noticeTxt;
	public string[] _resName;
	public string[] _type;

	public UILabel _btnText;

	public void NoticeManage(int _goldKey, int _silverKey, int _cash, int _manaStone, int _goldBoost, int _autoAtk, int _mineBoost, BigNumber _gold)
	{
		//버튼 로컬라이즈
		_btnText.text = _GM._LngScr.LocalTextDataList(23);
		
		// Clearing first keeps any _type entries past index 7 at "0" so the display loop skips
		// them. _type needs at least eight entries.
		for(int i = 0; i < _type.Length; i++)
        {
            _type[i] = "0";
        }

        _type[0] = _goldKey.ToString();
        _type[1] = _silverKey.ToString();
        _type[2] = _cash.ToString();
        _type[3] = _manaStone.ToString();
        _type[4] = _goldBoost.ToString();
        _type[5] = _autoAtk.ToString();
        _type[6] = _mineBoost.ToString();
        _type[7] = _gold.ToString();

        int slot = 0;

		for(int k = 0; k < _noticeSpr.Length; k++)
        {
            if(_noticeObj[k].activeInHierarchy)
            {
                _noticeObj[k].SetActive(false);
            }
        }

		for(int j = 0; j < _type.Length; j++)
		{
			// The test compares text, so an amount whose string is "0" is skipped. With goldKey 0
			// and silverKey 3, slot 0 shows _resName[1] with "x3".
			if(_type[j] != "0")
			{
				// slot only grows for non-zero entries, so _noticeObj, _noticeSpr and _noticeTxt
				// need as many slots as there can be non-zero rewards.
				_noticeObj[slot].SetActive(true);

				_noticeSpr[slot].spriteName = _resName[j];

				_noticeTxt[slot].text = 'x'+_type[j];

				// Entries 4 to 6 (the two boosts and auto attack) get localized text 12 appended
				// after the count.
				if(j == 4 || j == 5 || j == 6)
					{
						_noticeTxt[slot].text = _noticeTxt[slot].text + _GM._LngScr.LocalTextDataList(12);
					}

	            slot = slot + 1;
			}
		}
	}

    public void DisableSelf()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        _GM.popActiveChk = true;

        _GM.CloseUIWindows();

        _GM.SfxManager.Stop();
        _GM.SfxPlay(9);
        
    }
    void OnDisable()
    {
        _GM.popActiveChk = false;
    }
}
