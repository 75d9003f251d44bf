using UnityEngine;

public class GameData
{
	public static float cashCurrent
	{
		get
		{
			float single;
			if (!EncryptedPlayerPrefs.HasKey("cash_data"))
			{
				single = 0f;
			}
			else if (EncryptedPlayerPrefs.GetFloat("cash_data") != 0f)
			{
				if (EncryptedPlayerPrefs.GetFloat("cash_data", 0f) == 0f)
				{
					Application.Quit();
					single = 0f;
				}
				else
				{
					single = EncryptedPlayerPrefs.GetFloat("cash_data");
				}
			}
			else
			{
				single = 0f;
			}
			return single;
		}
	}

	public static bool faceLikeChk
	{
		get
		{
			bool flag;
			if (!PlayerPrefs.HasKey("faceLikeChk_data"))
			{
				flag = false;
			}
			else if (PlayerPrefs.GetInt("faceLikeChk_data") == 1)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			return flag;
		}
	}

	public static BigNumber goldCurrent
	{
		get
		{
			BigNumber empty;
			if (!EncryptedPlayerPrefs.HasKey("gold_data"))
			{
				empty = (BigNumber)0;
			}
			else if (EncryptedPlayerPrefs.GetString("gold_data").Length != 0)
			{
				if (EncryptedPlayerPrefs.GetString("gold_data", string.Empty) == string.Empty)
				{
					Application.Quit();
					empty = (BigNumber)0;
				}
				else if ((BigNumber)EncryptedPlayerPrefs.GetString("gold_data") >= (BigNumber)0)
				{
					empty = (BigNumber)EncryptedPlayerPrefs.GetString("gold_data");
				}
				else
				{
					empty = (BigNumber)0;
				}
			}
			else
			{
				empty = (BigNumber)0;
			}
			return empty;
		}
	}

