/*
 * Shows one quest row and pays its reward once the tracked stat reaches a target that grows with
 * each claim. OnEnable first runs BoardController, which computes the target from the quest's
 * unit, base value and completion count, writes the progress label and sets the claim button. It
 * then runs BoardUpdate, which fills the text, icon and reward labels. BuyActive increments the
 * completion count in GM.questCompChk, pays mana stone or cash, saves the count to PlayerPrefs and
 * reruns both methods so the next, higher target is shown.
 */
using UnityEngine;

public class Board_Quest : MonoBehaviour {
    public string[] _iconName = new string[2];
    public GM _GM;
    public Quests _Quests;
    public int _id;
    public UILabel _cont;
    public UILabel _questX;
    public UILabel _rew;
    public UILabel _used;
    public UISprite _rewIcon;
    public GameObject _btnObj;
    public UILabel _btnText;
    public UISprite _icon;
    public UIButtonExtended _btn;

    private int _value;

    private void OnEnable() {
        BoardController();

        BoardUpdate();
    }

    private void BoardController() {
        // The target grows quadratically with n, the number of completions: unit*n*(n+1)+value.
        // With unit 5 and value 10, the targets are 10 at n=0, 20 at n=1 and 40 at n=2.
        _value = _Quests.QuestHouseList[_id].unit * _GM.questCompChk[_id] * (_GM.questCompChk[_id] + 1) + _Quests.QuestHouseList[_id].value;

        // The label reads current/target, with thousands separators from the N0 format.
        _questX.text = _GM.archiveData[_Quests.QuestHouseList[_id].type].ToString("N0") + "/" + _value.ToString("N0");

        // The button and the progress label both read archiveData at the quest's type.
        if (_GM.archiveData[_Quests.QuestHouseList[_id].type] >= _value) {
            _btn.isEnabled = true;
        } else {
            _btn.isEnabled = false;
        }
    }

    public void BoardUpdate() {
        _cont.text = _GM.archiveName[_id];
        _btnText.text = _GM._LngScr.LocalTextDataList(21);
        _used.text = _GM._LngScr.LocalTextDataList(40);

        // Ids without a case keep whatever sprite _icon already had, for example 0, 8 and 11.
        switch (_id) {
            case 1:
                _icon.spriteName = "q_01";
                break;
            case 2:
                _icon.spriteName = "q_02";
                break;
            case 3:
                _icon.spriteName = "dq_00";
                break;
            case 4:
                _icon.spriteName = "dq_08";
                break;
            case 5:
                _icon.spriteName = "q_05";
                break;
            case 6:
                _icon.spriteName = "dq_05";
                break;
            case 7:
                _icon.spriteName = "q_07";
                break;
            case 9:
                _icon.spriteName = "q_09";
                break;
            case 10:
                _icon.spriteName = "dq_01";
                break;
            case 12:
                _icon.spriteName = "dq_07";
                break;
            case 13:
                _icon.spriteName = "dq_04";
                break;
            case 14:
                _icon.spriteName = "q_14";
                break;
            case 15:
                _icon.spriteName = "q_15";
                break;
            case 16:
                _icon.spriteName = "q_16";
                break;
        }

        _rew.text = _Quests.QuestHouseList[_id].reward.ToString("N0");
        // _iconName holds two entries, so rewardType must be 0 or 1 here.
        _rewIcon.spriteName = _iconName[_Quests.QuestHouseList[_id].rewardType];
    }

    public void BuyActive() {
        _GM.BtnSound();

        // The count is raised before payment and saving, so the value saved below is the new one.
        _GM.questCompChk[_id]++;

        // rewardType 0 pays mana stones and shows RewText kind 2. Any other value pays cash and
        // shows kind 0.
        if (_Quests.QuestHouseList[_id].rewardType == 0) {
            GameData.AddManaStone(_Quests.QuestHouseList[_id].reward);

            _GM.RewText(2, _Quests.QuestHouseList[_id].reward);
        } else {
            GameData.AddCash(_Quests.QuestHouseList[_id].reward);

            _GM.RewText(0, _Quests.QuestHouseList[_id].reward);
        }

        // The key is built with N0, so id 12 gives questCompChk12. Any code that reads this count
        // must build the key the same way.
        PlayerPrefs.SetInt("questCompChk"+ _id.ToString("N0"), _GM.questCompChk[_id]);

        _GM.UIRefresh();
        // Rerunning with the raised count moves the target up, which usually disables the button
        // again.
        BoardController();
        BoardUpdate();
    }
}
