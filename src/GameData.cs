/*
 * Keeps the player's saved progress and currencies (cash, gold, mana stones, floors, keys, boss
 * counters) and some flags in EncryptedPlayerPrefs or PlayerPrefs under fixed "_data" keys. Each
 * static getter reads its key and falls back to a default when the key is missing or holds zero.
 * Each Add or Cost method does a read-modify-write through that getter. Purchase rewards come from
 * bmRew, whose amounts depend on the runtime platform. AddCash_IAP and PackageConsume also find
 * the scene object named "GM" to refresh the cash text, show a notice and hide windows[4].
 */
using UnityEngine;

public class GameData
{
	public static float cashCurrent
	{
		get
		{
			float cash;
			// A missing key and a stored 0 both give 0. A nonzero first read leads to a second
			// read with an explicit default of 0. If that second read returns 0, Application.Quit
			// is called and the getter still returns 0. Otherwise a third read supplies the value.
			if (!EncryptedPlayerPrefs.HasKey("cash_data"))
			{
				cash = 0f;
			}
			else if (EncryptedPlayerPrefs.GetFloat("cash_data") != 0f)
			{
				if (EncryptedPlayerPrefs.GetFloat("cash_data", 0f) == 0f)
				{
					Application.Quit();
					cash = 0f;
				}
				else
				{
					cash = EncryptedPlayerPrefs.GetFloat("cash_data");
				}
			}
			else
			{
				cash = 0f;
			}
			return cash;
		}
	}

	public static bool faceLikeChk
	{
		get
		{
			bool liked;
			// Stored in plain PlayerPrefs, not EncryptedPlayerPrefs. Only a stored 1 counts as
			// true, so a missing key or any other number reads as false.
			if (!PlayerPrefs.HasKey("faceLikeChk_data"))
			{
				liked = false;
			}
			else if (PlayerPrefs.GetInt("faceLikeChk_data") == 1)
			{
				liked = true;
			}
			else
			{
				liked = false;
			}
			return liked;
		}
	}

	public static BigNumber goldCurrent
	{
		get
		{
			BigNumber gold;
			// Gold is saved as a string and parsed by the BigNumber cast on every access. A
			// missing key, an empty string or a negative parsed value all give 0. It uses the same
			// second-read Application.Quit check as cashCurrent.
			if (!EncryptedPlayerPrefs.HasKey("gold_data"))
			{
				gold = 0;
			}
			else if (EncryptedPlayerPrefs.GetString("gold_data").Length != 0)
			{
				if (EncryptedPlayerPrefs.GetString("gold_data", string.Empty) == string.Empty)
				{
					Application.Quit();
					gold = 0;
				}
				else if ((BigNumber)EncryptedPlayerPrefs.GetString("gold_data") >= 0)
				{
					gold = (BigNumber)EncryptedPlayerPrefs.GetString("gold_data");
				}
				else
				{
					gold = 0;
				}
			}
			else
			{
				gold = 0;
			}
			return gold;
		}
	}

