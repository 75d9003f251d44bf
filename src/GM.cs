using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System;

/// <summary>
/// Game manager on the scene object "GM": holds the player's progress, derives every stat from the
/// tables on "IM", builds the floors and mines, runs the boosts, mining and goblins, and saves.
/// </summary>
public class GM : MonoBehaviour
{
	#region build flags
	public bool _jpnChk;
	public bool _freeChk;
	public bool updateQuitChk;
	#endregion

	#region tables (on "IM")
	public Menu_Char _Menu_Char;
	public Char_data _Char_data;
	public IM _IM;
	public ItemStatData _ItemStatData;
	public Enemy_data _Enemy_data;
	public Soldiers _Soldiers;
	public SoldierSkillData _SoldierSkillData;
	public SpecialCrafts _SpecialCrafts;
	public Vill _Vill;
	public Quests _Quests;
	public DailyQuests _DailyQuests;
	public Minerals _Minerals;
	#endregion

	#region scene references
	public LanguageScr _LngScr;
	public Item_notice _Item_notice;
	public AdMediation _AdMediation;
	public AdmobManager _AdmobManager;
	public BuyCashTemScr _BuyCashTemScr;
	public ChestVideoScript _ChestVideoScript;
	public SoldierSpawn _SoldierSpawn;
	public WM _WM3;
	public AddObjManager _AOM;
	public CharsManager _CharsManager;
	public TopBotBtn _TopBotBtn;
	public WalpredoScr _WalpredoScr;
	public GoogleAnalyticsV4 googleAnalytics;

	public PlayerController _PlayerController;
	public CenterLockScript _CenterLockScript;
	public SkillManager _SkillManager;
	public DQScript _DQScript;
	public GPScript _GPScript;
	public ItemPopUp _ItemPopUp;
	public SoldierPopUp _SoldierPopUp;

	public UIWindow[] windows;
	public int windowCnt = 14;
	public bool popActiveChk;
	public GameObject introObj;
	public GameObject _autoRewObj;
	public GameObject compReGetTextObj, reGetTextObj;

	public GameObject goldPool;
	public ObjPoolerScript _damTextPooler, _damEffPooler, _mDieEffPooler, _mStonePooler, _goldTextPooler, _mnrEffPooler;

	/// <summary>Drag component of the main scroll view; LockScroll switches it.</summary>
	public Behaviour _scrollDrag;
	#endregion

	#region HUD
	public static UILabel cashUI_Static;
	public static Transform _goldTransform;

	public UILabel _goldLabel, _cashLabel, _mStoneLabel, _floorLabel;
	public Transform _goldIcon;
	public GameObject _stageMsgObj;
	public UILabel _stageMsgLabel;
	public GameObject _floorEffObj;

	public BigNumber _tempGold = 0;
	public float _tempCash;
	public int _tempMstone;
	public int _tempFloor;
	#endregion

	#region audio
	public AudioSource BgmManager, SfxManager;
	public AudioClip[] sfxClips;
	public AudioClip bgmClip;
	#endregion

	#region floors
	public GameObject dFloorTemplate, mFloorTemplate;
	public Transform floorParent, mineParent;
	public float floorHeight = 300f;

	public GameObject[] dFloorM;
	public GameObject[] mFloorM = new GameObject[0];
	public int leftDgFloor = 3;
	public int floorLimit = 1000;
	public bool followingChk;
	/// <summary>Per floor: 1 once the boss's first-kill mana stones were paid.</summary>
	public int[] mStoneChk = new int[1001];
	/// <summary>Per floor chest state: 0 none, 1 placed, 3 opened.</summary>
	public int[] chest01Chk = new int[1001];
	public int[] chest02Chk = new int[1001];
	public int[] manaFloor = new int[] { 10, 50, 100, 200 };
	#endregion

	#region enemies
	public float mHp1st = 5f;
	public float mAtkX = 0.1f;
	public int mLevelX = 1;
	public float bossX = 5f;
	public float enemyRT = 3f;
	public int mHealTime = 3;
	public BigNumber _enemyGold = 0;
	public BigNumber _enemyHp = 0;
	public int[] truebossTierData = new int[] { 1, 3, 6, 10, 15, 21, 28, 36, 45, 55 };
	public int trueBossTierMaxData = 10;
	#endregion

	#region combo
	public float comboAmount;
	public float comboMax = 30f;
	public float comboX = 1f;
	public float comboTime = 6f;
	public bool barrierChk;
	#endregion

	#region character
	public BigNumber[] charCost = new BigNumber[9];
	public int[] charLevLim = new int[9];
	public BigNumber userAttack = 0;
	public float userNDResearch;
	public int userMiner;
	public int userStorage;
	public int[] storageCap = new int[1];
	public int[] subStorageCap = new int[1];
	public float[] userSkillA = new float[4];
	public float[] userSkillB = new float[4];
	public int[] skillUnlockNum = new int[] { 3, 6, 10, 15 };
	#endregion

	#region active skills
	public bool[] skillActiveChk = new bool[4];
	public bool[] coolChk = new bool[] { true, true, true, true };
	public float[] leftSkillTime = new float[4];
	public float[] skillTime = new float[4];
	public float[] leftCoolTime = new float[4];
	public float[] skillCool = new float[4];
	#endregion

	#region soldiers
	public int[] soldierLevList = new int[10];
	public int[] sEvolutionList = new int[10];
	public int[] soldierRetireList = new int[10];
	public BigNumber[] sATK = new BigNumber[10];
	public BigNumber[] sHPMax = new BigNumber[10];
	public BigNumber[] sCOST = new BigNumber[10];
	public float[] sMOV = new float[10];
	public float[] sRT = new float[10];
	public float[] sDEF = new float[10];
	public int[] sSkillCnt = new int[10];
	/// <summary>Despite the name, each holds the SoldierSkill ID in that slot (0 = none).</summary>
	public int[] sSkillTier01 = new int[10], sSkillTier02 = new int[10], sSkillTier03 = new int[10], sSkillTier04 = new int[10], sSkillTier05 = new int[10];
	public int[] soldierSkillLev = new int[] { 10, 50, 100, 300, 600 };
	public float sSkill04Total;
	public float limitVelocity = 0.6f;
	public int tempSoldierId;
	#endregion

	#region items
	/// <summary>Number of item types (weapon, ear, nose, eye, mouth).</summary>
	public int itemTierCnt = 5;
	public int[] itemTypeID = new int[5];
	public int[] itemTypeTier = new int[5];
	public int[] itemTypeLev = new int[5];
	public int[] recipeTypeID = new int[5];
	public int[] recipeTypeTier = new int[5];
	public float[] wStat = new float[5];
	public float[] wAtk = new float[5];
	public float[] wRecStat = new float[5];
	public float[] wRecAtk = new float[5];
	public float wCriTotal;
	public float wCriDamTotal;
	public float wLifeStealTotal;
	public int[] tierCash = new int[] { 50, 100, 200, 400, 800 };
	public int tempItemId;
	public int[] getRecipeCost = new int[] { 10, 20, 30, 40, 50 };
	public int getRcpCostX;
	public int getCompCost = 100;
	public int[] sCraftLev = new int[10];
	#endregion

	#region pickaxes and mining
	public int[] userPickAx = new int[8];
	public float[] pickAxStatList = new float[8];
	public int pickAxEquipNum;
	public float pickAxSpeed = 1f;
	public int pickAxCnt = 1;
	public int sumStorage;
	public float magicMineGetX = 100f;
	public int redMinerChk;
	public float redMinerLeftTime;
	#endregion

	#region quests and records
	public int[] questID = new int[3];
	public int[] questPrs = new int[9];
	public int[] compChk = new int[9];
	public int[] questCompChk = new int[17];
	public bool loadQuestChk;
	/// <summary>yyyyMMdd of the last daily reset; 0 = never.</summary>
	public double lastDay;
	public int[] archiveData = new int[18];
	public string[] archiveName = new string[18];
	#endregion

	#region shop, ads, boosts
	public int[] shopPay = new int[] { 0, 0, 50, 200, 0, 100, 100, 0, 0, 0, 0, 0, 0, 0, 500, 100 };
	public BigNumber[] rewList = new BigNumber[5];
	public int[] adCoolChk = new int[2];
	public float[] adCoolLeftTime = new float[2];
	public float adCoolTime = 300f;
	public int autoAtkChk;
	public float autoAtkLeftTime;
	public int goldBoostChk;
	public float goldBoostLeftTime;
	public bool tripleBoostChk;
	public float tripleBoostTime;
	public double lastDayShare;
	#endregion

