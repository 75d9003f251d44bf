/*
 * Drives one soldier's upgrade board, picked by the 1-based _sID, which indexes every GM
 * per-soldier array at _sID-1. BoardUpdate draws the name, level, cost, stats and five skill
 * icons. BuyActive buys a single level with gold and evolves the soldier instead at each positive
 * multiple of 1000. Buy10 and Buy100 buy runs of levels and charge one summed amount. Each frame,
 * Update enables the buy buttons by affordability and reveals the 10x and 100x buttons after rapid
 * repeated presses, which Btn10100Chk and the btnConsChk coroutine count. After any purchase the
 * code calls GM.UIRefresh and SoldierStat, redraws the board and refreshes the SSkillInfo panel.
 */
using System.Collections;

using UnityEngine;

public class Board_S : MonoBehaviour {
    public UISprite[] _Icon = new UISprite[5];
    public GM _GM;
    public Soldiers _Soldiers;
    public SoldierSkillData _SSData;
    public UILabel _name;
    public UILabel _worth;
    public UILabel _conText;
    public UILabel _levText;
    public UIButtonExtended _Btn;
    public GameObject _Btn10;
    public GameObject _Btn100;
    public UILabel _btnText;
    public SoldierSpawn _SoldierSpawn;
    public UISprite _btnForeground;
    public int _sID;
    public GameObject _boardObj;
    public SSkillInfo _SSInfo;
    public WM _WM3;

    private UIButtonExtended _btn10Ex;
    private UIButtonExtended _btn100Ex;
    /// <summary>
    /// _btnChk counts presses inside the current two-second window, and _consChk is true while that
    /// window is open. _btnTime counts down until the 10x and 100x buttons hide.
    /// </summary>
    public int _btnChk;//연속 체크    
    public bool _consChk;
    private float _btnTime;

    private void Start() {
        // Update reads these cached buttons, so this lookup must come before the first frame.
        // Start provides that ordering.
        _btn10Ex = _Btn10.GetComponent<UIButtonExtended>();
        _btn100Ex = _Btn100.GetComponent<UIButtonExtended>();
    }

    private void OnEnable() {
        BoardUpdate();
    }

    private void Update() {
        // Affordability here is judged against _GM._tempGold, while BuyActive checks
        // GameData.goldCurrent.
        if (_GM._tempGold >= _GM.sCOST[_sID - 1]) {
            _Btn.isEnabled = true;
            _btn10Ex.isEnabled = true;
            _btn100Ex.isEnabled = true;
        } else if (_GM._tempGold < _GM.sCOST[_sID - 1]) {
            _Btn.isEnabled = false;
            _btn10Ex.isEnabled = false;
            _btn100Ex.isEnabled = false;
        }

        // Above level 4 the 10x button appears once more than two extra presses land in the
        // window. The first press opens the window with a count of 0, and three more presses raise
        // it to 3.
        if (_GM.soldierLevList[_sID - 1] > 4) {
            if (_btnChk > 2 && _consChk) {
                _Btn10.SetActive(true);
            }

            if (_Btn10.activeSelf) {
                _btnTime -= RealTime.deltaTime;
                // Every press resets _btnTime to 2, so both buttons hide two seconds after the
                // last press.
                if (_btnTime < 0) {
                    _Btn10.SetActive(false);
                    _Btn100.SetActive(false);
                }
            }
        }

        // Above level 10 the 100x button also appears. It is hidden whenever the 10x button is, so
        // the two vanish together.
        if (_GM.soldierLevList[_sID - 1] > 10) {
            if (_btnChk > 2 && _consChk) {
                _Btn100.SetActive(true);
            }

            if (!_Btn10.activeSelf) {
                _Btn100.SetActive(false);
            }
        }
    }

