/*
 * Runs one floor's monster. It rolls stats for a normal enemy or a boss, takes hits through
 * Damaged, and on death pays out gold (plus mana stones for a first boss kill). It then hides
 * itself and revives after the GM's respawn delay. Two flags tie these parts together: _damagedChk
 * is set by each hit and cleared by the HealChk loop to restart its regeneration countdown, and
 * _mdieChk lets MDie start only once per life until EnemyRevival sets it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {

	public BigNumber _mATK;
	public float _mDEF;
	public BigNumber _mHP;
	public BigNumber _mHPMax;
	public int _mCRI;
	public int _floorNum;
	public BigNumber _mGold;
	public float _mGoldx;
	public bool _bossChk;

	public UISprite m_hpGuageBar;
	public GameObject _hpBar;
	public GameObject _enemyObj;
	public GameObject _bossUI;
	public Transform _goldEffPool;

	public Animator enemyAnimator;

	public GM _GM;
	public Transform _pvDamEff;

	private int _enemyID;

	public Enemy_data _Enemy_data;

	public bool _damagedChk;

	private BigNumber _dam;

	/// <summary>
	/// True while the enemy can die. MDie clears it so later hits in the same life cannot start a
	/// second death.
	/// </summary>
	bool _mdieChk = true;

	/// <summary>
	/// Marks the floor-limit boss whose kill grants the extra rewards in MDie; it is cleared on
	/// every enable.
	/// </summary>
	bool _trueBossChk;
	private int _trueBossTier;

	void Start () {
		_GM = GameObject.Find ("GM").GetComponent<GM>();
		_Enemy_data = GameObject.Find ("IM").GetComponent<Enemy_data>();
		// Only floor 1 rolls its own stats here; other floors get them through BossSwitch.
		if(_floorNum == 1){
			StartCoroutine(EnemyStat());
		}
	}

	void OnEnable () {
		_bossChk = false;
		_trueBossChk = false;
		_bossUI.SetActive (false);
		_mdieChk = true;
		m_hpGuageBar.fillAmount = 1;
		// Each enable starts a fresh regeneration loop, since Unity stops the old coroutine when
		// the object is disabled.
		StartCoroutine (HealChk());
	}

	void OnDisable () {
		// Deactivation stops any running MDie coroutine, so reviving here keeps the enemy from
		// returning hidden or with its collider off.
		EnemyRevival();
	}

	void OnTriggerEnter (Collider other) {
		if(other.CompareTag("Soldier")){
			other.SendMessage ("Damaged", _mATK);
		}

		if(other.CompareTag("Mine")){
			DestroySelf();
		}
	}

	public void Damaged (BigNumber _P_ATK, int _Chk) {
		int _criChk = 0;
		_damagedChk = true;
		enemyAnimator.SetBool ("damChk", true);
		StartCoroutine (DamagedDone ());

		// The roll is compared with the crit rate scaled by 100, so a wCriTotal of 0.25 gives a
		// threshold of 25.
		uint _criRand = Well512.Next (0, 100);

			// With skill 3 active, its A value adds to the crit rate and its B value replaces the
			// base 1 in the crit multiplier.
			if(_GM.skillActiveChk[3]){
				if(_criRand < ((_GM.wCriTotal + _GM.userSkillA[3])*100f)){
					// Defence scales damage by 100 / (100 + DEF). Attack 1000 against DEF 5 deals
					// about 952, and a crit with B 1 and wCriDamTotal 0.5 multiplies that by 2 ×
					// 1.5 = 3, giving about 2857.
					_dam = _P_ATK * (2 * (_GM.userSkillB[3] + _GM.wCriDamTotal)) * (100 / (100 + _mDEF));
					_criChk = 1;
				}else{
					_dam = _P_ATK * (100 / (100 + _mDEF));
				}
			}else{
				if(_criRand < (_GM.wCriTotal*100f)){
					_dam = _P_ATK * (2 * (1 + _GM.wCriDamTotal)) * (100 / (100 + _mDEF));
					_criChk = 1;
				}else{
					_dam = _P_ATK * (100 / (100 + _mDEF));
				}
			}
		_mHP -= _dam;

		if(_mHP == _dam && _mdieChk){
			// A nonzero _Chk only suppresses the floating number; the damage still applies.
			if(_Chk == 0){
				StartCoroutine(DamText(_dam, _criChk));
			}
			StartCoroutine(MDie());

		}else{
			if(_Chk == 0){
				StartCoroutine(DamText(_dam, _criChk));
			}
			// The gauge shows the remaining share of max HP: 250 of 1000 gives 0.25.
			m_hpGuageBar.fillAmount = ((float)(_mHP/_mHPMax));
			if(_mHP <= 0 && _mdieChk){
				StartCoroutine(MDie());
			}
		}
	}

	/// <summary>
	/// Colours a pooled text white with sound 1 for a normal hit, or red with sound 2 for a crit.
	/// </summary>
	IEnumerator DamText (BigNumber _dam, int _criChk) {
		GameObject _dT = _GM._damTextPooler.GetPooledObject();
		_dT.GetComponent<DamTextScript>()._text.text = "-" + _dam.ToString();
		if(_criChk == 0){
			_dT.GetComponent<DamTextScript>()._text.color = new Color(1f, 1f, 1f, 1f);
			_GM.SfxPlay(1);
		}else if(_criChk ==1){
			_dT.GetComponent<DamTextScript>()._text.color = new Color(1f, 0f, 0f, 1f);
			_GM.SfxPlay(2);
		}
		_dT.transform.parent = _GM.goldPool.transform;
		_dT.transform.position = this.transform.position;
		_dT.transform.localScale = new Vector3(1f, 1f, 1f);
		_dT.SetActive(true);
		yield return 0;
	}

	void DamEffMake () {
		// Integer Random.Range excludes its maximum, so the anchor moves by x in -30..-11 and y in
		// 35..54.
		_pvDamEff.localPosition = new Vector3(Random.Range(-30,-10), Random.Range(35,55), 0);
		GameObject _dE = _GM._damEffPooler.GetPooledObject();
		_dE.transform.parent = _GM.goldPool.transform;
		_dE.transform.position = _pvDamEff.position;
		_dE.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		_dE.SetActive(true);
	}

	IEnumerator DamagedDone() {
		yield return new WaitForSeconds(0.005f);
		enemyAnimator.SetBool ("damChk", false);
	}

	/// <summary>
	/// Counters, effects and rewards come first, then _mdieChk is cleared. After 0.1 s the body
	/// hides and the collider turns off, so no trigger reaches a dead enemy; after _GM.enemyRT
	/// seconds it revives.
	/// </summary>
	IEnumerator MDie () {
		_GM.questPrs[6]++;
		_GM.archiveData[17]++;

		GameObject _mDEff = _GM._mDieEffPooler.GetPooledObject();
		_mDEff.transform.parent = _GM.goldPool.transform;
		_mDEff.transform.position = this.transform.position;
		_mDEff.transform.localScale = new Vector3(1f, 1f, 1f);
		_mDEff.SetActive(true);

		StartCoroutine (EnemyGoldDrop());

		// Stones drop only while this floor's mStoneChk entry is 0, and the entry is set to 1
		// here, so they come once per floor.
		if(_bossChk && _GM.mStoneChk[_floorNum] == 0){
			if(_floorNum > _GM.mStoneChk.Length){
				System.Array.Resize(ref _GM.mStoneChk, _GM.mStoneChk.Length+1);
				_GM.mStoneChk[_floorNum] = 1;
			}else{
				_GM.mStoneChk[_floorNum] = 1;
			}
			StartCoroutine(EnemyMStoneDrop());
		}
		if(_trueBossChk){
			GameData.AddTrueBossKillCnt(1);
			GameData.AddRandomCompKey(3);
			_GM._Item_notice.gameObject.SetActive(true);
			_GM._Item_notice.NoticeManage(3,0,0,0,0,0, 0, 0);

		}
		_mdieChk = false;
		yield return new WaitForSeconds(0.1f);
		_enemyObj.SetActive(false);
		_bossUI.SetActive(false);
		BoxCollider _box1 = GetComponent<BoxCollider>();
		_box1.enabled = false;
		yield return new WaitForSeconds(_GM.enemyRT);
		EnemyRevival();
		yield return 0;
	}

	/// <summary>
	/// Restores the body, collider, boss UI (for bosses only) and full HP.
	/// </summary>
	void EnemyRevival() {

		BoxCollider _box1 = GetComponent<BoxCollider>();
		_mdieChk = true;
		_enemyObj.SetActive(true);
		_box1.enabled = true;
		if(_bossChk){
			_bossUI.SetActive(true);

		}
			_mHP = _mHPMax;
		m_hpGuageBar.fillAmount = 1;
	}

	IEnumerator EnemyGoldDrop () {
		// This gives 3 to 6 coin effects, which are visual only; the amount comes from _mGold.
		int _effRandom = Random.Range(3,7);
		for(int _eDi = 0; _eDi < _effRandom; _eDi ++){
			GameObject _gD = _GM.goldPool.GetComponent<ObjPoolerScript>().GetPooledObject();
			_gD.transform.parent = _GM.goldPool.transform;
			_gD.transform.position = _goldEffPool.position;
			_gD.transform.localScale = new Vector3(1f, 1f, 1f);
			_gD.SetActive(true);
		}
		BigNumber _num = 0;
		// Skill 2 multiplies the gold by its A value and an active boost doubles it: 100 gold with
		// A 1.5 and the boost gives 300.
		if(_GM.skillActiveChk[2]){
			_num = _mGold * _GM.userSkillA[2];
		}else{
			_num = _mGold;
		}
		if(_GM.goldBoostChk ==1){
			_num *= 2;
		}
		GoldText(_num);
		yield return new WaitForSeconds(0.6f);
		// The text appears at once, but the gold is credited only 0.6 s later.
		GameData.AddGold(_num);
		_GM.UIRefresh();
		yield return 0;
	}

	IEnumerator EnemyMStoneDrop () {
		yield return new WaitForSeconds(0.1f);
		// The stone count reuses the EnemyId(_floorNum, 1) value that the stat code passes to
		// IdCalcul.
		int _effCnt = _GM.EnemyId(_floorNum, 1);
		for(int _eDi = 0; _eDi < _effCnt; _eDi ++){
			GameObject _mN = _GM._mStonePooler.GetPooledObject();
			_mN.transform.parent = _GM.goldPool.transform;
			_mN.transform.position = _goldEffPool.position;
			_mN.transform.localScale = new Vector3(1f, 1f, 1f);
			_mN.SetActive(true);
		}
		yield return new WaitForSeconds(0.6f);
		GameData.AddManaStone(_effCnt);
		_GM.UIRefresh();
		_GM.RewText(2, _effCnt);

		yield return 0;
	}

	void GoldText (BigNumber _num) {
		_GM.SfxPlay(3);
		GameObject _dGD = _GM._goldTextPooler.GetPooledObject();
		_dGD.GetComponent<DamTextScript>()._text.text = "+" + _num.ToString();
		_dGD.transform.parent = _GM.goldPool.transform;
		_dGD.transform.position = this.transform.position;
		_dGD.transform.localScale = new Vector3(1f, 1f, 1f);
		_dGD.SetActive(true);
	}

	/// <summary>
	/// 0 rolls normal stats; 1 turns on the boss UI and flag and rolls boss stats. Other values do
	/// nothing.
	/// </summary>
	void BossSwitch (int bossChk) {

		if(bossChk == 0){
			StartCoroutine(EnemyStat());
		}else if(bossChk == 1){
			_bossUI.SetActive(true);
			_bossChk = true;
			StartCoroutine(BossStat());
		}
	}

	IEnumerator EnemyStat () {
		yield return new WaitForSeconds(0.05f);

		_mDEF = 5f;
		_enemyID = _GM.EnemyId(_floorNum, 0);
		int _x = _GM.EnemyId(_floorNum, 1);

		// Integer maths: floor 13 with mLevelX 2 gives 13 % 5 = 3 and 3 / 2 = 1, so the base value
		// is scaled by 1.4.
		int _enemyLevel = _floorNum % 5 / _GM.mLevelX;
		BigNumber _enemyIDX = _GM.IdCalcul(_x) * (1 + (0.4 * _enemyLevel));

		_mHPMax = (_enemyIDX) + _GM.mHp1st;
		_mATK = _mHPMax * _GM.mAtkX;
		_mHP = _mHPMax;
		_mCRI = 5;
		// Float Random.Range includes both ends.
		_mGoldx = Random.Range(0.8f, 1.3f);
		_mGold = _enemyIDX * _Enemy_data.EnemyDataList[_enemyID].goldX * (_mGoldx + _GM.sSkill04Total);

		// Keeps the richest enemy rolled so far on the GM, with its HP, and refreshes shop rewards
		// from it.
		if(_mGold > _GM._enemyGold){
			_GM._enemyGold = _mGold;
			_GM._enemyHp = _mHPMax;
			_GM.ShopRewUpdate();
		}
	}

	IEnumerator BossStat () {
		yield return new WaitForSeconds(0.05f);


		// A boss on the floor limit whose stones are still unclaimed becomes a true boss with a
		// tier sprite.
		if(_floorNum == _GM.floorLimit && _GM.mStoneChk[_floorNum] == 0){
			_trueBossChk = true;
			_trueBossTier = _GM.TrueBossTier();
			MakeSprite (_floorNum);
			Debug.Log ("TrueBossStat()");
			_mDEF = 10f;
			_enemyID = _GM.EnemyId(_floorNum, 0);
			int _x = _GM.EnemyId(_floorNum, 1);

			int _enemyLevel = _floorNum % 4 / _GM.mLevelX;
			BigNumber _enemyIDX = _GM.IdCalcul(_x) * (1 + (0.4 * _enemyLevel));
			// True bosses scale HP and gold by bossX plus 2 per tier, so bossX 5 at tier 2 gives
			// 9. Attack does not use this multiplier.
			double _trueBossX = _GM.bossX + (2f * _trueBossTier);
			_mHPMax = (_enemyIDX * _trueBossX) + _GM.mHp1st;
			_mATK = (_enemyIDX + _GM.mHp1st)* _GM.mAtkX;
			_mHP = _mHPMax;
			_mCRI = 5;
			_mGoldx = Random.Range(0.8f, 1.3f);
			_mGold = (_enemyIDX * _Enemy_data.EnemyDataList[_enemyID].goldX * (_mGoldx + _GM.sSkill04Total)) * _trueBossX;
		}else{
			_mDEF = 10f;
			_enemyID = _GM.EnemyId(_floorNum, 0);
			int _x = _GM.EnemyId(_floorNum, 1);

			// Boss level cycles on floor % 4, where normal enemies use % 5.
			int _enemyLevel = _floorNum % 4 / _GM.mLevelX;
			BigNumber _enemyIDX = _GM.IdCalcul(_x) * (1 + (0.4 * _enemyLevel));

			_mHPMax = (_enemyIDX * _GM.bossX) + _GM.mHp1st;
			_mATK = (_enemyIDX + _GM.mHp1st)* _GM.mAtkX;
			_mHP = _mHPMax;
			_mCRI = 5;
			_mGoldx = Random.Range(0.8f, 1.3f);
			_mGold = (_enemyIDX * _Enemy_data.EnemyDataList[_enemyID].goldX * (_mGoldx + _GM.sSkill04Total)) * _GM.bossX;
		}
	}

	/// <summary>
	/// True bosses use sprite 200 plus tier with animation off. Others pick a random sprite from a
	/// floor-based range, padded to three digits.
	/// </summary>
	void MakeSprite (int _floorCnt) {
		_floorNum = _floorCnt;
		UISprite _bosMonster = _enemyObj.GetComponent<UISprite>();
		UISpriteAnimation _bosAni = _enemyObj.GetComponent<UISpriteAnimation>();

		if(_trueBossChk){
			_bosMonster.spriteName = (200 + _trueBossTier).ToString();
			_bosAni.enabled = false;
		}else{
			int _Rnd = 0;
			if(_floorCnt <= 50){
				_Rnd = Random.Range (1, 37);
			}else if(_floorCnt <= 100){
				_Rnd = Random.Range (38, 77);
			}else if(_floorCnt <= 300){
				_Rnd = Random.Range (38, 98);
			}else if(_floorCnt <= 600){
				_Rnd = Random.Range (78, 132);
			}else{
				_Rnd = Random.Range (115, 137);
			}

			// 7 becomes sprite 007A with prefix 007. Values stay below 1000, so N0 adds no group
			// separators.
			if(_Rnd < 10){
				_bosMonster.spriteName = "00" + _Rnd.ToString ("N0") + "A";
				_bosAni.namePrefix = "00" + _Rnd.ToString ("N0");
			}else if(_Rnd < 100){
				_bosMonster.spriteName = "0" + _Rnd.ToString ("N0") + "A";
				_bosAni.namePrefix = "0" + _Rnd.ToString ("N0");
			}else{
				_bosMonster.spriteName = _Rnd.ToString ("N0") + "A";
				_bosAni.namePrefix = _Rnd.ToString ("N0");
			}
		}
	}

	/// <summary>
	/// Once a second, while HP is below max, it counts idle seconds, and a hit resets the count.
	/// When the count passes mHealTime, it heals 10% of max HP every 0.2 s until full or hit again.
	/// </summary>
	IEnumerator HealChk () {
		int _healTime = 0;

		yield return new WaitForSeconds(1f);

		while(true){
			if(_damagedChk){
				_healTime = 0;
				_damagedChk = false;
			}

			if(_mHP < _mHPMax){
				if(_healTime > _GM.mHealTime){
					while(!_damagedChk && _mHP<_mHPMax){
						// The last step clamps: HP 950 of 1000 plus 100 would pass 1000, so HP is
						// set to 1000.
						if(_mHP + (_mHPMax*0.1) > _mHPMax){
							_mHP = _mHPMax;
							m_hpGuageBar.fillAmount = ((float)(_mHP/_mHPMax));
							_healTime = 0;
						}else{
							_mHP += (_mHPMax*0.1);
							m_hpGuageBar.fillAmount = ((float)(_mHP/_mHPMax));
						}
						yield return new WaitForSeconds(0.2f);
					}
				}
				_healTime ++;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Deactivating triggers OnDisable, which revives the enemy at full HP.
	/// </summary>
	void DestroySelf () {
		gameObject.SetActive(false);
	}
}
