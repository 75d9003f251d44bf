/*
 * Shows and performs the storage upgrade, whose level lives in _Menu_Char.menuLevList[3].
 * BoardUpdate reads the next upgrade's mineral costs from a craft table row and keeps the first
 * two nonzero minerals with their costs. Update enables the button every frame only while the
 * player's minerals in _Minerals cover both costs. BuyActive pays those costs, raises the level
 * and rebuilds the board.
 */
using UnityEngine;

public class Board_Storage : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnEnable()
	{
		this.BoardUpdate();
	}

	private void Update()
	{
		if (this._Minerals.userMineral[this._firstMnr] >= this._btnCost01 && this._Minerals.userMineral[this._secondMnr] >= this._btnCost02)
		{
			this._Btn.isEnabled = true;
		}
		else
		{
			this._Btn.isEnabled = false;
		}
	}

	private void BoardUpdate()
	{
		// Craft table rows for the storage start at 499 + level, so level 3 reads row 502.
		this.lcNum = 499 + this._Menu_Char.menuLevList[3];
		this._wLEV = this._Menu_Char.menuLevList[3];
		this._name.text = this._GM._LngScr.LocalTextDataList(129);
		// At or above the cap, the level is clamped to the cap, the label reads MAX and the buy
		// button object is hidden.
		if (this._Menu_Char.menuLevList[3] >= this._GM.charLevLim[3])
		{
			this._Menu_Char.menuLevList[3] = this._GM.charLevLim[3];
			this._levText.text = "MAX";
			this._btnObj.SetActive(false);
		}
		else
		{
			this._levText.text = "Lv. " + this._wLEV.ToString();
		}
		// storageCap is indexed by level - 1, so level 1 shows storageCap[0].
		this._conText.text = this._GM._LngScr.LocalTextDataList(402) + "\n: " + this._GM.storageCap[this._Menu_Char.menuLevList[3] - 1].ToString("N0");
		this._needMnr[0] = this._IM.Item_CraftList[this.lcNum].STONE;
		this._needMnr[1] = this._IM.Item_CraftList[this.lcNum].BRONZE;
		this._needMnr[2] = this._IM.Item_CraftList[this.lcNum].IRON;
		this._needMnr[3] = this._IM.Item_CraftList[this.lcNum].SILVER;
		this._needMnr[4] = this._IM.Item_CraftList[this.lcNum].GOLD;
		this._needMnr[5] = this._IM.Item_CraftList[this.lcNum].PLATINUM;
		this._needMnr[6] = this._IM.Item_CraftList[this.lcNum].OPAL;
		this._needMnr[7] = this._IM.Item_CraftList[this.lcNum].JADE;
		this._needMnr[8] = this._IM.Item_CraftList[this.lcNum].RUBY;
		this._needMnr[9] = this._IM.Item_CraftList[this.lcNum].EMERALD;
		this._needMnr[10] = this._IM.Item_CraftList[this.lcNum].DIAMOND;
		this._needMnr[11] = this._IM.Item_CraftList[this.lcNum].MITHRIL;
		this._needMnr[12] = this._IM.Item_CraftList[this.lcNum].ADAMANTIUM;
		// Picks the first mineral with a positive cost, and the next positive one after it as the
		// second. Setting i = 13 then ends the outer loop.
		this._secondMnr = 0;
		for (int i = 0; i < 13; i++)
		{
			if (this._needMnr[i] > 0f)
			{
				// The sprite name is the mineral index plus one, so STONE at index 0 uses sprite
				// "1". If no cost is positive, _firstMnr, _btnCost01 and the first labels keep the
				// values from the previous call.
				this._mnrSprite01.spriteName = (i + 1).ToString("N0");
				this._mnr01.text = ((BigNumber)this._needMnr[i]).ToString();
				this._btnCost01 = this._needMnr[i];
				this._firstMnr = i;
				for (int j = i + 1; j < 13; j++)
				{
					if (this._needMnr[j] > 0f)
					{
						this._secondMnr = j;
						i = 13;
						break;
					}
				}
			}
		}
		// _secondMnr 0 means there is no second mineral, because a second index found above is
		// always higher than the first and so at least 1. With none, _btnCost02 is 0 and Update's
		// second check compares userMineral[0] against 0.
		if (this._secondMnr > 0)
		{
			this._mnrSprite02.spriteName = (this._secondMnr + 1).ToString("N0");
			this._mnr02.text = ((BigNumber)this._needMnr[this._secondMnr]).ToString();
			this._btnCost02 = this._needMnr[this._secondMnr];
		}
		else if (this._secondMnr == 0)
		{
			this._mnrSprite02.spriteName = string.Empty;
			this._mnr02.text = string.Empty;
			this._btnCost02 = 0f;
		}
	}

	public void BuyActive()
	{
		this._GM.BtnSound();
		// Costs are truncated to int before subtracting, so a cost of 12.7 removes 12.
		this._Minerals.userMineral[this._firstMnr] -= (int)this._needMnr[this._firstMnr];
		if (this._secondMnr > 0)
		{
			this._Minerals.userMineral[this._secondMnr] -= (int)this._needMnr[this._secondMnr];
		}
		// The level is raised before SaveData and BoardUpdate, so the save holds the new level and
		// the board shows the next upgrade's costs.
		this._Menu_Char.menuLevList[3]++;
		this._GM._AOM.SendMessage("StorEffAct");
		this._GM._AOM.StorSpr();
		this._GM.questPrs[7]++;
		this._GM.archiveData[12]++;
		this._GM.SendMessage("SaveData");
		this.BoardUpdate();
		this._GM.SendMessage("CharRefresh");
		this._GM.UIRefresh();
	}

	public IM _IM;

	public GM _GM;

	public Soldiers _Soldiers;

	public Minerals _Minerals;

	public Menu_Char _Menu_Char;

	public ItemStatData _ItemStatData;

	public UILabel _name;

	public UILabel _mnr01;

	public UISprite _mnrSprite01;

	public UILabel _mnr02;

	public UISprite _mnrSprite02;

	public UILabel _conText;

	public UIButtonExtended _Btn;

	public UILabel _levText;

	public GameObject _btnObj;

	public int lcNum;

	public int _userItemID;

	private float _btnCost01;

	private float _btnCost02;

	public int _sLEV;

	public int _lableChk;

	public int _wLEV;

	public float _wUpgradeX;

	public float _wCostX;

	public float[] _needMnr;

	public int _firstMnr;

	public int _secondMnr;
}
