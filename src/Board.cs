/*
 * Drives one entry of an item list in one of two modes, chosen by _recipeChk: recipe mode crafts
 * an item from two minerals or buys it for cash, and the other mode upgrades an item type with
 * mana stones. OnEnable hides the entry when GM's ID for its type is 0 and otherwise calls
 * BoardUpdate, which copies the ID, tier, level and costs from GM and IM into fields and fills the
 * labels. Update checks those cached costs against GM's shown balances each frame, and BuyActive
 * spends them, so BoardUpdate must run before either.
 */
using UnityEngine;

public class Board : MonoBehaviour
{

	public IM _IM;

	public GM _GM;

	public Minerals _Minerals;

	public ItemStatData _ItemStatData;

	public UILabel _fastText;

	public UILabel _name;

	public UISprite _icon;

	public UILabel _mnr01;

	public UISprite _mnrSprite01;

	public UILabel _mnr02;

	public UISprite _mnrSprite02;

	public UILabel _conText;

	public UIButtonExtended _Btn;

	public UILabel _btnText;

	public UILabel _levText;

	public UISprite _btnForeground;

	public UILabel _tierText;

	public UILabel _recipeText;

	public UIButtonExtended _btn02;

	public UILabel _btn02Label;

	public int _lev;

	public int _id;

	public int _type;

	public int _tier;

	public bool _recipeChk = false;

	/// <summary>
	/// In recipe mode these hold the costs of the first and second required minerals; in upgrade
	/// mode _btnCost01 is 0 and _btnCost02 holds the mana stone price.
	/// </summary>
	private float _btnCost01;
	private float _btnCost02;

	public float[] _needMnr;

	public int _firstMnr;

	public int _secondMnr;

	private int _needCash = 0;

	/// <summary>
	/// Set while the renderer is invisible so that the next OnBecameVisible refreshes the entry.
	/// </summary>
	private bool _visChk;

	private void Update()
	{
		// Button Update
		if (_recipeChk)
		{
			// When the recipe needs only one mineral, _btnCost02 is 0, so the second check passes
			// for any non-negative amount.
			if (_Minerals.userMineral[_firstMnr] >= _btnCost01 && _Minerals.userMineral[_secondMnr] >= _btnCost02)
			{
				_Btn.isEnabled = true;
			}
			else
			{
				_Btn.isEnabled = false;
			}

			if (_GM._tempCash >= _needCash)
			{
				_btn02.isEnabled = true;
			}
			else
			{
				_btn02.isEnabled = false;
			}
		}
		else
		{
			if (_GM._tempMstone >= _btnCost02)
			{
				_Btn.isEnabled = true;
			}
			else
			{
				_Btn.isEnabled = false;
			}
		}
	}

	private void OnEnable()
	{
		if (_recipeChk)
		{
			if (_GM.recipeTypeID[_type] == 0)
			{
				gameObject.SetActive(false);
			}
			else
			{
				BoardUpdate();
			}

		}
		else
		{
			if (_GM.itemTypeID[_type] == 0)
			{
				gameObject.SetActive(false);
			}
			else
			{
				BoardUpdate();
			}

		}
	}