	const float AutoAttackInterval = 0.3f;
	const float GoblinInterval = 40f;
	const float SaveInterval = 30f;
	const int MaxGoblins = 3;

	float _autoAtkTimer;
	float _mineTimer;
	float _goblinTimer;
	float _saveTimer;
	bool _started;
	Coroutine _stageMsgCo;

	static readonly CultureInfo _inv = CultureInfo.InvariantCulture;

	// ---- lifecycle ----

	void Awake()
	{
		cashUI_Static = _cashLabel;
		_goldTransform = _goldIcon;
		GameData.EnableJPNChk(_jpnChk);

		AllocateArrays();
		LoadData();
		LoadQuest();

		if (TablesReady())
		{
			DeriveAll();
		}
		UIRefresh();
	}

	void Start()
	{
		DeriveAll();
		ArchiveInfo();
		UIRefresh();

		RebuildFloors();

		if (_AOM != null)
		{
			_AOM.StorSpr();
			_AOM.SubStorSpr();
		}
		if (_CharsManager != null)
		{
			_CharsManager.CharsActive();
		}
		SpawnSoldiers();
		StartCoroutine(DelayedPickInfo());

		if (_SkillManager != null)
		{
			_SkillManager.SkillManagerUpdate();
		}
		if (_DQScript != null)
		{
			_DQScript.QuestResetManager();
		}
		ShopRewUpdate();
		UIRefresh();

		if (BgmManager != null)
		{
			if (bgmClip != null)
			{
				BgmManager.clip = bgmClip;
			}
			BgmManager.Play();
		}

		// First launch: the intro plays once.
		if (!PlayerPrefs.HasKey("firstPlay_data"))
		{
			if (introObj != null)
			{
				introObj.SetActive(true);
			}
			PlayerPrefs.SetInt("firstPlay_data", 1);
		}

		// Without PlayFab (JP build) nothing else opens the offline reward.
		if (_jpnChk && _autoRewObj != null)
		{
			_autoRewObj.SetActive(true);
		}
		_started = true;
	}

	void Update()
	{
		float dt = Time.deltaTime;

		if (tripleBoostChk)
		{
			tripleBoostChk = false;
			GoldBoost(tripleBoostTime);
			AutoAttack(tripleBoostTime);
			RedMiner(tripleBoostTime);
		}

		AdCoolCount(dt);
		BoostCount(dt);

		// A forced-update quit stops the game's own activity; saving still works.
		if (!updateQuitChk && _started)
		{
			AutoAttackTick(dt);
			MiningTick(dt);
			GoblinTick(dt);
		}

		_saveTimer += dt;
		if (_saveTimer >= SaveInterval)
		{
			_saveTimer = 0f;
			SaveData();
			SaveQuest();
		}
	}

