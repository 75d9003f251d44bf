/*
 * Shows one pickaxe entry whose state in GM.userPickAx drives its button. State 0 buys the pickaxe
 * for gold at WORTH_SELL, state 1 crafts from two minerals, and states 2 and 3 hide the button and
 * hide or show the "equipped" label. BoardUpdate reads the costs from IM's craft list at _listID
 * into fields, Update enables the button from them each frame, and BuyActive spends them. For this
 * reason BoardUpdate runs again after each change of state.
 */
using UnityEngine;

public class Board_PickAx : MonoBehaviour
{
	public IM _IM;

	public GM _GM;

	public Soldiers _Soldiers;

	public Minerals _Minerals;

	public Menu_Char _Menu_Char;

	public UILabel _name;

	public UILabel _mnr01;

	public UISprite _mnrSprite01;

	public UILabel _mnr02;

	public UISprite _mnrSprite02;

	public UILabel _conText;

	public UIButtonExtended _Btn;

	public UILabel _btnText;

	public UISprite _btnForeground;

	public int _listID;

	/// <summary>
	/// Indexes GM.userPickAx and GM.pickAxStatList, while _listID indexes IM's craft list and the
	/// name text.
	/// </summary>
	public int _userItemID;

	public BigNumber _btnCost00;
	private float _btnCost01;
	private float _btnCost02;

	public GameObject _btnObj;

	public GameObject _usedTextObj;

	public float[] _needMnr;

	public int _firstMnr;

	public int _secondMnr;

	public UILabel _usedText;

	public WM _WM6;

	void Update()
	{
		// Button Update
		if (_GM.userPickAx[_userItemID] == 0)
		{
			if (_GM._tempGold >= _btnCost00)
			{
				_Btn.isEnabled = true;
			}
			else
			{
				_Btn.isEnabled = false;
			}

			// Button Text
			_btnText.text = _GM._LngScr.LocalTextDataList(617);

			_btnForeground.color = new Color(1.00f, 0.8039216f, 0f, 1f);
		}
		else if (_GM.userPickAx[_userItemID] == 1)
		{
			if (_Minerals.userMineral[_firstMnr] >= _btnCost01 && _Minerals.userMineral[_secondMnr] >= _btnCost02)
			{
				_Btn.isEnabled = true;
			}
			else
			{
				_Btn.isEnabled = false;
			}

			// Button Text
			_btnText.text = _GM._LngScr.LocalTextDataList(618);	//만들기
		}
		else if (_GM.userPickAx[_userItemID] == 2)
		{
			_btnObj.SetActive(false);

			// Used Text
			_usedTextObj.SetActive(false);
		}
		else if (_GM.userPickAx[_userItemID] == 3)
		{
			_btnObj.SetActive(false);

			// Used Text
			_usedTextObj.SetActive(true);
		}
	}

	void OnEnable()
	{
		BoardUpdate();
	}

	void BoardUpdate()
	{
		//자신 タイトル
		_name.text = _GM._LngScr.LocalTextDataList(202 + _listID);

		//사용중 タイトル
		_usedText.text = _GM._LngScr.LocalTextDataList(615);	//장착중

		//능력치 타이트르
		_conText.text = _GM._LngScr.LocalTextDataList(616) + " : " + _GM.pickAxStatList[_userItemID].ToString() + "/" + _GM._LngScr.LocalTextDataList(12);

		_btnCost00 = _IM.Item_CraftList[_listID].WORTH_SELL;

		_needMnr[0] = _IM.Item_CraftList[_listID].STONE;
		_needMnr[1] = _IM.Item_CraftList[_listID].BRONZE;
		_needMnr[2] = _IM.Item_CraftList[_listID].IRON;
		_needMnr[3] = _IM.Item_CraftList[_listID].SILVER;
		_needMnr[4] = _IM.Item_CraftList[_listID].GOLD;
		_needMnr[5] = _IM.Item_CraftList[_listID].PLATINUM;
		_needMnr[6] = _IM.Item_CraftList[_listID].OPAL;
		_needMnr[7] = _IM.Item_CraftList[_listID].JADE;
		_needMnr[8] = _IM.Item_CraftList[_listID].RUBY;
		_needMnr[9] = _IM.Item_CraftList[_listID].EMERALD;
		_needMnr[10] = _IM.Item_CraftList[_listID].DIAMOND;
		_needMnr[11] = _IM.Item_CraftList[_listID].MITHRIL;
		_needMnr[12] = _IM.Item_CraftList[_listID].ADAMANTIUM;

		// Price and Needed Items possessed
		if (_GM.userPickAx[_userItemID] == 0) // Not Owned
		{
			_mnr01.text = _btnCost00.ToString();
			_mnrSprite02.spriteName = string.Empty;
			_mnr02.text = string.Empty;

			_btnCost02 = 0;
		}
		else if (_GM.userPickAx[_userItemID] == 1) // Owned
		{
			// 0 stands for "no second mineral", since a second index always comes after the first.
			_secondMnr = 0;

			// Takes the first two nonzero amounts among the 13 minerals, and i = 13 ends both
			// loops once the second is found. Amounts at indexes 1 and 4 give sprites "2" and "5".
			for (int i = 0; i < 13; i++)
			{
				if (_needMnr[i] > 0)
				{
					_mnrSprite01.spriteName = (i + 1).ToString("N0");
					_mnr01.text = ((BigNumber)_needMnr[i]).ToString();
					_btnCost01 = _needMnr[i];
					_firstMnr = i;

					for (int j = i + 1; j < 13; j++)
					{
						if (_needMnr[j] > 0)
						{
							_secondMnr = j;
							i = 13;
							break;
						}
					}
				}
			}

			if (_secondMnr > 0)
			{
				_mnrSprite02.spriteName = (_secondMnr + 1).ToString("N0");
				_mnr02.text = ((BigNumber)_needMnr[_secondMnr]).ToString();
				_btnCost02 = _needMnr[_secondMnr];
			}
			else if (_secondMnr == 0)
			{
				_mnrSprite02.spriteName = string.Empty;
				_mnr02.text = string.Empty;
				// Zero makes Update's second check pass and makes BuyActive subtract nothing from
				// mineral 0.
				_btnCost02 = 0;
			}
		}
		else
		{
			_mnrSprite01.spriteName = string.Empty;
			_mnr01.text = string.Empty;
			_mnrSprite02.spriteName = string.Empty;
			_mnr02.text = string.Empty;
		}
	}

	public void BuyActive()
	{
		_GM.BtnSound();

		// The button follows the shown gold, so the real balance is checked here.
		if (_GM.userPickAx[_userItemID] == 0 && GameData.goldCurrent >= _btnCost00)
		{
			GameData.CostGold(_btnCost00);
			// Moves the pickaxe to the craft state, and the BoardUpdate call below then fills in
			// the mineral costs.
			_GM.userPickAx[_userItemID] = 1;
		}
		else if (_GM.userPickAx[_userItemID] == 1)
		{
			// _needMnr[_firstMnr] holds the same value as _btnCost01; both amounts are cut to
			// whole units.
			_Minerals.userMineral[_firstMnr] -= (int)_needMnr[_firstMnr];
			_Minerals.userMineral[_secondMnr] -= (int)_btnCost02;

			_GM.AddItem(4, _listID);
			_GM.archiveData[13]++;

			_WM6.Menu6Refresh();
		}

		// When the entry is inactive, BoardUpdate is skipped here, and OnEnable runs it on the
		// next activation.
		if(gameObject.activeInHierarchy)
		{
			BoardUpdate();
		}

		_GM.UIRefresh();
	}
}