    public void BoardUpdate() {
        int _idx = _sID - 1;

        _name.text = _GM._LngScr.LocalTextDataList(300 + _sID);
        _levText.text = "Lv. " + _GM.soldierLevList[_idx].ToString();
        _worth.text = _GM.sCOST[_idx].ToString();

        // Attack and max HP print as they are. Move and rate print to one decimal place.
        _conText.text = _GM._LngScr.LocalTextDataList(8) + " : " + _GM.sATK[_idx].ToString() +
            "\n" + _GM._LngScr.LocalTextDataList(9) + " : " + _GM.sHPMax[_idx].ToString() +
            "\n" + _GM._LngScr.LocalTextDataList(10) + " : " + _GM.sMOV[_idx].ToString("0.0") +
            "\n" + _GM._LngScr.LocalTextDataList(11) + " : " + _GM.sRT[_idx].ToString("0.0") + _GM._LngScr.LocalTextDataList(12);


        // There are three button looks. Level 0 shows text 16 in yellow for the first purchase. A
        // multiple of 1000 shows text 354 in yellow for the evolve step. Any other level shows
        // text 3 in green.
        if (_GM.soldierLevList[_idx] == 0) {
            _btnText.text = _GM._LngScr.LocalTextDataList(16);
            _Btn.defaultColor = new Color(1f, 0.8039216f, 0f, 1f);
            _Btn.disabledColor = new Color(0.7f, 0.8039216f, 0f, 1f);
            _Btn.pressed = new Color(0.85f, 0.8039216f, 0f, 1f);
        } else if (_GM.soldierLevList[_idx] % 1000 == 0) {
            _btnText.text = _GM._LngScr.LocalTextDataList(354);
            _Btn.defaultColor = new Color(1f, 0.8039216f, 0f, 1f);
            _Btn.disabledColor = new Color(0.7f, 0.8039216f, 0f, 1f);
            _Btn.pressed = new Color(0.85f, 0.8039216f, 0f, 1f);
        } else {
            _btnText.text = _GM._LngScr.LocalTextDataList(3);
            _Btn.defaultColor = new Color(0f, 1f, 0f, 1f);
            _Btn.disabledColor = new Color(0f, 0.7f, 0f, 1f);
            _Btn.pressed = new Color(0f, 0.85f, 0f, 1f);
        }

        if (_GM.sEvolutionList[_idx] == 1) {
            // The displayed level drops 1000 per evolution, so level 1501 with evolution 1 shows
            // Lv. 501. The text is yellow for the first evolution and red after that.
            _levText.text = "Lv. " + (_GM.soldierLevList[_idx] - _GM.sEvolutionList[_idx] * 1000).ToString();
            _levText.color = new Color(1f, 0.9294118f, 0f, 1f);
        } else if (_GM.sEvolutionList[_idx] > 1) {
            _levText.text = "Lv. " + (_GM.soldierLevList[_idx] - _GM.sEvolutionList[_idx] * 1000).ToString();
            _levText.color = new Color(1f, 0f, 0f, 1f);
        }

        SSkillIcon(_idx);
    }

