/*
 * Shows one character upgrade entry chosen by the 1-based _cID, which indexes GM.charCost,
 * GM.charLevLim and Menu_Char.menuLevList at _cID - 1. IDs 2 and 9 are priced in cash and only
 * open the cash window. The other IDs are bought with gold here, and some of them are gated by
 * _unlockChk. For ID 1, Update also runs the x10 and x100 bulk buttons, which appear after rapid
 * taps tracked by Btn10100Chk and its coroutine. Each purchase ends in BoardUpdate, which redraws
 * the texts and hides the button at a level cap.
 */
using UnityEngine;
using System.Collections;

public class Board_Char : MonoBehaviour
{
	public GM _GM;

	public Menu_Char _Menu_Char;

	public UILabel _name;

	public UILabel _worth;

	public UILabel _conText;

	public UILabel _levText;

	public UIButtonExtended _Btn;

	public UILabel _btnText;

	public GameObject _Btn10;

	public GameObject _Btn100;

	public UISprite _icon;

	public int _cID;

	public string _cCONTENT;

	public int _cLIMIT;

	public bool _unlockChk;

	public UIButtonExtended _Btn10Ex;

	public UIButtonExtended _Btn100Ex;

	/// <summary>
	/// Counts the taps made during the current two-second window, as Btn10100Chk records them.
	/// </summary>
	public int _btnChk;

	public bool _consChk;

	/// <summary>
	/// Seconds left before the bulk buttons hide; every tap resets it to 2.
	/// </summary>
	private float _btnTime;

	private void OnEnable()
	{
		_cCONTENT = _GM._LngScr.LocalTextDataList(125 + _cID);
		_cLIMIT = (int)_Menu_Char.Menu_CharList[_cID].LEV_LIMIT;

		BoardUpdate();
	}

	private void Update()
	{
		// IDs 2 and 9 are compared with cash and every other ID with gold; the activeSelf checks
		// leave a hidden button as it is.
		if (_cID == 2)
		{
			if (_GM._tempCash >= _GM.charCost[_cID - 1])
			{
				if (_Btn.gameObject.activeSelf)
				{
					_Btn.isEnabled = true;
				}
			}
			else if (_GM._tempCash < _GM.charCost[_cID - 1])
			{
				if (_Btn.gameObject.activeSelf)
				{
					_Btn.isEnabled = false;
				}
			}
		}
		else if (_cID == 9)
		{
			if (_GM._tempCash >= _GM.charCost[_cID - 1])
			{
				if (_Btn.gameObject.activeSelf)
				{
					_Btn.isEnabled = true;
				}
			}
			else if (_GM._tempCash < _GM.charCost[_cID - 1])
			{
				if (_Btn.gameObject.activeSelf)
				{
					_Btn.isEnabled = false;
				}
			}
		}
		else
		{
			if (_GM._tempGold >= _GM.charCost[_cID - 1])
			{
				if (_Btn.gameObject.activeSelf)
				{
					_Btn.isEnabled = true;
				}

				if (_cID == 1)
				{
					_Btn10Ex.isEnabled = true;
					_Btn100Ex.isEnabled = true;
				}
			}
			else if (_GM._tempGold < _GM.charCost[_cID - 1])
			{
				if (_Btn.gameObject.activeSelf)
				{
					_Btn.isEnabled = false;
				}

				if (_cID == 1)
				{
					_Btn10Ex.isEnabled = false;
					_Btn100Ex.isEnabled = false;
				}
			}
		}

		if (_cID == 1)
		{
			if (_Menu_Char.menuLevList[_cID - 1] < _GM.charLevLim[0])
			{
				// .. 10
				if (_Menu_Char.menuLevList[_cID - 1] > 4)
				{
					// The first tap opens the window with _btnChk at 0, so the fourth tap within
					// two seconds brings it to 3 and shows the x10 button once the level is above
					// 4.
					if (_btnChk > 2 && _consChk)
					{
						_Btn10.SetActive(true);
					}

					// .. on/off
					if (_Btn10.activeSelf)
					{
						// The timer counts down on frames with no tap, so after two seconds
						// without a tap both bulk buttons hide.
						_btnTime -= RealTime.deltaTime;

						if (_btnTime < 0)
						{
							_Btn10.SetActive(false);
							_Btn100.SetActive(false);
						}
					}
				}

				// .. 100
				if (_Menu_Char.menuLevList[_cID - 1] > 10)
				{
					if (_btnChk > 2 && _consChk)
					{
						_Btn100.SetActive(true);
					}

					// .. on/off
					if (!_Btn10.activeSelf)
					{
						_Btn100.SetActive(false);
					}
				}
			}
			else
			{
				_Btn.isEnabled = false;
				_Btn10.SetActive(false);
				_Btn100.SetActive(false);
			}
		}
	}