	private void BoardUpdate()
	{
		float wstat = 0;
		float wAtk = 0;
		_lev = _GM.itemTypeLev[_type];
		if (_recipeChk)
		{
			_btn02.gameObject.SetActive(true);
			_recipeText.gameObject.SetActive(true);
			_recipeText.text = _GM._LngScr.LocalTextDataList(207);			//레시피
			_fastText.text = _GM._LngScr.LocalTextDataList(14);	//FAST ONLY RECIPE

			_id = _GM.recipeTypeID[_type];
			_tier = _GM.recipeTypeTier[_type];
			wstat = _GM.wRecStat[_type];
			wAtk = _GM.wRecAtk[_type];
			// Tiers start at 1, so tier 3 reads tierCash[2].
			_needCash = _GM.tierCash[_tier - 1];
			_btn02Label.text = _needCash.ToString();
			//Button Text
			_btnText.text = _GM._LngScr.LocalTextDataList(7);		//제작

			_needMnr[0] = _IM.Item_CraftList[_id].STONE;
			_needMnr[1] = _IM.Item_CraftList[_id].BRONZE;
			_needMnr[2] = _IM.Item_CraftList[_id].IRON;
			_needMnr[3] = _IM.Item_CraftList[_id].SILVER;
			_needMnr[4] = _IM.Item_CraftList[_id].GOLD;
			_needMnr[5] = _IM.Item_CraftList[_id].PLATINUM;
			_needMnr[6] = _IM.Item_CraftList[_id].OPAL;
			_needMnr[7] = _IM.Item_CraftList[_id].JADE;
			_needMnr[8] = _IM.Item_CraftList[_id].RUBY;
			_needMnr[9] = _IM.Item_CraftList[_id].EMERALD;
			_needMnr[10] = _IM.Item_CraftList[_id].DIAMOND;
			_needMnr[11] = _IM.Item_CraftList[_id].MITHRIL;
			_needMnr[12] = _IM.Item_CraftList[_id].ADAMANTIUM;

			// 0 stands for "no second mineral", since the inner loop starts at i + 1 and a real
			// second index is always above the first.
			_secondMnr = 0;

			// Takes the first two nonzero amounts among the 13 minerals, and setting i to 13
			// before the break ends the outer loop as well. With amounts only at indexes 2 and 5,
			// the first mineral is 2 with sprite "3" and the second is 5 with sprite "6".
			for (int i = 0; i < 13; i++)
			{
				if (_needMnr[i] > 0)
				{
					_mnrSprite01.spriteName = (i + 1).ToString("N0");
					_btnCost01 = _needMnr[i];
					_mnr01.text = ((BigNumber)_btnCost01).ToString();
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
				_btnCost02 = _needMnr[_secondMnr];
				_mnr02.text = ((BigNumber)_btnCost02).ToString();
			}
			else if (_secondMnr == 0)
			{
				_mnrSprite02.spriteName = string.Empty;
				_mnr02.text = string.Empty;
				// Zero keeps Update's second check true and makes BuyActive subtract nothing from
				// mineral 0.
				_btnCost02 = 0;
			}
		}
		else
		{
			_btn02.gameObject.SetActive(false);
			_recipeText.gameObject.SetActive(false);

			_id = _GM.itemTypeID[_type];
			_tier = _GM.itemTypeTier[_type];
			wstat = _GM.wStat[_type];
			wAtk = _GM.wAtk[_type];
			
			//Button Text
			_btnText.text = _GM._LngScr.LocalTextDataList(3);	//강화
			_mnrSprite01.spriteName = string.Empty;
			_btnCost01 = 0;
			_mnr01.text = string.Empty;

			_mnrSprite02.spriteName = "ManaStone";

			// The price depends on the current level, which is why the upgrade branch of BuyActive
			// calls BoardUpdate again after raising the level.
			_btnCost02 = _GM.TierManaStone(_lev);
			_mnr02.text = _btnCost02.ToString("N0");
		}

		//Lev
		_tierText.text = _GM.TierName(_tier);
		_tierText.color = _GM.TierColor(_tier);
		_levText.text = "Lv. " + _lev.ToString();

		// Text 232 labels the attack bonus, and 233 plus the type labels that type's own stat, so
		// a wAtk of 0.125 shows as "12.50%".
		_conText.text = _GM._LngScr.LocalTextDataList(232) + " " + ((wAtk) * 100).ToString("0.00") + "%\n"
					  + _GM._LngScr.LocalTextDataList(_type + 233) + " " + ((wstat) * 100).ToString("0.00") + "%";

		//Weapon Image
		_icon.spriteName = _IM.Item_CraftList[_id].ResName;

		_name.text = _GM.ItemName(_tier, _type);
		_name.color = _GM.TierColor(_tier);

		BtnColorChk();
		
	}

	void BtnColorChk()
	{
		if (_recipeChk)
		{
			_Btn.defaultColor = new Color(1.00f, 0.8039216f, 0.00f, 1f);
			_Btn.disabledColor = new Color(0.70f, 0.8039216f, 0.00f, 1f);
			_Btn.pressed = new Color(0.85f, 0.8039216f, 0.00f, 1f);
		}
		else
		{
			_Btn.defaultColor = new Color(0.00f, 1.00f, 0.00f, 1f);
			_Btn.disabledColor = new Color(0.00f, 0.70f, 0.00f, 1f);
			_Btn.pressed = new Color(0.00f, 0.85f, 0.00f, 1f);
		}
	}

	/// <summary>
	/// Spends the costs that BoardUpdate cached; the only balance check is the one Update uses to
	/// enable the button.
	/// </summary>
	public void BuyActive()
	{
		if (_recipeChk)
		{
			Debug.Log(_btnCost01);
			Debug.Log(_btnCost02);

			_Minerals.userMineral[_firstMnr] -= (int)_btnCost01;

			_Minerals.userMineral[_secondMnr] -= (int)_btnCost02;

			_GM.AddItem(2, _id);
			_GM.questPrs[2]++;

			_GM.archiveData[8]++;

			_GM.SendMessage("WStat");
		}
		else
		{
			GameData.AddManaStone((int)(-_btnCost02));

			// Mana stones are taken off by adding the negative cost; the level then rises and
			// BoardUpdate reads the next price.
			_GM.itemTypeLev[_type]++;

			_GM.SendMessage("WStat");

			_GM.archiveData[9]++;

			BoardUpdate();
		}

		_GM.BtnSound();
		_GM.UIRefresh();
	}

	public void BuyByCash()
	{
		// Leaves the chosen item ID in GM for the cash window opened next, passing code 7 and the
		// cash price.
		_GM.tempItemId = _id;
		UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
		_GM._BuyCashTemScr.BoardUpdate(7, _name.text, _needCash);
		_GM.BtnSound();
	}

	void OnBecameVisible()
	{
		// Turning the object off and on reruns OnEnable, so GM data that changed while the entry
		// was hidden is shown again.
		if (_visChk)
		{
			gameObject.SetActive(false);
			gameObject.SetActive(true);
			_visChk = false;
		}
	}

	void OnBecameInvisible()
	{
		_visChk = true;
	}
}
