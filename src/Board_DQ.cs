/*
 * Fills one daily quest slot. BoardUpdate maps the slot to a quest ID through GM.questID and sets
 * the text, icon and reward, Update shows progress each frame, and BuyActive claims the cash
 * reward.
 */
using UnityEngine;

public class Board_DQ : MonoBehaviour
{
	public GM _GM;

	public DailyQuests _DailyQuests;

	public int _boardNum;

	public int _id;

	public UILabel _cont;

	public UILabel _questX;

	public UILabel _rew;

	public UILabel _used;

	public GameObject _btnObj;

	public UIButtonExtended _btn;

	public UILabel _btnText;

	public UISprite _icon;

	private string _iconName;

	private void Update()
	{
		_questX.text = _GM.questPrs[_id].ToString("N0") + "/" + _DailyQuests.DailyQuestList[_id].questX.ToString("N0");

		// Button Update
		if (_GM.questPrs[_id] >= _DailyQuests.DailyQuestList[_id].questX)
		{
			// Progress is clamped to the target, so the label stops at a value like 5/5.
			_GM.questPrs[_id] = _DailyQuests.DailyQuestList[_id].questX;
			_btn.isEnabled = true;
		}
		else
		{
			_btn.isEnabled = false;
		}
	}

	private void OnEnable()
	{
		BoardUpdate();
	}

	public void BoardUpdate()
	{
		_id = _GM.questID[_boardNum];

		_cont.text = _GM._LngScr.LocalTextDataList(_DailyQuests.DailyQuestList[_id].textId);
		_btnText.text = _GM._LngScr.LocalTextDataList(21);
		_used.text = _GM._LngScr.LocalTextDataList(40);

		// IDs 0 to 8 each have their own icon, and any other ID uses the shared one.
		switch (_id)
		{
			case 0:
				_iconName = "dq_00";
				break;
			case 1:
				_iconName = "dq_01";
				break;
			case 2:
				_iconName = "dq_02";
				break;
			case 3:
				_iconName = "dq_03";
				break;
			case 4:
				_iconName = "dq_04";
				break;
			case 5:
				_iconName = "dq_05";
				break;
            case 6:
                _iconName = "dq_06";
                break;
            case 7:
                _iconName = "dq_07";
                break;
            case 8:
                _iconName = "dq_08";
                break;
			default:
				_iconName = "Daily01";
				break;
		}
		_icon.spriteName = _iconName;

		// compChk 0 means unclaimed, so the reward is shown; 1 means claimed, so the button is
		// replaced by the "used" label.
		if (_GM.compChk[_id] == 0)
		{
			_rew.text = _DailyQuests.DailyQuestList[_id].reward.ToString("N0");
		}
		else if (_GM.compChk[_id] == 1)
		{
			_btnObj.SetActive(false);
			_used.gameObject.SetActive(true);
		}

	}

	public void BuyActive()
	{
		_GM.BtnSound();
		// The quest is marked claimed before SaveQuest so that the saved state includes the claim.
		_GM.compChk[_id] = 1;
		GameData.AddCash(_DailyQuests.DailyQuestList[_id].reward);
		_GM.SaveQuest();
		_GM.UIRefresh();
		BoardUpdate();

		_GM.archiveData[14]++;
	}
}