	public void BoardUpdate()
	{
		// Lock Status Initialization
		_conText.color = new Color(1,1,1,1);
		_icon.color = new Color(1, 1, 1, 1);

		_name.text = _GM._LngScr.LocalTextDataList(100 + _cID);

		_levText.text = " Lv. " + _Menu_Char.menuLevList[_cID - 1].ToString("N0");

		_btnText.text = _GM._LngScr.LocalTextDataList(3);

		_worth.text = _GM.charCost[_cID - 1].ToString();
		int tempLv = _Menu_Char.menuLevList[_cID - 1];

		if (_cID == 1)
		{
			_conText.text = _cCONTENT + "\n: " + _GM.userAttack.ToString();
		}
		else if (_cID == 2)
		{
			_conText.text = _cCONTENT + "\n: " + (_GM.userNDResearch*100).ToString("N0") + "%(+10%)";
		}
		else if (_cID == 3)
		{
			_conText.text = _cCONTENT + "\n: " + _GM.userMiner.ToString("N0");
		}
		else if (_cID == 4)
		{
			_conText.text = _cCONTENT + "\n: " + _GM.userStorage.ToString("N0");
		}
		else if (_cID == 9)
		{
			// Below the cap, both the current and the next capacity are shown: at tempLv 1 these
			// are subStorageCap[1] and subStorageCap[2]. Level 0 uses the level 1 sprite.
			if (tempLv < _GM.charLevLim[_cID - 1])
			{
				if (tempLv == 0)
				{
					_icon.spriteName = "SubStorage_01";
				}
				else
				{
					_icon.spriteName = "SubStorage_0" + tempLv.ToString();
				}

				_conText.text = _cCONTENT + "\n: +" + _GM.subStorageCap[tempLv].ToString("N0")
					+ "\n-> +" + _GM.subStorageCap[tempLv + 1].ToString("N0");
			}
			else
			{
				_icon.spriteName = "SubStorage_0" + tempLv.ToString();
				_conText.text = _cCONTENT + "\n: +" + _GM.subStorageCap[tempLv].ToString("N0");
			}
		}
		else if (_unlockChk)
		{
			_Btn.gameObject.SetActive(true);

			if (_cID == 5)
			{
				_conText.text = _cCONTENT + "\n: " + (_GM.userSkillA[0]*100).ToString("N0") + "%";
			}
			else if (_cID == 6)
			{
				_conText.text = _cCONTENT + "\n: " + (_GM.userSkillA[1]*100).ToString("N0") + "%";
			}
			else if (_cID == 7)
			{
				_conText.text = _cCONTENT + "\n: " + (_GM.userSkillA[2]*100).ToString("N0") + "%";
			}
			else if (_cID == 8)
			{
				_conText.text = _cCONTENT + "\n: " + (_GM.userSkillA[3]*100).ToString("N0") + "%";
			}
		} // skill unlock Chk
		else
		{
			// For a locked entry, the floor is shown from skillUnlockNum[_cID - 5], so ID 5 reads
			// index 0, and the name, price and button are hidden.
			_conText.text = _GM._LngScr.LocalTextDataList(1) + " " + _GM.skillUnlockNum[_cID - 5].ToString("N0") + "F";	//Unlocked on 
			_conText.color = new Color(1, 0, 0, 1);
			_worth.text = string.Empty;
			_levText.text = " Lv. " + 0;
			_name.text = "???";
			_icon.color = new Color(0.2f, 0.2f, 0.2f, 1);	
			_Btn.gameObject.SetActive(false);
		}

		// Pulls a level that went past the cap back to the cap and replaces the button with the
		// "Used" label.
		if (_GM.charLevLim[_cID - 1] > 0) // 0 = no limit
		{
			if (_Menu_Char.menuLevList[_cID - 1] >= _GM.charLevLim[_cID - 1])
			{
				_Menu_Char.menuLevList[_cID - 1] = _GM.charLevLim[_cID - 1];

				BtnHideAct();
			}
		}
	}

	private void BtnHideAct()
	{
		_Btn.gameObject.SetActive(false);
		_levText.text = _GM._LngScr.LocalTextDataList(40);	//Used
	}