	public static int totalFloor
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("totalFloor_data"))
			{
				int32 = 1;
			}
			else if (EncryptedPlayerPrefs.GetInt("totalFloor_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("totalFloor_data", 0) == 0)
				{
					Application.Quit();
					int32 = 1;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("totalFloor_data");
				}
			}
			else
			{
				int32 = 1;
			}
			return int32;
		}
	}

	public static int floorCnt
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("floorNum_data"))
			{
				int32 = 1;
			}
			else if (EncryptedPlayerPrefs.GetInt("floorNum_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("floorNum_data", 0) == 0)
				{
					Application.Quit();
					int32 = 1;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("floorNum_data");
				}
			}
			else
			{
				int32 = 1;
			}
			return int32;
		}
	}

	public static int bestFloor
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("bestFloor_data"))
			{
				int32 = 1;
			}
			else if (EncryptedPlayerPrefs.GetInt("bestFloor_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("bestFloor_data", 0) == 0)
				{
					Application.Quit();
					int32 = 1;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("bestFloor_data");
				}
			}
			else
			{
				int32 = 1;
			}
			return int32;
		}
	}

	public static int bossBuffLv
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("bossBuffLv_data"))
			{
				int32 = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("bossBuffLv_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("bossBuffLv_data", 0) == 0)
				{
					Application.Quit();
					int32 = 0;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("bossBuffLv_data");
				}
			}
			else
			{
				int32 = 0;
			}
			return int32;
		}
	}

	public static bool jpnChk
	{
		get
		{
			bool flag;
			if (!PlayerPrefs.HasKey("jpnChk_data"))
			{
				flag = false;
			}
			else if (PlayerPrefs.GetInt("jpnChk_data") == 1)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			return flag;
		}
	}

	public static int manaStoneCurrent
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("manaStone_data"))
			{
				int32 = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("manaStone_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("manaStone_data", 0) == 0)
				{
					Application.Quit();
					int32 = 0;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("manaStone_data");
				}
			}
			else
			{
				int32 = 0;
			}
			return int32;
		}
	}

	public static int randomCompKey
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("randomCompKey_data"))
			{
				int32 = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("randomCompKey_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("randomCompKey_data", 0) == 0)
				{
					Application.Quit();
					int32 = 0;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("randomCompKey_data");
				}
			}
			else
			{
				int32 = 0;
			}
			return int32;
		}
	}

	public static int randomRecipeKey
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("randomRecipeKey_data"))
			{
				int32 = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("randomRecipeKey_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("randomRecipeKey_data", 0) == 0)
				{
					Application.Quit();
					int32 = 0;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("randomRecipeKey_data");
				}
			}
			else
			{
				int32 = 0;
			}
			return int32;
		}
	}

	public static int trueBossKillCnt
	{
		get
		{
			int int32;
			if (!EncryptedPlayerPrefs.HasKey("trueBossKillCnt_data"))
			{
				int32 = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("trueBossKillCnt_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("trueBossKillCnt_data", 0) == 0)
				{
					Application.Quit();
					int32 = 0;
				}
				else
				{
					int32 = EncryptedPlayerPrefs.GetInt("trueBossKillCnt_data");
				}
			}
			else
			{
				int32 = 0;
			}
			return int32;
		}
	}

	public GameData()
	{
	}

	public static int bmRew(string _id)
	{
		int num1 = 0;
		if (Application.platform == RuntimePlatform.Android)
		{
			switch (_id)
			{
				case "CASH_01":
				{
					num1 = 100;
					break;
				}
				case "CASH_02":
				{
					num1 = 600;
					break;
				}
				case "CASH_03":
				{
					num1 = 1300;
					break;
				}
				case "CASH_04":
				{
					num1 = 4200;
					break;
				}
				case "CASH_05":
				{
					num1 = 19980;
					break;
				}
				case "Package_00":
				{
					num1 = 1100;
					break;
				}
				case "Package_01":
				{
					num1 = 7000;
					break;
				}
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			switch (_id)
			{
				case "CASH_01":
				{
					num1 = 110;
					break;
				}
				case "CASH_02":
				{
					num1 = 560;
					break;
				}
				case "CASH_03":
				{
					num1 = 1190;
					break;
				}
				case "CASH_04":
				{
					num1 = 4150;
					break;
				}
				case "CASH_05":
				{
					num1 = 19010;
					break;
				}
				case "Package_00":
				{
					num1 = 1110;
					break;
				}
				case "Package_01":
				{
					num1 = 6930;
					break;
				}
			}
		}
		return num1;
	}

	public static void AddBestFloor()
	{
		EncryptedPlayerPrefs.SetInt("bestFloor_data", GameData.floorCnt);
	}

	public static void AddBossBuffLv(int _amount)
	{
		EncryptedPlayerPrefs.SetInt("bossBuffLv_data", GameData.bossBuffLv + _amount);
	}

	public static void AddCash(int _amount)
	{
		EncryptedPlayerPrefs.SetFloat("cash_data", GameData.cashCurrent + (float)_amount);
		GM.cashUI_Static.text = GameData.cashCurrent.ToString();
	}

	public static void AddCash_IAP(int _amount)
	{
		GM component = GameObject.Find("GM").GetComponent<GM>();
		EncryptedPlayerPrefs.SetFloat("cash_data", GameData.cashCurrent + (float)_amount);
		GM.cashUI_Static.text = GameData.cashCurrent.ToString();
		component._Item_notice.gameObject.SetActive(true);
		component._Item_notice.NoticeManage(0, 0, _amount, 0, 0, 0, 0, (BigNumber)0);
		component.windows[4].HideAlternative();
	}

	public static void AddFloor(int _amount)
	{
		EncryptedPlayerPrefs.SetInt("floorNum_data", GameData.floorCnt + _amount);
	}

	public static void AddGold(BigNumber _amount)
	{
		if (_amount > (BigNumber)0)
		{
			EncryptedPlayerPrefs.SetString("gold_data", (GameData.goldCurrent + _amount).ToStringForSave());
		}
	}

	public static void AddManaStone(int _amount)
	{
		EncryptedPlayerPrefs.SetInt("manaStone_data", GameData.manaStoneCurrent + _amount);
	}

	public static void AddRandomCompKey(int _amount)
	{
		EncryptedPlayerPrefs.SetInt("randomCompKey_data", GameData.randomCompKey + _amount);
	}

	public static void AddRandomRecipeKey(int _amount)
	{
		EncryptedPlayerPrefs.SetInt("randomRecipeKey_data", GameData.randomRecipeKey + _amount);
	}

	public static void AddTotalFloor(int _amount)
	{
		EncryptedPlayerPrefs.SetInt("totalFloor_data", GameData.totalFloor + _amount);
	}

	public static void AddTrueBossKillCnt(int _amount)
	{
		EncryptedPlayerPrefs.SetInt("trueBossKillCnt_data", GameData.trueBossKillCnt + _amount);
	}

	public static void CostGold(BigNumber _amount)
	{
		if (_amount <= GameData.goldCurrent)
		{
			EncryptedPlayerPrefs.SetString("gold_data", (GameData.goldCurrent - _amount).ToStringForSave());
		}
	}

	public static void EnableAdRemove()
	{
		EncryptedPlayerPrefs.SetInt("removeAdChk", 1);
	}

	public static void EnableJPNChk(bool _jpnChk)
	{
		if (_jpnChk)
		{
			PlayerPrefs.SetInt("jpnChk_data", 1);
		}
		else
		{
			PlayerPrefs.SetInt("jpnChk_data", 0);
		}
	}

	public static void LimitBestFloor(int _floor)
	{
		EncryptedPlayerPrefs.SetInt("bestFloor_data", _floor);
		Debug.Log(_floor);
	}

	public static void PackageConsume(string _packageId)
	{
		GM component = GameObject.Find("GM").GetComponent<GM>();
		int num = 0;
		int num1 = 0;
		float single = 0f;
		if (_packageId == "Package_00")
		{
			if (!component._jpnChk)
			{
				num = GameData.bmRew("Package_00");
				num1 = GameData.bmRew("Package_00");
			}
			else
			{
				num = 1100;
				num1 = 1100;
			}
			single = 600f;
			PlayerPrefs.SetInt("buyPackage_00", 1);
		}
		else if (_packageId == "Package_01")
		{
			if (!component._jpnChk)
			{
				num = GameData.bmRew("Package_01");
				num1 = GameData.bmRew("Package_01");
			}
			else
			{
				num = 7000;
				num1 = 7000;
			}
			single = 1800f;
			PlayerPrefs.SetInt("buyPackage_01", 1);
		}
		GameData.AddCash(num);
		GameData.AddManaStone(num1);
		component.tripleBoostTime = single;
		component.tripleBoostChk = true;
		component._Item_notice.gameObject.SetActive(true);
		component._Item_notice.NoticeManage(0, 0, num, num1, (int)single, (int)single, (int)single, (BigNumber)0);
		component.windows[4].HideAlternative();
	}

	public static void ResetGold()
	{
		EncryptedPlayerPrefs.SetString("gold_data", ((BigNumber)0).ToStringForSave());
	}
}
