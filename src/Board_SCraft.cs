/*
 * Shows one special-craft upgrade row and levels it by spending a mineral or mana stone. _id
 * indexes SpecialCraftList directly, but it indexes GM.sCraftLev at _id-1. BoardUpdate derives the
 * next level's mineral and cash prices from the current level, fills the labels and flags the
 * level cap. Update then enables the mineral button each frame by the player's stock, and
 * CraftActive spends and levels. BuyActive hands the cash price to _GM._BuyCashTemScr.
 */
using UnityEngine;

public class Board_SCraft : MonoBehaviour {
    public GM _GM;
    public SpecialCrafts _SpecialCrafts;
    public MnrList _MnrList;
    public Minerals _Minerals;
    public UILabel _name;
    public UILabel _levLabel;
    public UISprite _icon;
    public UILabel _cont;
    public UIButtonExtended _btn01;
    public UIButtonExtended _btn02;
    public UISprite _mnr01;
    public UILabel _btn01Label;
    public UILabel _btn02Label;
    public UISprite _bg;

    public int _id;
    public bool _eventChk;
    public UIDragScrollView _drag;
    /// <summary>
    /// These three values are set by BoardUpdate and read by Update, CraftActive and BuyActive, so
    /// BoardUpdate must run first; OnEnable makes sure it does.
    /// </summary>
    private int _mnrType;
    private float _needMnr;
    private float _needCash;
  
    private bool _maxChk;

    private void OnEnable() {
        BoardUpdate();
    }

    private void Update() {
        if (!_maxChk) {
            // Mineral type 13 stands for mana stone, which is held in _MnrList._mStone rather than
            // in userMineral.
            if (_mnrType == 13) {
                if (_MnrList._mStone >= _needMnr) {
                    _btn01.isEnabled = true;
                } else {
                    _btn01.isEnabled = false;
                }
            } else {
                if (_Minerals.userMineral[_mnrType] >= _needMnr) {
                    _btn01.isEnabled = true;
                } else {
                    _btn01.isEnabled = false;
                }
            }
        }
    }

    public void BoardUpdate() {
        int _lev = _GM.sCraftLev[_id - 1];

        _levLabel.text = "LV. " + _lev.ToString() + "/" + _SpecialCrafts.SpecialCraftList[_id].levLimit;

        _mnrType = _SpecialCrafts.SpecialCraftList[_id].mnrType;

        _name.text = _GM._LngScr.LocalTextDataList(523 + _id);

        if (_eventChk) {
            _cont.text = _GM._LngScr.LocalTextDataList(533 + _id);
        } else {
            // The effect is shown as stat*level*100 percent. Below the cap, the gain from the next
            // level follows in brackets. With stat 0.02 at level 3, the text reads +6% (+2%).
            if (_lev >= _SpecialCrafts.SpecialCraftList[_id].levLimit) {
                _cont.text = _GM._LngScr.LocalTextDataList(533 + _id) +
                 "\n: +" + ((_SpecialCrafts.SpecialCraftList[_id].stat * _lev) * 100).ToString() + "%";
            } else {
                _cont.text = _GM._LngScr.LocalTextDataList(533 + _id) +
                   "\n: +" + ((_SpecialCrafts.SpecialCraftList[_id].stat * _lev) * 100).ToString() + "% (+" + ((_SpecialCrafts.SpecialCraftList[_id].stat) * 100).ToString() + "%)";
            }
        }

        if (_mnrType == 13) {
            _mnr01.spriteName = "ManaStone";
        } else {
            // Other mineral types use the sprite named by type+1.
            _mnr01.spriteName = (_mnrType + 1).ToString();
        }

        if (_lev >= _SpecialCrafts.SpecialCraftList[_id].levLimit) {
            _maxChk = true;
            _btn01.isEnabled = false;
            _btn02.isEnabled = false;
            _btn01Label.text = _GM._LngScr.LocalTextDataList(40);
            _btn02Label.text = _GM._LngScr.LocalTextDataList(40);
            // At the cap, the GameObject itself is renamed with a Z_Complete_ prefix.
            name = "Z_Complete_" + _id.ToString();
        } else {
            _maxChk = false;
            // The mineral price grows by 1,000,000 per level, so a base of 500,000 at level 2
            // costs 2,500,000. The cash price grows by 100 per level.
            _needMnr = _lev * 1000000 + _SpecialCrafts.SpecialCraftList[_id].needMnr;
            _needCash = _lev * 100 + _SpecialCrafts.SpecialCraftList[_id].cash;

            // Prices of 100,000 or more are shown in BigNumber's format.
            if (_needMnr < 100000) {
                _btn01Label.text = _needMnr.ToString();
            } else {
                BigNumber _bm = _needMnr;
                _btn01Label.text = _bm.ToString();
            }

            _btn02Label.text = _needCash.ToString();

            // A craft with no base cash price has its cash button turned off.
            if (_SpecialCrafts.SpecialCraftList[_id].cash == 0) {
                _btn02.isEnabled = false;
            }
        }
    }

    /// <summary>
    /// Level and balance are checked again here, so a stale enabled button cannot overspend. Mana
    /// stone prices are cast to int before the check and the deduction.
    /// </summary>
    public void CraftActive() {
        if (_GM.sCraftLev[_id - 1] < _SpecialCrafts.SpecialCraftList[_id].levLimit) {
            if (_SpecialCrafts.SpecialCraftList[_id].mnrType == 13) {
                if (GameData.manaStoneCurrent >= (int)_needMnr) {
                    GameData.AddManaStone(-(int)_needMnr);
                    _GM.sCraftLev[_id - 1] += 1;
                }
            } else {
                if (_Minerals.userMineral[_mnrType] >= _needMnr) {
                    _Minerals.userMineral[_mnrType] -= (int)_needMnr;
                    _GM.sCraftLev[_id - 1] += 1;
                }
            }
        }

        // The refresh runs whether or not a level was bought.
        _GM.SendMessage("WeaponSkinList");
        BoardUpdate();
        _GM.UIRefresh();
    }

    public void BuyActive() {
        // The NeedCash window and price board are set up only when cashCurrent is at least
        // _needCash. They receive 100+_id, the craft name and the price truncated to int.
        if (GameData.cashCurrent < _needCash) {
        } else {
            UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
            _GM._BuyCashTemScr.BoardUpdate(100 + _id, _GM._LngScr.LocalTextDataList(523 + _id), (int)_needCash);
        }

        _GM.UIRefresh();
        BoardUpdate();
    }
}