	public void BuyActive()
	{
		// Cash-priced IDs 9 and 2 only open the cash window, with codes 1 and 8. Gold-priced IDs
		// are charged against GameData's real balance rather than the one GM shows.
		if (_cID == 9)
		{
			_GM.BtnSound();
			UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
			_GM._BuyCashTemScr.BoardUpdate(1, _name.text, (int)_GM.charCost[_cID - 1]);
		}
		else if (_cID == 2)
		{
			_GM.BtnSound();
			UIWindow.GetWindow(UIWindow.WindowID.NeedCash).ShowAlternative();
			_GM._BuyCashTemScr.BoardUpdate(8, _name.text, (int)_GM.charCost[_cID - 1]);
		}
		else
		{
			if (GameData.goldCurrent >= _GM.charCost[_cID - 1])
			{
				GameData.CostGold(_GM.charCost[_cID - 1]);

				_Menu_Char.menuLevList[_cID - 1]++;

				if (_cID == 1)
				{
					_GM.questPrs[0]++;

					_GM.archiveData[3]++;
				}
				else if (_cID == 3)
				{
					_GM.MinerManager();
				}
				else if (_cID >= 5 && _cID <= 8)
				{
					_GM.archiveData[5]++;
				}
			}
		}

		_GM.SendMessage("CharRefresh");
		_GM.UIRefresh();
		BoardUpdate();
	}

	//▣ 10회 누적구매
	public void Buy10()
	{
		// Buys up to ten levels. Before each one, the current charCost is added to a running
		// total, and the loop stops at the first level the balance cannot cover. The total is then
		// charged once. With 100 gold and a cost that stays at 30, the totals reach 30, 60 and 90;
		// the fourth step reaches 120, which is backed out, and 90 is charged.
		BigNumber costInt = 0;
		BigNumber comCheck = GameData.goldCurrent;
		int acBuyNum = 0;

		for (int i = 0; i < 10; i++)
		{
			costInt += _GM.charCost[_cID - 1];

			if (costInt <= comCheck)
			{
				_GM.CharCostCalcul();

				_Menu_Char.menuLevList[_cID - 1]++;

				_GM.questPrs[0]++;

				_GM.archiveData[3]++;
			}
			else
			{
				costInt -= _GM.charCost[_cID - 1];
				break;
			}

			acBuyNum++; //acBuy number Count
		}

		if (acBuyNum == 0)
		{
			costInt = 0;
		}

		GameData.CostGold(costInt);
		_GM.UIRefresh();
		_GM.SendMessage("CharRefresh");
		BoardUpdate();
		Debug.Log(acBuyNum);
		Debug.Log(costInt.ToString());
	}

	public void Buy100()
	{
		// This is the same loop capped at 100, except that the quest and archive counters are
		// raised once by the number bought instead of on each step.
		BigNumber costInt = 0;
		BigNumber comCheck = GameData.goldCurrent;
		int acBuyNum = 0;

		for (int i = 0; i < 100; i++)
		{
			costInt += _GM.charCost[_cID - 1];

			if (costInt <= comCheck)
			{
				_GM.CharCostCalcul();

				_Menu_Char.menuLevList[_cID - 1]++;
			}
			else
			{
				costInt -= _GM.charCost[_cID - 1];
				break;
			}

			acBuyNum++; //acBuy number Count
		}

		if (acBuyNum == 0)
		{
			costInt = 0;
		}

		GameData.CostGold(costInt);
		_GM.questPrs[0] += acBuyNum;
		_GM.archiveData[3] += acBuyNum;

		_GM.UIRefresh();
		_GM.SendMessage("CharRefresh");
		BoardUpdate();
		Debug.Log(acBuyNum);
		Debug.Log(costInt.ToString());
	}

	public void Btn10100Chk()
	{
		// The first tap opens a two-second window and starts the count at 0; later taps inside the
		// window add to the count, and every tap restarts the hide timer.
		if (!_consChk)
		{
			StartCoroutine(btnConsChk());
			_btnChk = 0;
			_btnTime = 2;
		}
		else
		{
			_btnChk++;
			_btnTime = 2;
		}
	}

	IEnumerator btnConsChk ()
	{
		// Closes the window two seconds after the first tap, however many taps came in, and clears
		// the count.
		_consChk = true;
		yield return new WaitForSeconds(2);
		_consChk = false;
		_btnChk = 0;

		yield return 0;
	}
}
