/*
 * Drives the soldier skill panel. InfoUpdate fills the title, skill names, bonus percentages,
 * icons and unlock colouring for one soldier, and stores its id for BuyByCash and RetireToggle.
 * BuyByCash spends cash to change that soldier's skills and redraws the panel. RetireToggle flips
 * the soldier's retire state, and the enable hooks restart the slide-in tween.
 */
using UnityEngine;

public class SSkillInfo : MonoBehaviour {

	public GM _GM;
	public Soldiers _Soldiers;
	public SoldierSkillData _SSData;
	public TweenPosition _tweenPos;
	public UILabel _titleText;
	public UILabel _btnText;
	public UIButtonExtended _btn;
	public int _needCash;
	private int _boardId;
	public UILabel _sChangeText;
	public UILabel _retireText;
	public UILabel _evolText;
	public UISprite[] _Icon = new UISprite[5];
	public UILabel[] _levText = new UILabel[5];
	public UILabel[] _contText = new UILabel[5];

	/// <summary>
	/// _id indexes GM's per-soldier lists, and the tier lists hold indexes into SoldierSkillList.
	/// </summary>
	public void InfoUpdate (int _id) {
		_boardId = _id;
		_btnText.text = _needCash.ToString();
		_sChangeText.text = _GM._LngScr.LocalTextDataList(355);
		_evolText.text = _GM._LngScr.LocalTextDataList(354) + "(LV.1000)";
		// The button reflects _tempCash, but BuyByCash checks GameData.cashCurrent.
		_btn.isEnabled = _GM._tempCash >= _needCash;

		_titleText.text = "LV." + _GM.soldierLevList[_id].ToString("N0") + " " + _GM._LngScr.LocalTextDataList(301 + _id);
		for(int i = 0; i < _GM.soldierSkillLev.Length; i++) {
			_levText[i].text = "LV." + _GM.soldierSkillLev[i].ToString("N0");
		}

		var _skills = _SSData.SoldierSkillList;
		// The tier value is shown as a percentage; for example, 0.25 becomes "+25%".
		_contText[0].text = _GM.SSkillName(_GM.sSkillTier01[_id]) + "\n+" + (_skills[_GM.sSkillTier01[_id]].tier1 * 100f).ToString("N0") + "%";
		_contText[1].text = _GM.SSkillName(_GM.sSkillTier02[_id]) + "\n+" + (_skills[_GM.sSkillTier02[_id]].tier2 * 100f).ToString("N0") + "%";
		_contText[2].text = _GM.SSkillName(_GM.sSkillTier03[_id]) + "\n+" + (_skills[_GM.sSkillTier03[_id]].tier3 * 100f).ToString("N0") + "%";
		_contText[3].text = _GM.SSkillName(_GM.sSkillTier04[_id]) + "\n+" + (_skills[_GM.sSkillTier04[_id]].tier4 * 100f).ToString("N0") + "%";
		_contText[4].text = _GM.SSkillName(_GM.sSkillTier05[_id]) + "\n+" + (_skills[_GM.sSkillTier05[_id]].tier5 * 100f).ToString("N0") + "%";

		int _cnt = _GM.sSkillCnt[_id];
		// The first _cnt slots are lit and the rest greyed, with a count of 5 lighting all slots.
		// Lit level labels get alpha 0, so only locked slots show their level in red. A count
		// outside 0 to 5 leaves the colours unchanged.
		if(_cnt >= 0 && _cnt <= 5) {
			for(int i = 0; i < _Icon.Length; i++) {
				if(_cnt == 5 || i < _cnt) {
					_Icon[i].color = new Color(1f, 1f, 1f, 1f);
					_contText[i].color = new Color(0.45490196f, 1f, 0f, 1f);
					_levText[i].color = new Color(0.45490196f, 1f, 0f, 0f);
				} else {
					_Icon[i].color = new Color(0.25f, 0.25f, 0.25f, 1f);
					_contText[i].color = new Color(0.6f, 0.6f, 0.6f, 1f);
					_levText[i].color = new Color(1f, 0f, 0f, 1f);
				}
			}
		}

		_Icon[0].spriteName = _skills[_GM.sSkillTier01[_id]].res;
		_Icon[1].spriteName = _skills[_GM.sSkillTier02[_id]].res;
		_Icon[2].spriteName = _skills[_GM.sSkillTier03[_id]].res;
		_Icon[3].spriteName = _skills[_GM.sSkillTier04[_id]].res;
		_Icon[4].spriteName = _skills[_GM.sSkillTier05[_id]].res;

		// Text 356 is shown for state 0 and text 357 for state 1; any other value keeps the old
		// text.
		if(_GM.soldierRetireList[_id] == 0) {
			_retireText.text = _GM._LngScr.LocalTextDataList(356);
		} else if(_GM.soldierRetireList[_id] == 1) {
			_retireText.text = _GM._LngScr.LocalTextDataList(357);
		}
	}

	public void BuyByCash () {
		_GM.BtnSound();
		if(GameData.cashCurrent >= _needCash) {
			GameData.AddCash(-_needCash);
			// The id is stored before the refresh and the skill change, then reused to redraw the
			// panel with the new skills.
			_GM.tempSoldierId = _boardId;
			_GM.UIRefresh();
			_GM.SoldierSkillChange(_boardId);
			_GM._WM3.Menu3Update();
			InfoUpdate(_GM.tempSoldierId);
		}
	}

	public void RetireToggle () {
		// Only soldiers with a level above zero can change retire state.
		if(_GM.soldierLevList[_boardId] > 0) {
			if(_GM.soldierRetireList[_boardId] == 0) {
				_GM.soldierRetireList[_boardId] = 1;
				_retireText.text = _GM._LngScr.LocalTextDataList(357);
			} else if(_GM.soldierRetireList[_boardId] == 1) {
				_GM.soldierRetireList[_boardId] = 0;
				// The spawner receives the 1-based soldier number, so it is _boardId + 1.
				_GM._SoldierSpawn.RetireSpawn(_boardId + 1);
				_retireText.text = _GM._LngScr.LocalTextDataList(356);
			}
		}
	}

	public void DisableSelf () {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Restarts the tween from its start each time the panel opens.
	/// </summary>
	void OnEnable () {
		_tweenPos.enabled = true;
		_tweenPos.ResetToBeginning();
	}

	void OnDisable () {
		_tweenPos.enabled = false;
		gameObject.SetActive(false);
	}
}