	void OnApplicationQuit()
	{
		SaveOnLeave();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveOnLeave();
		}
	}

	void SaveOnLeave()
	{
		PlayerPrefs.SetString("lastDate_data", DateTime.UtcNow.ToString("yyyyMMddHHmmss", _inv));
		SaveQuest();
		SaveData();
	}

	/// <summary>
	/// Arrays the boards read from their OnEnable must hold values before GM.Start.
	/// </summary>
	void AllocateArrays()
	{
		if (_Menu_Char != null && (_Menu_Char.menuLevList == null || _Menu_Char.menuLevList.Length < 9))
		{
			_Menu_Char.menuLevList = new int[9];
		}
		if (_Minerals != null && (_Minerals.userMineral == null || _Minerals.userMineral.Length < 13))
		{
			_Minerals.userMineral = new int[13];
		}
		if (dFloorM == null)
		{
			dFloorM = new GameObject[0];
		}
		if (mFloorM == null)
		{
			mFloorM = new GameObject[0];
		}
		if (mStoneChk == null || mStoneChk.Length < floorLimit + 1)
		{
			Array.Resize(ref mStoneChk, floorLimit + 1);
		}
		if (chest01Chk == null || chest01Chk.Length < floorLimit + 1)
		{
			Array.Resize(ref chest01Chk, floorLimit + 1);
		}
		if (chest02Chk == null || chest02Chk.Length < floorLimit + 1)
		{
			Array.Resize(ref chest02Chk, floorLimit + 1);
		}
		for (int i = 0; i < archiveName.Length; i++)
		{
			if (archiveName[i] == null)
			{
				archiveName[i] = string.Empty;
			}
		}
	}

	bool TablesReady()
	{
		return _Menu_Char != null && _Menu_Char.Menu_CharList.Count > 0
			&& _Char_data != null && _Char_data.CharDataList.Count > 0
			&& _IM != null && _IM.Item_CraftList.Count > 0
			&& _ItemStatData != null && _ItemStatData.ItemStatList.Count > 0
			&& _Soldiers != null && _Soldiers.SoldierDataList.Count > 0
			&& _SoldierSkillData != null && _SoldierSkillData.SoldierSkillList.Count > 0
			&& _Vill != null && _Vill.Vill_UpgradeList.Count > 0
			&& _SpecialCrafts != null && _SpecialCrafts.SpecialCraftList.Count > 0;
	}

	/// <summary>Every value that follows from the saved levels and the tables.</summary>
	void DeriveAll()
	{
		PickAxStatUpdate();
		WStat();
		CharRefresh();
		ShopRewUpdate();
	}

	// ---- save / load ----

	/// <summary>Writes all progress GM owns; GameData stores the currencies itself.</summary>
	public void SaveData()
	{
		if (_Menu_Char != null)
		{
			SaveInts("menuLevList", _Menu_Char.menuLevList);
		}
		if (_Minerals != null)
		{
			SaveInts("userMineral", _Minerals.userMineral);
		}
		SaveInts("soldierLevList", soldierLevList);
		SaveInts("sEvolutionList", sEvolutionList);
		SaveInts("soldierRetireList", soldierRetireList);
		SaveInts("sSkillTier01", sSkillTier01);
		SaveInts("sSkillTier02", sSkillTier02);
		SaveInts("sSkillTier03", sSkillTier03);
		SaveInts("sSkillTier04", sSkillTier04);
		SaveInts("sSkillTier05", sSkillTier05);
		SaveInts("itemTypeID", itemTypeID);
		SaveInts("itemTypeTier", itemTypeTier);
		SaveInts("itemTypeLev", itemTypeLev);
		SaveInts("recipeTypeID", recipeTypeID);
		SaveInts("recipeTypeTier", recipeTypeTier);
		SaveInts("userPickAx", userPickAx);
		EncryptedPlayerPrefs.SetInt("pickAxEquipNum_data", pickAxEquipNum);
		EncryptedPlayerPrefs.SetInt("pickAxCnt_data", pickAxCnt);
		SaveInts("sCraftLev", sCraftLev);
		SaveInts("mStoneChk", mStoneChk);
		SaveInts("chest01Chk", chest01Chk);
		SaveInts("chest02Chk", chest02Chk);
		SaveInts("archiveData", archiveData);
		EncryptedPlayerPrefs.SetInt("getRcpCostX_data", getRcpCostX);
		EncryptedPlayerPrefs.SetString("lastDayShare_data", lastDayShare.ToString("R", _inv));
		EncryptedPlayerPrefs.SetFloat("goldBoostLeftTime_data", goldBoostChk == 1 ? goldBoostLeftTime : 0f);
		EncryptedPlayerPrefs.SetFloat("autoAtkLeftTime_data", autoAtkChk == 1 ? autoAtkLeftTime : 0f);
		EncryptedPlayerPrefs.SetFloat("redMinerLeftTime_data", redMinerChk == 1 ? redMinerLeftTime : 0f);
		float[] adLeft = new float[adCoolLeftTime.Length];
		for (int i = 0; i < adLeft.Length; i++)
		{
			adLeft[i] = adCoolChk[i] == 1 ? adCoolLeftTime[i] : 0f;
		}
		SaveFloats("adCoolLeftTime", adLeft);
		float[] coolLeft = new float[leftCoolTime.Length];
		for (int i = 0; i < coolLeft.Length; i++)
		{
			// A skill still running is saved as cooling from its full cooldown.
			coolLeft[i] = skillActiveChk[i] ? skillCool[i] : (coolChk[i] ? 0f : leftCoolTime[i]);
		}
		SaveFloats("leftCoolTime", coolLeft);
		EncryptedPlayerPrefs.SetString("_enemyGold_data", _enemyGold.ToStringForSave());
		EncryptedPlayerPrefs.SetString("_enemyHp_data", _enemyHp.ToStringForSave());
		PlayerPrefs.Save();
		// The offline reward pays and then only asks for a save: the HUD and the stored sum follow here.
		UIRefresh();
	}

	void LoadData()
	{
		if (_Menu_Char != null)
		{
			if (EncryptedPlayerPrefs.HasKey("menuLevList_data"))
			{
				LoadInts("menuLevList", _Menu_Char.menuLevList);
			}
			else
			{
				int[] first = new int[] { 1, 0, 1, 1, 1, 1, 1, 1, 0 };
				for (int i = 0; i < first.Length && i < _Menu_Char.menuLevList.Length; i++)
				{
					_Menu_Char.menuLevList[i] = first[i];
				}
			}
			// The storage level starts at 1 (its craft row is 499 + level).
			if (_Menu_Char.menuLevList[3] < 1)
			{
				_Menu_Char.menuLevList[3] = 1;
			}
		}
		if (_Minerals != null)
		{
			LoadInts("userMineral", _Minerals.userMineral);
		}
		LoadInts("soldierLevList", soldierLevList);
		LoadInts("sEvolutionList", sEvolutionList);
		LoadInts("soldierRetireList", soldierRetireList);
		LoadInts("sSkillTier01", sSkillTier01);
		LoadInts("sSkillTier02", sSkillTier02);
		LoadInts("sSkillTier03", sSkillTier03);
		LoadInts("sSkillTier04", sSkillTier04);
		LoadInts("sSkillTier05", sSkillTier05);
		LoadInts("itemTypeID", itemTypeID);
		LoadInts("itemTypeTier", itemTypeTier);
		LoadInts("itemTypeLev", itemTypeLev);
		LoadInts("recipeTypeID", recipeTypeID);
		LoadInts("recipeTypeTier", recipeTypeTier);

		if (EncryptedPlayerPrefs.HasKey("userPickAx_data"))
		{
			LoadInts("userPickAx", userPickAx);
			pickAxEquipNum = Math.Clamp(EncryptedPlayerPrefs.GetInt("pickAxEquipNum_data", 0), 0, userPickAx.Length - 1);
			pickAxCnt = EncryptedPlayerPrefs.GetInt("pickAxCnt_data", 1);
		}
		else
		{
			// A new player holds the first pickaxe, equipped.
			userPickAx[0] = 3;
			pickAxEquipNum = 0;
			pickAxCnt = 1;
		}

		LoadInts("sCraftLev", sCraftLev);
		LoadInts("mStoneChk", mStoneChk);
		LoadInts("chest01Chk", chest01Chk);
		LoadInts("chest02Chk", chest02Chk);
		LoadInts("archiveData", archiveData);
		getRcpCostX = Math.Clamp(EncryptedPlayerPrefs.GetInt("getRcpCostX_data", 0), 0, getRecipeCost.Length - 1);
		lastDayShare = LoadDouble("lastDayShare_data", 0);

		goldBoostLeftTime = EncryptedPlayerPrefs.GetFloat("goldBoostLeftTime_data", 0f);
		goldBoostChk = goldBoostLeftTime > 0f ? 1 : 0;
		autoAtkLeftTime = EncryptedPlayerPrefs.GetFloat("autoAtkLeftTime_data", 0f);
		autoAtkChk = autoAtkLeftTime > 0f ? 1 : 0;
		redMinerLeftTime = EncryptedPlayerPrefs.GetFloat("redMinerLeftTime_data", 0f);
		redMinerChk = redMinerLeftTime > 0f ? 1 : 0;

		LoadFloats("adCoolLeftTime", adCoolLeftTime);
		for (int i = 0; i < adCoolChk.Length; i++)
		{
			adCoolChk[i] = adCoolLeftTime[i] > 0f ? 1 : 0;
		}
		LoadFloats("leftCoolTime", leftCoolTime);
		for (int i = 0; i < coolChk.Length; i++)
		{
			skillActiveChk[i] = false;
			coolChk[i] = leftCoolTime[i] <= 0f;
		}

		_enemyGold = LoadBig("_enemyGold_data");
		_enemyHp = LoadBig("_enemyHp_data");

		for (int i = 1; i < questCompChk.Length; i++)
		{
			questCompChk[i] = PlayerPrefs.GetInt("questCompChk" + i.ToString("N0"), 0);
		}
	}

	/// <summary>Persists today's daily quests, their progress and claims.</summary>
	public void SaveQuest()
	{
		SaveInts("questID", questID);
		SaveInts("questPrs", questPrs);
		SaveInts("compChk", compChk);
		EncryptedPlayerPrefs.SetString("lastDay_data", lastDay.ToString("R", _inv));
		PlayerPrefs.Save();
	}

	public void LoadQuest()
	{
		LoadInts("questID", questID);
		LoadInts("questPrs", questPrs);
		LoadInts("compChk", compChk);
		lastDay = LoadDouble("lastDay_data", 0);
		loadQuestChk = true;
	}

	static void SaveInts(string name, int[] arr)
	{
		if (arr == null)
		{
			return;
		}
		string[] parts = new string[arr.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			parts[i] = arr[i].ToString(_inv);
		}
		EncryptedPlayerPrefs.SetString(name + "_data", string.Join(",", parts));
	}

	static void SaveFloats(string name, float[] arr)
	{
		string[] parts = new string[arr.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			parts[i] = arr[i].ToString("R", _inv);
		}
		EncryptedPlayerPrefs.SetString(name + "_data", string.Join(",", parts));
	}

	/// <summary>Fills arr from the saved list; a missing or tampered key leaves arr unchanged.</summary>
	static void LoadInts(string name, int[] arr)
	{
		string s = EncryptedPlayerPrefs.GetString(name + "_data", string.Empty);
		if (arr == null || s.Length == 0)
		{
			return;
		}
		string[] parts = s.Split(',');
		for (int i = 0; i < parts.Length && i < arr.Length; i++)
		{
			int v;
			if (int.TryParse(parts[i], NumberStyles.Integer, _inv, out v))
			{
				arr[i] = v;
			}
		}
	}

	static void LoadFloats(string name, float[] arr)
	{
		string s = EncryptedPlayerPrefs.GetString(name + "_data", string.Empty);
		if (s.Length == 0)
		{
			return;
		}
		string[] parts = s.Split(',');
		for (int i = 0; i < parts.Length && i < arr.Length; i++)
		{
			float v;
			if (float.TryParse(parts[i], NumberStyles.Float, _inv, out v))
			{
				arr[i] = v;
			}
		}
	}

	static double LoadDouble(string key, double def)
	{
		double v;
		string s = EncryptedPlayerPrefs.GetString(key, string.Empty);
		if (s.Length > 0 && double.TryParse(s, NumberStyles.Float, _inv, out v))
		{
			return v;
		}
		return def;
	}

	static BigNumber LoadBig(string key)
	{
		string s = EncryptedPlayerPrefs.GetString(key, string.Empty);
		if (s.Length == 0)
		{
			return 0;
		}
		return (BigNumber)s;
	}

	// ---- HUD and UI ----

	/// <summary>Refreshes the cached currencies the boards compare against, and the HUD labels.</summary>
	public void UIRefresh()
	{
		_tempGold = GameData.goldCurrent;
		_tempCash = GameData.cashCurrent;
		_tempMstone = GameData.manaStoneCurrent;
		_tempFloor = GameData.floorCnt;
		sumStorage = SumMinerals();

		if (_goldLabel != null)
		{
			_goldLabel.text = _tempGold.ToString();
		}
		if (_cashLabel != null)
		{
			_cashLabel.text = _tempCash.ToString();
		}
		if (_mStoneLabel != null)
		{
			_mStoneLabel.text = _tempMstone.ToString();
		}
		if (_floorLabel != null)
		{
			_floorLabel.text = "B" + _tempFloor;
		}
	}

	int SumMinerals()
	{
		int sum = 0;
		if (_Minerals != null && _Minerals.userMineral != null)
		{
			for (int i = 0; i < _Minerals.userMineral.Length; i++)
			{
				sum += _Minerals.userMineral[i];
			}
		}
		return sum;
	}

	/// <summary>Hides every UI window (ids 1..13); the forced-update window is never touched.</summary>
	public void CloseUIWindows()
	{
		if (windows == null)
		{
			return;
		}
		for (int i = 0; i < windows.Length; i++)
		{
			if (windows[i] != null)
			{
				windows[i].HideAlternative();
			}
		}
	}

	/// <summary>1 locks the main scroll view, 0 unlocks it.</summary>
	public void LockScroll(int on)
	{
		if (_scrollDrag != null)
		{
			_scrollDrag.enabled = on == 0;
		}
	}

	/// <summary>
	/// Floating "+amount" at the HUD counter of that currency: 0 cash, 1 gold, 2 mana stone.
	/// Mana stones shown here are counted as gained.
	/// </summary>
	public void RewText(int kind, int amount)
	{
		if (kind == 2)
		{
			archiveData[2] += amount;
		}
		if (_goldTextPooler == null)
		{
			return;
		}
		GameObject t = _goldTextPooler.GetPooledObject();
		if (t == null)
		{
			return;
		}
		DamTextScript d = t.GetComponent<DamTextScript>();
		if (d != null && d._text != null)
		{
			d._text.text = "+" + amount.ToString("N0");
		}
		UILabel anchor = kind == 0 ? _cashLabel : (kind == 2 ? _mStoneLabel : _goldLabel);
		if (goldPool != null)
		{
			t.transform.parent = goldPool.transform;
		}
		if (anchor != null)
		{
			t.transform.position = anchor.transform.position;
		}
		t.transform.localScale = new Vector3(1f, 1f, 1f);
		t.SetActive(true);
	}

	/// <summary>Localized record names, indexed like archiveData.</summary>
	public void ArchiveInfo()
	{
		if (_LngScr == null)
		{
			return;
		}
		for (int i = 0; i < archiveName.Length; i++)
		{
			archiveName[i] = _LngScr.LocalTextDataList(370 + i);
		}
	}

	public void SfxPlay(int idx)
	{
		if (SfxManager != null && sfxClips != null && idx >= 0 && idx < sfxClips.Length && sfxClips[idx] != null)
		{
			SfxManager.PlayOneShot(sfxClips[idx]);
		}
	}

	public void BtnSound()
	{
		SfxPlay(4);
	}

	/// <summary>Submits the thrown-weapon damage to the "ranking" leaderboard.</summary>
	void WeaponRankUpdate()
	{
		UM_GameServiceManager gs = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance;
		if (gs.IsConnected)
		{
			gs.SubmitScore("ranking", (long)(double)userAttack);
		}
	}

	// ---- character ----

	Menu_Char.MenuChar MenuRow(int id)
	{
		Menu_Char.MenuChar row;
		if (_Menu_Char != null && _Menu_Char.Menu_CharList.TryGetValue(id, out row))
		{
			return row;
		}
		return new Menu_Char.MenuChar();
	}

	int MenuLev(int idx)
	{
		if (_Menu_Char == null || _Menu_Char.menuLevList == null || idx >= _Menu_Char.menuLevList.Length)
		{
			return 0;
		}
		return _Menu_Char.menuLevList[idx];
	}

	/// <summary>Price growth for level L: the Char_data row with the largest level not above L.</summary>
	double CostGrowth(int lev)
	{
		double x = 1.0;
		int best = int.MinValue;
		if (_Char_data != null)
		{
			foreach (Char_data.CharData row in _Char_data.CharDataList.Values)
			{
				if (row.level <= lev && row.level > best)
				{
					best = row.level;
					x = row.costX;
				}
			}
		}
		return x;
	}

	/// <summary>Price of Board_Char row id (1..9) at level L: cash rows 2 and 9 grow linearly.</summary>
	BigNumber CharPrice(int id, int lev)
	{
		Menu_Char.MenuChar row = MenuRow(id);
		if (id == 2 || id == 9)
		{
			return row.COST_X * (lev + 1);
		}
		return BigPow(row.COST_X, CostGrowth(lev), lev);
	}

	/// <summary>baseVal * growth^exp without overflowing a double on the way.</summary>
	static BigNumber BigPow(double baseVal, double growth, int exp)
	{
		BigNumber result = baseVal;
		const int chunk = 200;
		while (exp > 0)
		{
			int step = exp > chunk ? chunk : exp;
			result = result * Math.Pow(growth, step);
			exp -= step;
		}
		return result;
	}

	/// <summary>Recomputes everything derived from Menu_Char levels, then the player's attack.</summary>
	void CharRefresh()
	{
		for (int i = 0; i < charLevLim.Length; i++)
		{
			charLevLim[i] = (int)MenuRow(i + 1).LEV_LIMIT;
		}

		int storLevels = charLevLim[3];
		if (storLevels <= 0 && _Vill != null)
		{
			storLevels = _Vill.Vill_UpgradeList.Count;
		}
		storageCap = new int[Math.Max(1, storLevels)];
		for (int k = 0; k < storageCap.Length; k++)
		{
			Vill.Upgrade up;
			if (_Vill != null && _Vill.Vill_UpgradeList.TryGetValue(k + 1, out up))
			{
				storageCap[k] = up.CAPACITY;
			}
		}
		subStorageCap = new int[Math.Max(0, charLevLim[8]) + 1];
		double subX = MenuRow(9).STORAGE_X;
		for (int l = 0; l < subStorageCap.Length; l++)
		{
			subStorageCap[l] = (int)(l * subX);
		}

		userNDResearch = 0.1f * MenuLev(1);
		userMiner = MenuLev(2);
		userStorage = storageCap[Math.Clamp(MenuLev(3) - 1, 0, storageCap.Length - 1)]
			+ subStorageCap[Math.Clamp(MenuLev(8), 0, subStorageCap.Length - 1)];

		for (int k = 0; k < 4; k++)
		{
			Menu_Char.MenuChar row = MenuRow(5 + k);
			int lev = MenuLev(4 + k);
			userSkillA[k] = (float)(row.CHAR_X + row.SKILL_X * (lev - 1));
			userSkillB[k] = (float)(row.BAG_X + row.MINER_X * (lev - 1));
			skillTime[k] = (float)row.TIME_X;
			skillCool[k] = (float)row.STORAGE_X;
		}

		for (int i = 0; i < charCost.Length; i++)
		{
			charCost[i] = CharPrice(i + 1, MenuLev(i));
		}
		Player1stCalcul();

		// Open hero boards follow (the cash confirm window redraws its board before this runs).
		if (windows != null && windows.Length > 0 && windows[0] != null)
		{
			foreach (Board_Char b in windows[0].gameObject.GetComponentsInChildren<Board_Char>())
			{
				b.BoardUpdate();
			}
		}
	}

	/// <summary>
	/// Board_Char's 10x/100x loops call this before each level-up: every price moves to the next
	/// level.
	/// </summary>
	public void CharCostCalcul()
	{
		for (int i = 0; i < charCost.Length; i++)
		{
			charCost[i] = CharPrice(i + 1, MenuLev(i) + 1);
		}
	}

	/// <summary>Thrown-weapon damage from the attack level, equipment, ND research, boss buff and skins.</summary>
	public void Player1stCalcul()
	{
		float atkSum = 0f;
		for (int i = 0; i < wAtk.Length; i++)
		{
			atkSum += wAtk[i];
		}
		double atk = MenuRow(1).CHAR_X * MenuLev(0)
			* (1.0 + atkSum)
			* (1.0 + wStat[4])
			* (1.0 + userNDResearch)
			* (1.0 + TrueBossBuff(GameData.bossBuffLv) / 100.0)
			* (1.0 + SkinBonus());
		userAttack = atk;
		AllSoldierStat();
	}

	/// <summary>Attack bonus of the weapon-skin special crafts 1..4.</summary>
	float SkinBonus()
	{
		float bonus = 0f;
		for (int k = 1; k <= 4; k++)
		{
			bonus += sCraftLev[k - 1] * SpecialCraftStat(k);
		}
		return bonus;
	}

	float SpecialCraftStat(int id)
	{
		SpecialCrafts.SpecialCraft sc;
		if (_SpecialCrafts != null && _SpecialCrafts.SpecialCraftList.TryGetValue(id, out sc))
		{
			return sc.stat;
		}
		return 0f;
	}

	/// <summary>Miners per mine floor follow the miner level; every mine shows its miners again.</summary>
	public void MinerManager()
	{
		userMiner = MenuLev(2);
		for (int i = 0; i < mFloorM.Length; i++)
		{
			if (MineReady(mFloorM[i]))
			{
				mFloorM[i].SendMessage("MinerChk");
			}
		}
		StartCoroutine(DelayedPickInfo());
	}

	/// <summary>Premium ND research: one more research level, within its limit.</summary>
	public void PremiumNDActive()
	{
		if (_Menu_Char != null && _Menu_Char.menuLevList[1] < charLevLim[1])
		{
			_Menu_Char.menuLevList[1]++;
		}
		CharRefresh();
	}

	// ---- active skills ----

	void SkillActive(int id)
	{
		skillActiveChk[id] = true;
		coolChk[id] = false;
		leftSkillTime[id] = skillTime[id];
		leftCoolTime[id] = skillCool[id];
		archiveData[4]++;
		SfxPlay(6);
	}

	/// <summary>Ends the cooldown of every skill that is not running.</summary>
	public void SkillReset()
	{
		for (int i = 0; i < coolChk.Length; i++)
		{
			if (!skillActiveChk[i])
			{
				coolChk[i] = true;
				leftCoolTime[i] = 0f;
			}
		}
		SkillCoolingCnt();
	}

	/// <summary>The shop's skill reset costs 50 cash per skill cooling down; 0 = nothing to reset.</summary>
	public void SkillCoolingCnt()
	{
		int cnt = 0;
		for (int i = 0; i < coolChk.Length; i++)
		{
			if (!coolChk[i] && !skillActiveChk[i])
			{
				cnt++;
			}
		}
		shopPay[7] = 50 * cnt;
	}

	// ---- soldiers ----

	void AllSoldierStat()
	{
		for (int i = 0; i < soldierLevList.Length; i++)
		{
			SoldierStat(i + 1);
		}
	}

	/// <summary>
	/// Stats of soldier sID (1-based) from its level, evolution, slot skills, equipment and the
	/// boss buff. Slots opened by the level get a random skill.
	/// </summary>
	public void SoldierStat(int sID)
	{
		int i = sID - 1;
		Soldiers.SoldierData row;
		if (_Soldiers == null || i < 0 || i >= soldierLevList.Length || !_Soldiers.SoldierDataList.TryGetValue(sID, out row))
		{
			return;
		}
		int lev = soldierLevList[i];
		int shownLev = Math.Max(lev, 1) - sEvolutionList[i] * 1000;

		int slots = 0;
		if (lev > 0)
		{
			for (int k = 0; k < soldierSkillLev.Length; k++)
			{
				if (shownLev >= soldierSkillLev[k])
				{
					slots++;
				}
			}
		}
		sSkillCnt[i] = slots;
		for (int k = 0; k < slots; k++)
		{
			if (SlotSkill(k, i) == 0)
			{
				SetSlotSkill(k, i, RandomSoldierSkill());
			}
		}

		float atkS = 0f, hpS = 0f, movS = 0f, rtS = 0f, defS = 0f;
		for (int k = 0; k < slots; k++)
		{
			int id = SlotSkill(k, i);
			float v = SkillValue(id, k);
			switch (id)
			{
				case 1:
				case 7:
					atkS += v;
					break;
				case 2:
				case 8:
					hpS += v;
					break;
				case 3:
					movS += v;
					break;
				case 5:
					rtS += v;
					break;
				case 6:
					defS += v;
					break;
			}
		}

		int l1 = Math.Max(lev, 1) - 1;
		double evo = Math.Pow(2, sEvolutionList[i]);
		double buff = 1.0 + TrueBossBuff(GameData.bossBuffLv) / 100.0;
		sATK[i] = row.sATK * (1.0 + row.addATK * l1) * evo * (1.0 + atkS) * buff;
		sHPMax[i] = row.sHPMax * (1.0 + row.addHP * l1) * evo * (1.0 + hpS) * buff;
		sMOV[i] = (float)(row.MOV * (1.0 + movS));
		sRT[i] = (float)(row.RT * (1.0 - rtS));
		sDEF[i] = wStat[2] * 100f + defS * 100f;
		sCOST[i] = BigPow(row.sCOST, 1.0 + row.addCOST, lev);

		sSkill04Total = GoldSkillTotal();
	}

	/// <summary>Price of the level after the current one; Board_S calls it before each level-up.</summary>
	public void SoldierCost(int sID)
	{
		int i = sID - 1;
		Soldiers.SoldierData row;
		if (_Soldiers == null || !_Soldiers.SoldierDataList.TryGetValue(sID, out row))
		{
			return;
		}
		sCOST[i] = BigPow(row.sCOST, 1.0 + row.addCOST, soldierLevList[i] + 1);
	}

	/// <summary>Re-rolls the skills of every open slot of soldier idx0 (0-based).</summary>
	public void SoldierSkillChange(int idx0)
	{
		for (int k = 0; k < sSkillCnt[idx0]; k++)
		{
			SetSlotSkill(k, idx0, RandomSoldierSkill());
		}
		SoldierStat(idx0 + 1);
	}

	public string SSkillName(int skillId)
	{
		return _LngScr.LocalTextDataList(360 + skillId);
	}

	void SoldierPopUpActive(int sID)
	{
		if (_SoldierPopUp == null)
		{
			return;
		}
		_SoldierPopUp.gameObject.SetActive(true);
		_SoldierPopUp.gameObject.SendMessage("PopUpActive", sID);
	}

	/// <summary>Gold bonus of SoldierSkill 4 summed over every hired soldier.</summary>
	float GoldSkillTotal()
	{
		float total = 0f;
		for (int i = 0; i < soldierLevList.Length; i++)
		{
			if (soldierLevList[i] <= 0)
			{
				continue;
			}
			for (int k = 0; k < sSkillCnt[i]; k++)
			{
				if (SlotSkill(k, i) == 4)
				{
					total += SkillValue(4, k);
				}
			}
		}
		return total;
	}

	int SlotSkill(int slot, int i)
	{
		switch (slot)
		{
			case 0: return sSkillTier01[i];
			case 1: return sSkillTier02[i];
			case 2: return sSkillTier03[i];
			case 3: return sSkillTier04[i];
			default: return sSkillTier05[i];
		}
	}

	void SetSlotSkill(int slot, int i, int id)
	{
		switch (slot)
		{
			case 0: sSkillTier01[i] = id; break;
			case 1: sSkillTier02[i] = id; break;
			case 2: sSkillTier03[i] = id; break;
			case 3: sSkillTier04[i] = id; break;
			default: sSkillTier05[i] = id; break;
		}
	}

	/// <summary>Value of skill id in slot k: slot k uses the skill's tier k+1 column.</summary>
	float SkillValue(int id, int slot)
	{
		SoldierSkillData.SoldierSkill s;
		if (_SoldierSkillData == null || !_SoldierSkillData.SoldierSkillList.TryGetValue(id, out s))
		{
			return 0f;
		}
		switch (slot)
		{
			case 0: return s.tier1;
			case 1: return s.tier2;
			case 2: return s.tier3;
			case 3: return s.tier4;
			default: return s.tier5;
		}
	}

	int RandomSoldierSkill()
	{
		List<int> ids = new List<int>();
		if (_SoldierSkillData != null)
		{
			foreach (int id in _SoldierSkillData.SoldierSkillList.Keys)
			{
				if (id > 0)
				{
					ids.Add(id);
				}
			}
		}
		if (ids.Count == 0)
		{
			return 0;
		}
		return ids[UnityEngine.Random.Range(0, ids.Count)];
	}

	void SpawnSoldiers()
	{
		if (_SoldierSpawn == null)
		{
			return;
		}
		for (int i = 0; i < soldierLevList.Length; i++)
		{
			if (soldierLevList[i] > 0 && soldierRetireList[i] == 0)
			{
				_SoldierSpawn.SendMessage("Spawn", i + 1);
			}
		}
	}

	// ---- items ----

	/// <summary>
	/// Bonuses of the owned item and the recipe preview per type, the weapon totals, then the
	/// player and soldiers that use them.
	/// </summary>
	void WStat()
	{
		for (int t = 0; t < itemTierCnt; t++)
		{
			ItemBonus(itemTypeID[t], t, out wStat[t], out wAtk[t]);
			ItemBonus(recipeTypeID[t], t, out wRecStat[t], out wRecAtk[t]);
		}
		wCriDamTotal = wStat[0];
		wCriTotal = wStat[1];
		wLifeStealTotal = wStat[3];
		Player1stCalcul();
	}

	/// <summary>stat = (Stat1st * tier value + StatAdd) * (1 + 0.1 lev); atk = DamAdd * (1 + 0.1 lev).</summary>
	void ItemBonus(int itemId, int type0, out float stat, out float atk)
	{
		stat = 0f;
		atk = 0f;
		IM.Item_Craft item;
		ItemStatData.ItemStat st;
		if (itemId == 0 || _IM == null || !_IM.Item_CraftList.TryGetValue(itemId, out item))
		{
			return;
		}
		float lv = 1f + 0.1f * itemTypeLev[type0];
		float tierVal = 0f;
		if (_ItemStatData != null && _ItemStatData.ItemStatList.TryGetValue(type0 + 1, out st))
		{
			switch (item.Tier)
			{
				case 1: tierVal = st.tier1; break;
				case 2: tierVal = st.tier2; break;
				case 3: tierVal = st.tier3; break;
				case 4: tierVal = st.tier4; break;
				case 5: tierVal = st.tier5; break;
			}
			stat = st.Stat1st * tierVal;
		}
		stat = (stat + item.StatAdd) * lv;
		atk = item.DamAdd * lv;
	}

	public int TierManaStone(int level)
	{
		return 10 + 5 * level;
	}

	public string TierName(int tier)
	{
		return _LngScr.LocalTextDataList(240 + tier);
	}

	public string ItemName(int tier, int type0)
	{
		return _LngScr.LocalTextDataList(250 + type0 * 10 + tier);
	}

	public Color TierColor(int tier)
	{
		switch (tier)
		{
			case 1: return new Color(1f, 1f, 1f, 1f);
			case 2: return new Color(0.3f, 1f, 0.3f, 1f);
			case 3: return new Color(0.3f, 0.65f, 1f, 1f);
			case 4: return new Color(0.8f, 0.4f, 1f, 1f);
			case 5: return new Color(1f, 0.6f, 0.1f, 1f);
			default: return new Color(1f, 0.9f, 0.6f, 1f);
		}
	}

	/// <summary>Tier of a random draw: 1..5 with 60/25/10/4/1 %.</summary>
	public int RandomItemTier()
	{
		int r = UnityEngine.Random.Range(0, 100);
		if (r < 60) return 1;
		if (r < 85) return 2;
		if (r < 95) return 3;
		if (r < 99) return 4;
		return 5;
	}

	/// <summary>A random draw limited to the highest tier whose Dropfloor is reached on that floor.</summary>
	public int RandomGetTier(int floor)
	{
		int maxTier = 1;
		if (_IM != null)
		{
			foreach (IM.Item_Craft item in _IM.Item_CraftList.Values)
			{
				if (IsEquipment(item) && item.Dropfloor <= floor && item.Tier > maxTier)
				{
					maxTier = item.Tier;
				}
			}
		}
		return Math.Min(RandomItemTier(), maxTier);
	}

	/// <summary>Random equipment id (any type) of that tier.</summary>
	public int RandomGetItem(int tier)
	{
		List<int> ids = new List<int>();
		if (_IM != null)
		{
			foreach (IM.Item_Craft item in _IM.Item_CraftList.Values)
			{
				if (IsEquipment(item) && item.Tier == tier)
				{
					ids.Add(item.Craft_ID);
				}
			}
		}
		if (ids.Count == 0)
		{
			return tier > 1 ? RandomGetItem(tier - 1) : 0;
		}
		return ids[UnityEngine.Random.Range(0, ids.Count)];
	}

	static bool IsEquipment(IM.Item_Craft item)
	{
		return item.Tier >= 1 && item.TYPE >= 1 && item.Craft_ID < 400;
	}

	/// <summary>
	/// Gives an item and shows the item popup. kind 0 recipe, 1 finished item, 2 crafted from a
	/// recipe, 4 pickaxe. A recipe or item that is no better than what the player has pays its
	/// re-get mana stones instead.
	/// </summary>
	public void AddItem(int kind, int itemId)
	{
		IM.Item_Craft item;
		if (_IM == null || !_IM.Item_CraftList.TryGetValue(itemId, out item))
		{
			return;
		}
		ShowItemPopUp(kind, itemId);

		if (kind == 4)
		{
			AddPickAx(itemId);
			UIRefresh();
			return;
		}

		int t = item.TYPE - 1;
		if (t < 0 || t >= itemTierCnt)
		{
			return;
		}
		if (kind == 0)
		{
			if (item.Tier > recipeTypeTier[t] && item.Tier > itemTypeTier[t])
			{
				recipeTypeID[t] = itemId;
				recipeTypeTier[t] = item.Tier;
			}
			else
			{
				Reget(reGetTextObj, item.RegetReward);
			}
		}
		else
		{
			if (item.Tier > itemTypeTier[t])
			{
				itemTypeID[t] = itemId;
				itemTypeTier[t] = item.Tier;
			}
			else
			{
				Reget(compReGetTextObj, item.RegetReward);
			}
			// A recipe is used up by crafting it.
			if (kind == 2 && recipeTypeID[t] == itemId)
			{
				recipeTypeID[t] = 0;
				recipeTypeTier[t] = 0;
			}
		}
		WStat();
		UIRefresh();
	}

	void ShowItemPopUp(int kind, int itemId)
	{
		if (_ItemPopUp == null)
		{
			return;
		}
		_ItemPopUp.gameObject.SetActive(true);
		_ItemPopUp.gameObject.SendMessage("PopTitle", kind);
		_ItemPopUp.gameObject.SendMessage("PopUpActive", itemId);
	}

	void Reget(GameObject caption, int reward)
	{
		if (caption != null)
		{
			caption.SetActive(true);
		}
		if (reward > 0)
		{
			GameData.AddManaStone(reward);
			RewText(2, reward);
		}
	}

	/// <summary>A crafted pickaxe is equipped at once; the one it replaces is put away.</summary>
	void AddPickAx(int itemId)
	{
		int p = itemId - 400;
		if (p < 0 || p >= userPickAx.Length)
		{
			return;
		}
		if (userPickAx[pickAxEquipNum] == 3)
		{
			userPickAx[pickAxEquipNum] = 2;
		}
		userPickAx[p] = 3;
		pickAxEquipNum = p;
		pickAxCnt++;
		PickAxSpeedUpdate();
		PickInfoAll();
	}

	/// <summary>Sprite of the thrown weapon: the best weapon skin, else the equipped weapon.</summary>
	public string attackSpr()
	{
		for (int k = 4; k >= 1; k--)
		{
			if (sCraftLev[k - 1] > 0)
			{
				return "skin0" + k;
			}
		}
		IM.Item_Craft item;
		if (itemTypeID[0] > 0 && _IM != null && _IM.Item_CraftList.TryGetValue(itemTypeID[0], out item))
		{
			return item.ResName;
		}
		return "100";
	}

	/// <summary>After a special craft: helpers, combo values and the skin bonus on attack.</summary>
	void WeaponSkinList()
	{
		if (_CharsManager != null)
		{
			_CharsManager.CharsActive();
		}
		Player1stCalcul();
		UIRefresh();
	}

	// ---- pickaxes and mining ----

	void PickAxStatUpdate()
	{
		if (_IM != null)
		{
			for (int p = 0; p < pickAxStatList.Length; p++)
			{
				IM.Item_Craft item;
				if (_IM.Item_CraftList.TryGetValue(400 + p, out item))
				{
					pickAxStatList[p] = item.StatAdd;
				}
			}
		}
		PickAxSpeedUpdate();
	}

	/// <summary>Miner animation speed: the equipped pickaxe's rate against the first one, x2 with the red miner.</summary>
	void PickAxSpeedUpdate()
	{
		float baseRate = pickAxStatList[0];
		float speed = baseRate > 0f ? pickAxStatList[pickAxEquipNum] / baseRate : 1f;
		pickAxSpeed = speed * (redMinerChk == 1 ? 2f : 1f);
	}

	void PickInfoAll()
	{
		for (int i = 0; i < mFloorM.Length; i++)
		{
			if (mFloorM[i] == null)
			{
				continue;
			}
			MineralCon[] miners = mFloorM[i].GetComponentsInChildren<MineralCon>(true);
			for (int j = 0; j < miners.Length; j++)
			{
				miners[j].PickInfo();
			}
		}
	}

	/// <summary>Miners get their GM reference in Start, so their pickaxe is shown a little later.</summary>
	IEnumerator DelayedPickInfo()
	{
		yield return new WaitForSeconds(0.3f);
		PickInfoAll();
	}

	/// <summary>One mined unit of mineral idx goes to storage while there is room (the stock counted afresh,
	/// as sells, crafts and rewards change it too).</summary>
	void MnrConCenter(int idx)
	{
		sumStorage = SumMinerals();
		if (_Minerals == null || sumStorage >= userStorage)
		{
			return;
		}
		_Minerals.userMineral[idx]++;
		sumStorage++;
		questPrs[4]++;
		archiveData[16]++;
	}

	bool MineReady(GameObject mine)
	{
		if (mine == null || !mine.activeInHierarchy)
		{
			return false;
		}
		FloorInfo fi = mine.GetComponent<FloorInfo>();
		return fi != null && fi._GM != null;
	}

	/// <summary>Each mine floor mines once per 1/rate seconds, rate = equipped pickaxe (x2 red miner).</summary>
	void MiningTick(float dt)
	{
		float rate = pickAxStatList[pickAxEquipNum] * (redMinerChk == 1 ? 2f : 1f);
		if (rate <= 0f || mFloorM.Length == 0)
		{
			return;
		}
		float interval = 1f / rate;
		_mineTimer += dt;
		int ticks = 0;
		while (_mineTimer >= interval && ticks < 5)
		{
			_mineTimer -= interval;
			ticks++;
			for (int i = 0; i < mFloorM.Length; i++)
			{
				if (MineReady(mFloorM[i]))
				{
					mFloorM[i].SendMessage("MineralGet");
				}
			}
		}
		if (_mineTimer > interval)
		{
			_mineTimer = 0f;
		}
	}

	/// <summary>Every 40 s a goblin appears on a random mine floor while fewer than three are out.</summary>
	void GoblinTick(float dt)
	{
		_goblinTimer += dt;
		if (_goblinTimer < GoblinInterval)
		{
			return;
		}
		_goblinTimer = 0f;

		int outCnt = 0;
		List<int> free = new List<int>();
		for (int i = 0; i < mFloorM.Length; i++)
		{
			if (mFloorM[i] == null || !mFloorM[i].activeInHierarchy)
			{
				continue;
			}
			FloorInfo fi = mFloorM[i].GetComponent<FloorInfo>();
			if (fi == null || fi._goblin == null)
			{
				continue;
			}
			if (fi._goblin.activeSelf)
			{
				outCnt++;
			}
			else
			{
				free.Add(i);
			}
		}
		if (outCnt >= MaxGoblins || free.Count == 0)
		{
			return;
		}

		int idx = free[UnityEngine.Random.Range(0, free.Count)];
		mFloorM[idx].GetComponent<FloorInfo>()._goblin.SetActive(true);

		if (_CharsManager == null)
		{
			return;
		}
		// Slots holding 0 are free; the recorded mine index must therefore be above 0.
		int[] spawn = _CharsManager._goblinSpawn;
		if (spawn != null && idx > 0)
		{
			for (int s = 0; s < spawn.Length; s++)
			{
				if (spawn[s] == 0)
				{
					spawn[s] = idx;
					break;
				}
			}
		}
		if (sCraftLev[7] > 0)
		{
			_CharsManager.SiscoDetect();
		}
	}

	/// <summary>A tapped goblin pays 30 kills' worth of gold (at least 50).</summary>
	public void GoblinReward()
	{
		BigNumber gold = _enemyGold * 30;
		if (gold < 50)
		{
			gold = 50;
		}
		GameData.AddGold(gold);
		archiveData[15]++;
		if (_Item_notice != null)
		{
			_Item_notice.gameObject.SetActive(true);
			_Item_notice.NoticeManage(0, 0, 0, 0, 0, 0, 0, gold);
		}
		UIRefresh();
	}

	// ---- floors ----

	/// <summary>
	/// Builds the floor below the last one (n = the current last floor): counts it, pays a new
	/// best's milestone bonus, and turns the floor leftDgFloor above the new one into a mine.
	/// </summary>
	void floorMaker(int n)
	{
		if (n != dFloorM.Length || n >= floorLimit)
		{
			return;
		}
		int k = n + 1;
		GameData.AddFloor(1);
		GameData.AddTotalFloor(1);
		if (GameData.floorCnt > GameData.bestFloor)
		{
			GameData.AddBestFloor();
			int best = GameData.floorCnt;
			if (best % 10 == 0)
			{
				int bonus = FloorBonusCalcul(best);
				if (bonus > 0)
				{
					GameData.AddManaStone(bonus);
					RewText(2, bonus);
				}
			}
		}
		_tempFloor = GameData.floorCnt;

		BuildDungeonFloor(k, true);

		int mine = k - leftDgFloor;
		if (mine >= 1)
		{
			BuildMine(mine);
			if (_SoldierSpawn != null)
			{
				_SoldierSpawn.SoldierFloorChk(mine);
			}
			StartCoroutine(DelayedPickInfo());
		}

		if (followingChk && _CenterLockScript != null)
		{
			_CenterLockScript.FollowDungeon();
		}
		if (_SkillManager != null)
		{
			_SkillManager.SkillManagerUpdate();
		}
		if (_GPScript != null)
		{
			_GPScript.GoogleAchievement();
		}
		UIRefresh();
	}

	/// <summary>Floors 2..floorCnt and their mines again, as saved.</summary>
	void RebuildFloors()
	{
		int cnt = Math.Min(GameData.floorCnt, floorLimit);
		for (int k = dFloorM.Length + 1; k <= cnt; k++)
		{
			BuildDungeonFloor(k, false);
		}
		for (int f = 1; f <= cnt - leftDgFloor; f++)
		{
			if (f > mFloorM.Length || mFloorM[f - 1] == null)
			{
				BuildMine(f);
			}
		}
	}

	void BuildDungeonFloor(int k, bool fresh)
	{
		if (dFloorTemplate == null)
		{
			return;
		}
		GameObject floor = (GameObject)Instantiate(dFloorTemplate);
		floor.transform.parent = floorParent;
		floor.transform.localPosition = new Vector3(0f, dFloorM[k - 2].transform.localPosition.y - floorHeight, 0f);
		floor.transform.localScale = new Vector3(1f, 1f, 1f);
		floor.name = "Floor" + k;
		floor.SetActive(true);

		if (dFloorM.Length < k)
		{
			Array.Resize(ref dFloorM, k);
		}
		dFloorM[k - 1] = floor;

		floor.SendMessage("FloorNumUpdate", k);
		floor.SendMessage("DungeonColor", k);

		DungeonButton db = floor.GetComponent<DungeonButton>();
		if (db == null)
		{
			return;
		}
		if (db.enemyObj != null)
		{
			for (int e = 0; e < db.enemyObj.Length; e++)
			{
				if (db.enemyObj[e] != null)
				{
					db.enemyObj[e].SendMessage("MakeSprite", k);
					db.enemyObj[e].SendMessage("BossSwitch", k % 5 == 0 ? 1 : 0);
				}
			}
		}
		if (k == floorLimit)
		{
			db.DemonAct();
		}
		PlaceChests(db, k, fresh);
	}

	/// <summary>
	/// A new floor gets a recipe chest (15 %) or an item chest (5 %) unless that chest was opened
	/// there before; a rebuilt floor gets back the chests still waiting.
	/// </summary>
	void PlaceChests(DungeonButton db, int k, bool fresh)
	{
		if (k >= chest01Chk.Length || k >= chest02Chk.Length)
		{
			return;
		}
		if (fresh)
		{
			float r = UnityEngine.Random.Range(0f, 1f);
			if (r < 0.15f && chest01Chk[k] != 3)
			{
				chest01Chk[k] = 1;
			}
			else if (r >= 0.15f && r < 0.2f && chest02Chk[k] != 3)
			{
				chest02Chk[k] = 1;
			}
		}
		if (chest01Chk[k] == 1)
		{
			ActivateChest(db.chest01, 1, k);
		}
		if (chest02Chk[k] == 1)
		{
			ActivateChest(db.chest02, 2, k);
		}
	}

	static void ActivateChest(GameObject chest, int kind, int k)
	{
		if (chest == null)
		{
			return;
		}
		chest.SetActive(true);
		chest.SendMessage("Chest0102ID", kind);
		chest.SendMessage("ChestCntInput", k);
		chest.SendMessage("ChestID", k);
	}

	/// <summary>Mine object over dungeon floor f; every tenth mine is a magic mine.</summary>
	void BuildMine(int f)
	{
		if (mFloorTemplate == null || f > dFloorM.Length || dFloorM[f - 1] == null)
		{
			return;
		}
		GameObject mine = (GameObject)Instantiate(mFloorTemplate);
		mine.transform.parent = mineParent;
		mine.transform.localPosition = dFloorM[f - 1].transform.localPosition;
		mine.transform.localScale = new Vector3(1f, 1f, 1f);
		mine.name = "Mine" + f;
		FloorInfo fi = mine.GetComponent<FloorInfo>();
		if (fi != null)
		{
			fi.mgChk = f % 10 == 0;
		}
		mine.SetActive(true);

		if (mFloorM.Length < f)
		{
			Array.Resize(ref mFloorM, f);
		}
		mFloorM[f - 1] = mine;
		mine.SendMessage("FloorNumInfo", f);
	}

	/// <summary>"B" + floor banner for two seconds and the floor flash.</summary>
	void StageMsg()
	{
		if (_stageMsgCo != null)
		{
			StopCoroutine(_stageMsgCo);
		}
		_stageMsgCo = StartCoroutine(StageMsgShow());
		if (_floorEffObj != null)
		{
			_floorEffObj.SetActive(false);
			_floorEffObj.SetActive(true);
		}
	}

	IEnumerator StageMsgShow()
	{
		if (_stageMsgObj == null)
		{
			yield break;
		}
		if (_stageMsgLabel != null)
		{
			_stageMsgLabel.text = "B" + GameData.floorCnt;
		}
		_stageMsgObj.SetActive(true);
		yield return new WaitForSeconds(2f);
		_stageMsgObj.SetActive(false);
		_stageMsgCo = null;
	}

	/// <summary>Mana stones for reaching a new best floor that is a multiple of ten.</summary>
	public int FloorBonusCalcul(int floor)
	{
		return floor / 10;
	}

	// ---- enemies and bosses ----

	/// <summary>
	/// Enemy_data row of a floor (the last row whose floor is not above it). mode 0: its ID;
	/// mode 1: its grade grown by gradeX per floor past the row's first floor.
	/// </summary>
	public int EnemyId(int floor, int mode)
	{
		if (_Enemy_data == null || _Enemy_data.EnemyDataList.Count == 0)
		{
			return mode == 0 ? 0 : 1;
		}
		bool found = false;
		Enemy_data.EnemyData pick = new Enemy_data.EnemyData();
		foreach (Enemy_data.EnemyData row in _Enemy_data.EnemyDataList.Values)
		{
			if (!found)
			{
				pick = row;
				found = true;
			}
			if (row.floor <= floor && row.floor >= pick.floor)
			{
				pick = row;
			}
		}
		if (mode == 0)
		{
			return pick.ID;
		}
		return pick.grade + Math.Max(0, floor - pick.floor) * pick.gradeX;
	}

	/// <summary>Base enemy strength of grade x: 10 * 1.15^(x-1).</summary>
	public BigNumber IdCalcul(int x)
	{
		if (x < 1)
		{
			return 10.0 * Math.Pow(1.15, x - 1);
		}
		return BigPow(10.0, 1.15, x - 1);
	}

	/// <summary>1 + the number of tier thresholds reached by the true-boss kills, at most 10.</summary>
	public int TrueBossTier()
	{
		int kills = GameData.trueBossKillCnt;
		int tier = 1;
		for (int i = 0; i < truebossTierData.Length; i++)
		{
			if (truebossTierData[i] <= kills)
			{
				tier++;
			}
		}
		return Math.Min(tier, 10);
	}

	/// <summary>Boss-buff bonus in percent.</summary>
	public float TrueBossBuff(int level)
	{
		return 10f * level;
	}

	// ---- shop, ads, boosts ----

	/// <summary>Shop rewards: gems per video, then gold amounts that follow the richest enemy so far.</summary>
	public void ShopRewUpdate()
	{
		rewList[0] = 10;
		rewList[1] = AtLeast(_enemyGold * 100, 100);
		rewList[2] = AtLeast(_enemyGold * 500, 1000);
		rewList[3] = AtLeast(_enemyGold * 2000, 5000);
		rewList[4] = AtLeast(_enemyGold * 10000, 20000);
	}

	static BigNumber AtLeast(BigNumber v, int min)
	{
		if (v < min)
		{
			return min;
		}
		return v;
	}

	public void ADCoolStart(int slot)
	{
		adCoolChk[slot] = 1;
		adCoolLeftTime[slot] = adCoolTime;
	}

	public void AutoAttack(float seconds)
	{
		autoAtkLeftTime = autoAtkChk == 1 ? autoAtkLeftTime + seconds : seconds;
		autoAtkChk = 1;
	}

	/// <summary>Mining boost: double mining rate and miner speed.</summary>
	public void RedMiner(float seconds)
	{
		redMinerLeftTime = redMinerChk == 1 ? redMinerLeftTime + seconds : seconds;
		redMinerChk = 1;
		PickAxSpeedUpdate();
		PickInfoAll();
	}

	public void GoldBoost(float seconds)
	{
		goldBoostLeftTime = goldBoostChk == 1 ? goldBoostLeftTime + seconds : seconds;
		goldBoostChk = 1;
	}

	void AdCoolCount(float dt)
	{
		for (int i = 0; i < adCoolChk.Length; i++)
		{
			if (adCoolChk[i] != 1)
			{
				continue;
			}
			adCoolLeftTime[i] -= dt;
			if (adCoolLeftTime[i] <= 0f)
			{
				adCoolLeftTime[i] = 0f;
				adCoolChk[i] = 0;
				// The video chest reappears once its ad slot has cooled down.
				if (i == 1 && _ChestVideoScript != null && _ChestVideoScript.gameObject.activeInHierarchy)
				{
					_ChestVideoScript.BtnManager();
				}
			}
		}
	}

	void BoostCount(float dt)
	{
		if (autoAtkChk == 1)
		{
			autoAtkLeftTime -= dt;
			if (autoAtkLeftTime <= 0f)
			{
				autoAtkLeftTime = 0f;
				autoAtkChk = 0;
			}
		}
		if (redMinerChk == 1)
		{
			redMinerLeftTime -= dt;
			if (redMinerLeftTime <= 0f)
			{
				redMinerLeftTime = 0f;
				redMinerChk = 0;
				PickAxSpeedUpdate();
				PickInfoAll();
			}
		}
		if (goldBoostChk == 1)
		{
			goldBoostLeftTime -= dt;
			if (goldBoostLeftTime <= 0f)
			{
				goldBoostLeftTime = 0f;
				goldBoostChk = 0;
			}
		}
	}

	/// <summary>While the auto attack runs, the hero throws from where he stands every 0.3 s.</summary>
	void AutoAttackTick(float dt)
	{
		if (autoAtkChk != 1 || _PlayerController == null)
		{
			_autoAtkTimer = 0f;
			return;
		}
		_autoAtkTimer += dt;
		if (_autoAtkTimer >= AutoAttackInterval)
		{
			_autoAtkTimer -= AutoAttackInterval;
			_PlayerController.PlayerAttackCurrent();
		}
	}
}