    /// <summary>
    /// Lights the first sSkillCnt icons white and dims the rest to dark grey. With a count of 2,
    /// icons 4, 3 and 2 are dimmed and icons 0 and 1 are lit. A count outside 0–5 leaves the
    /// colours as they were.
    /// </summary>
    private void SSkillIcon(int _id) {
        if (_GM.sSkillCnt[_id] == 0) {
            for (int a = 0; a < _Icon.Length; a++) {
                _Icon[a].color = new Color(0.25f, 0.25f, 0.25f, 1f);
            }
        } else if (_GM.sSkillCnt[_id] == 1) {
            for (int a = _Icon.Length - 1; a > _GM.sSkillCnt[_id] - 1; a--) {
                _Icon[a].color = new Color(0.25f, 0.25f, 0.25f, 1f);
            }

            for (int b = 0; b < _GM.sSkillCnt[_id]; b++) {
                _Icon[b].color = new Color(1f, 1f, 1f, 1f);
            }
        } else if (_GM.sSkillCnt[_id] == 2) {
            for (int a = _Icon.Length - 1; a > _GM.sSkillCnt[_id] - 1; a--) {
                _Icon[a].color = new Color(0.25f, 0.25f, 0.25f, 1f);
            }
            for (int b = 0; b < _GM.sSkillCnt[_id]; b++) {
                _Icon[b].color = new Color(1f, 1f, 1f, 1f);
            }
        } else if (_GM.sSkillCnt[_id] == 3) {
            for (int a = _Icon.Length - 1; a > _GM.sSkillCnt[_id] - 1; a--) {
                _Icon[a].color = new Color(0.25f, 0.25f, 0.25f, 1f);
            }
            for (int b = 0; b < _GM.sSkillCnt[_id]; b++) {
                _Icon[b].color = new Color(1f, 1f, 1f, 1f);
            }
        } else if (_GM.sSkillCnt[_id] == 4) {
            for (int a = _Icon.Length - 1; a > _GM.sSkillCnt[_id] - 1; a--) {
                _Icon[a].color = new Color(0.25f, 0.25f, 0.25f, 1f);
            }
            for (int b = 0; b < _GM.sSkillCnt[_id]; b++) {
                _Icon[b].color = new Color(1f, 1f, 1f, 1f);
            }
        } else if (_GM.sSkillCnt[_id] == 5) {
            for (int a = 0; a < _Icon.Length; a++) {
                _Icon[a].color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // Each slot's sprite comes from SoldierSkillList, indexed by that slot's tier value.
        // Evolution resets the tiers to 0, so every slot then shows entry 0.
        _Icon[0].spriteName = _SSData.SoldierSkillList[_GM.sSkillTier01[_id]].res;
        _Icon[1].spriteName = _SSData.SoldierSkillList[_GM.sSkillTier02[_id]].res;
        _Icon[2].spriteName = _SSData.SoldierSkillList[_GM.sSkillTier03[_id]].res;
        _Icon[3].spriteName = _SSData.SoldierSkillList[_GM.sSkillTier04[_id]].res;
        _Icon[4].spriteName = _SSData.SoldierSkillList[_GM.sSkillTier05[_id]].res;
    }

    public void BuyActive() {
        _GM.BtnSound();

        if (GameData.goldCurrent >= _GM.sCOST[_sID - 1]) {
            GameData.CostGold(_GM.sCOST[_sID - 1]);

            // Level 0 is excluded by the > 0 test, so the first purchase takes the else branch.
            // Evolution happens at levels 1000, 2000 and so on: for example, 1000 becomes 1001
            // with one more evolution and all five skill tiers cleared. This step does not count
            // toward archiveData[11].
            if (_GM.soldierLevList[_sID - 1] % 1000 == 0 && _GM.soldierLevList[_sID - 1] > 0) {
                _GM.sEvolutionList[_sID - 1]++;
                _GM.soldierLevList[_sID - 1]++;
                _GM.sSkillTier01[_sID - 1] = 0;
                _GM.sSkillTier02[_sID - 1] = 0;
                _GM.sSkillTier03[_sID - 1] = 0;
                _GM.sSkillTier04[_sID - 1] = 0;
                _GM.sSkillTier05[_sID - 1] = 0;
            } else {
                _GM.soldierLevList[_sID - 1]++;

                // archiveData entries are what Board_Quest compares its targets against. Index 11
                // counts ordinary level-ups.
                _GM.archiveData[11]++;
            }

            _GM.SendMessage("SoldierStat", _sID);

            // Level 1 means the soldier was just bought. The code shows the popup, spawns the
            // soldier, counts questPrs[1] and archiveData[10], and refreshes menu 3. Later levels
            // send SoldierLevUp to the soldier already spawned.
            if (_GM.soldierLevList[_sID - 1] == 1) {
                _GM.SendMessage("SoldierPopUpActive", _sID);

                _SoldierSpawn.SendMessage("Spawn", _sID);

                _GM.questPrs[1]++;
                _GM.archiveData[10]++;

                _WM3.Menu3Refresh();
            } else {
                _SoldierSpawn.SendMessage("SoldierLevUp", _sID);
            }

            _GM.UIRefresh();

            BoardUpdate();

            // Opens the info panel if it is hidden, then refreshes it for this soldier.
            if (!_SSInfo.gameObject.activeInHierarchy) {
                _SSInfo.gameObject.SetActive(true);
            }
            _SSInfo.InfoUpdate(_sID - 1);
        }
    }

    /// <summary>
    /// Each step adds the current sCOST to a running sum and tests the sum against a gold snapshot.
    /// It then calls SoldierCost and raises the level. Running short, or reaching a multiple of
    /// 1000 (including level 0), backs out the cost just added and stops. With a flat cost of 100
    /// and 250 gold, the sum is 100, then 200, then 300, which is too much, so two levels are
    /// bought for 200.
    /// </summary>
    public void Buy10() {
        _GM.BtnSound();
        BigNumber _sum = 0;
        BigNumber _gold = GameData.goldCurrent;
        int _cnt = 0;

        for (int b = 0; b < 10; b++) {
            _sum += _GM.sCOST[_sID - 1];

            if (_sum <= _gold) {
                // The loop stops at each multiple of 1000, so evolving only ever goes through the
                // single buy button. The cost added for that stopped step is taken back out.
                if (_GM.soldierLevList[_sID - 1] % 1000 == 0) {
                    _sum -= _GM.sCOST[_sID - 1];
                    break;
                } else {
                    _GM.SoldierCost(_sID);//가격 재측정

                    _GM.soldierLevList[_sID - 1]++;

                    _GM.archiveData[11]++;
                }
            } else {
                _sum -= _GM.sCOST[_sID - 1];
                break;
            }

            _cnt++;
        }

        // When no step succeeded, this guarantees nothing is charged.
        if (_cnt == 0) {
            _sum = 0;
        }

        // Gold is deducted once for the whole run, not per level.
        GameData.CostGold(_sum);

        _GM.UIRefresh();

        // SoldierStat runs once, after all the level changes.
        _GM.SoldierStat(_sID);
        BoardUpdate();

        if (!_SSInfo.gameObject.activeInHierarchy) {
            _SSInfo.gameObject.SetActive(true);
        }
        _SSInfo.InfoUpdate(_sID - 1);

        Debug.Log(_cnt);
        Debug.Log(_sum.ToString());
    }

    /// <summary>
    /// Same as Buy10 with up to 100 steps and the same stop rules. Evolving still has to go through
    /// BuyActive.
    /// </summary>
    public void Buy100() {
        _GM.BtnSound();
        BigNumber _sum = 0;
        BigNumber _gold = GameData.goldCurrent;
        int _cnt = 0;

        for (int b = 0; b < 100; b++) {
            _sum += _GM.sCOST[_sID - 1];

            if (_sum <= _gold) {
                if (_GM.soldierLevList[_sID - 1] % 1000 == 0) {
                    _sum -= _GM.sCOST[_sID - 1];
                    break;
                } else {
                    _GM.SoldierCost(_sID);//가격 재측정

                    _GM.soldierLevList[_sID - 1]++;

                    _GM.archiveData[11]++;
                }
            } else {
                _sum -= _GM.sCOST[_sID - 1];
                break;
            }

            _cnt++;
        }

        if (_cnt == 0) {
            _sum = 0;
        }

        GameData.CostGold(_sum);

        _GM.UIRefresh();

        _GM.SoldierStat(_sID);
        BoardUpdate();

        if (!_SSInfo.gameObject.activeInHierarchy) {
            _SSInfo.gameObject.SetActive(true);
        }
        _SSInfo.InfoUpdate(_sID - 1);

        Debug.Log(_cnt);
        Debug.Log(_sum.ToString());
    }

    /// <summary>
    /// Coroutines cannot start on an inactive object, hence the activeInHierarchy guard. The first
    /// press opens a two-second window and zeroes the count. Presses inside the window increment
    /// the count, and every press restarts _btnTime.
    /// </summary>
    public void Btn10100Chk() {
        if (gameObject.activeInHierarchy) {
            if (!_consChk) {
                StartCoroutine(btnConsChk());
                _btnChk = 0;
                _btnTime = 2;
            } else if (_consChk) {
                _btnChk++;
                _btnTime = 2;
            }
        }
    }

    /// <summary>
    /// The window closes two seconds after the first press, whatever happens in between. Buttons
    /// already revealed stay up until _btnTime expires.
    /// </summary>
    private IEnumerator btnConsChk() { //연속 체크
        _consChk = true;

        yield return new WaitForSeconds(2f);

        _consChk = false;
        _btnChk = 0;
    }

    public void InfoAct() {
        _GM.BtnSound();

        // Deactivating and reactivating the panel makes Unity run its OnDisable and OnEnable again
        // before InfoUpdate redraws it.
        if (_SSInfo.gameObject.activeInHierarchy) {
            _SSInfo.gameObject.SetActive(false);
            _SSInfo.gameObject.SetActive(true);
            _SSInfo.InfoUpdate(_sID - 1);
        } else {
            _SSInfo.gameObject.SetActive(true);
            _SSInfo.InfoUpdate(_sID - 1);
        }
    }
}