	public static int totalFloor
	{
		get
		{
			int total;
			// Unlike the counters below, floors default to 1, and a stored 0 also reads as 1. For
			// example, AddTotalFloor(1) on a fresh save reads 1 and writes 2.
			if (!EncryptedPlayerPrefs.HasKey("totalFloor_data"))
			{
				total = 1;
			}
			else if (EncryptedPlayerPrefs.GetInt("totalFloor_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("totalFloor_data", 0) == 0)
				{
					Application.Quit();
					total = 1;
				}
				else
				{
					total = EncryptedPlayerPrefs.GetInt("totalFloor_data");
				}
			}
			else
			{
				total = 1;
			}
			return total;
		}
	}

	public static int floorCnt
	{
		get
		{
			int count;
			// Same pattern as totalFloor, but the key is "floorNum_data". AddFloor and
			// AddBestFloor read this value.
			if (!EncryptedPlayerPrefs.HasKey("floorNum_data"))
			{
				count = 1;
			}
			else if (EncryptedPlayerPrefs.GetInt("floorNum_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("floorNum_data", 0) == 0)
				{
					Application.Quit();
					count = 1;
				}
				else
				{
					count = EncryptedPlayerPrefs.GetInt("floorNum_data");
				}
			}
			else
			{
				count = 1;
			}
			return count;
		}
	}

	public static int bestFloor
	{
		get
		{
			int best;
			if (!EncryptedPlayerPrefs.HasKey("bestFloor_data"))
			{
				best = 1;
			}
			else if (EncryptedPlayerPrefs.GetInt("bestFloor_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("bestFloor_data", 0) == 0)
				{
					Application.Quit();
					best = 1;
				}
				else
				{
					best = EncryptedPlayerPrefs.GetInt("bestFloor_data");
				}
			}
			else
			{
				best = 1;
			}
			return best;
		}
	}

	public static int bossBuffLv
	{
		get
		{
			int level;
			// This and the later int counters default to 0. They follow the same
			// missing/zero/second-read pattern as the floor getters.
			if (!EncryptedPlayerPrefs.HasKey("bossBuffLv_data"))
			{
				level = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("bossBuffLv_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("bossBuffLv_data", 0) == 0)
				{
					Application.Quit();
					level = 0;
				}
				else
				{
					level = EncryptedPlayerPrefs.GetInt("bossBuffLv_data");
				}
			}
			else
			{
				level = 0;
			}
			return level;
		}
	}

	public static bool jpnChk
	{
		get
		{
			bool jpn;
			// EnableJPNChk writes this flag as 1 or 0. Any stored value other than 1 reads as
			// false.
			if (!PlayerPrefs.HasKey("jpnChk_data"))
			{
				jpn = false;
			}
			else if (PlayerPrefs.GetInt("jpnChk_data") == 1)
			{
				jpn = true;
			}
			else
			{
				jpn = false;
			}
			return jpn;
		}
	}

	public static int manaStoneCurrent
	{
		get
		{
			int stones;
			if (!EncryptedPlayerPrefs.HasKey("manaStone_data"))
			{
				stones = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("manaStone_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("manaStone_data", 0) == 0)
				{
					Application.Quit();
					stones = 0;
				}
				else
				{
					stones = EncryptedPlayerPrefs.GetInt("manaStone_data");
				}
			}
			else
			{
				stones = 0;
			}
			return stones;
		}
	}

	public static int randomCompKey
	{
		get
		{
			int keys;
			if (!EncryptedPlayerPrefs.HasKey("randomCompKey_data"))
			{
				keys = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("randomCompKey_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("randomCompKey_data", 0) == 0)
				{
					Application.Quit();
					keys = 0;
				}
				else
				{
					keys = EncryptedPlayerPrefs.GetInt("randomCompKey_data");
				}
			}
			else
			{
				keys = 0;
			}
			return keys;
		}
	}

	public static int randomRecipeKey
	{
		get
		{
			int keys;
			if (!EncryptedPlayerPrefs.HasKey("randomRecipeKey_data"))
			{
				keys = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("randomRecipeKey_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("randomRecipeKey_data", 0) == 0)
				{
					Application.Quit();
					keys = 0;
				}
				else
				{
					keys = EncryptedPlayerPrefs.GetInt("randomRecipeKey_data");
				}
			}
			else
			{
				keys = 0;
			}
			return keys;
		}
	}

	public static int trueBossKillCnt
	{
		get
		{
			int kills;
			if (!EncryptedPlayerPrefs.HasKey("trueBossKillCnt_data"))
			{
				kills = 0;
			}
			else if (EncryptedPlayerPrefs.GetInt("trueBossKillCnt_data") != 0)
			{
				if (EncryptedPlayerPrefs.GetInt("trueBossKillCnt_data", 0) == 0)
				{
					Application.Quit();
					kills = 0;
				}
				else
				{
					kills = EncryptedPlayerPrefs.GetInt("trueBossKillCnt_data");
				}
			}
			else
			{
				kills = 0;
			}
			return kills;
		}
	}

	public static int bmRew(string _id)
	{
		// Returns the reward amount for a product id, with separate tables for Android and for
		// iPhone/OSXEditor. For example, "CASH_03" gives 1300 on Android and 1190 on iPhone. An
		// unknown id, or any other platform, returns 0.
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
		// Overwrites the stored best floor with the current floorCnt without comparing it to the
		// stored value.
		EncryptedPlayerPrefs.SetInt("bestFloor_data", GameData.floorCnt);
	}

	public static void AddBossBuffLv(int _amount)
	{
		// Like the other Add methods, this adds _amount to the getter's value, so a missing key
		// starts from the getter default. _amount is not checked, so a negative value lowers the
		// counter.
		EncryptedPlayerPrefs.SetInt("bossBuffLv_data", GameData.bossBuffLv + _amount);
	}

	public static void AddCash(int _amount)
	{
		// The int amount is added to the float cash total. The UI text is refreshed by reading
		// cashCurrent again after the write.
		EncryptedPlayerPrefs.SetFloat("cash_data", GameData.cashCurrent + _amount);
		GM.cashUI_Static.text = GameData.cashCurrent.ToString();
	}

	public static void AddCash_IAP(int _amount)
	{
		// Looks up the scene object named "GM" on each call. The notice receives the granted
		// amount as its third argument, and windows[4] is hidden afterwards.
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
		// A zero or negative amount is ignored, so this method can only increase gold.
		if (_amount > 0)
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
		// Gold is deducted only when the current balance covers the amount. Otherwise nothing is
		// written, and because the method returns void the caller gets no sign of the refusal.
		if (_amount <= GameData.goldCurrent)
		{
			EncryptedPlayerPrefs.SetString("gold_data", (GameData.goldCurrent - _amount).ToStringForSave());
		}
	}

	public static void EnableAdRemove()
	{
		// The key has no "_data" suffix, and this class has no getter for it.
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
		// Package_00 grants cash and mana stones of 1100 each on Android and sets tripleBoostTime
		// to 600. Package_01 grants 7000 each and 1800. Each package also sets a buyPackage flag
		// in plain PlayerPrefs.
		if (_packageId == "Package_00")
		{
			if (!component._jpnChk)
			{
				num = GameData.bmRew("Package_00");
				num1 = GameData.bmRew("Package_00");
			}
			else
			{
				// When _jpnChk is set, the amounts are fixed and match the Android table in bmRew,
				// so they do not depend on the platform.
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
		// For an unrecognised id the amounts and boost time stay 0, yet tripleBoostChk is still
		// set and the notice is still shown.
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
		// Writes the save-string form of a BigNumber zero.
		EncryptedPlayerPrefs.SetString("gold_data", ((BigNumber)0).ToStringForSave());
	}
}
