/*
 * Runs one soldier that walks right along a dungeon floor, hitting enemies and opening chests it
 * touches. Crossing x 400 asks GM for a new floor when it is on the newest one, then moves it back
 * to its floor's row; touching an Obj, or losing all HP, plays a death slide, asks SoldierSpawn to
 * respawn it and shows a grave. _sID is 1-based and picks the soldier's stats from GM's arrays at
 * _sID-1.
 */
using UnityEngine;
using System.Collections;

public class SoldierScript : MonoBehaviour {
	
	public int _sID = 1;
	public float moveSpeed = 1;
	public float dirX = 1;
	public float dirY;
	public Animator soldierAnimator;
	public UISprite _hpGuageBar;
	public GameObject _hpBar;
	public Transform hpBarSpawn;
	public bool _sdieChk, passChk = true;
	public BigNumber _sHP = 0;
	public Soldiers _Soldiers;
	public GM _GM;
	public int _floorNum;
	public BigNumber _dam;
	
	public GameObject _sSpawn, _ripObj, _soldierObj, _barrierObj;

	private void Start() {
		StartCoroutine(SoldierStat());
		StartCoroutine(StartPos());
		_soldierObj.SetActive (true);

		string _sResNum = _Soldiers.SoldierDataList[_sID].RES_NUM;
		StartCoroutine(MakeSprite(_sResNum));

		GetComponent<BoxCollider>().enabled = true;
		_ripObj.SetActive (false);
		_sdieChk = false;
	}
	
	private IEnumerator StartPos(){
		// Before the tracked dungeon floors start, the soldier sits at y 0; otherwise it sits 295
		// below the marker of the current floor, offset by leftDgFloor.
		if(_GM._tempFloor < _GM.leftDgFloor){
			transform.localPosition = new Vector3 (-500, 0, 0);
		}else{
			float _y = _GM.dFloorM[_GM._tempFloor-_GM.leftDgFloor].transform.localPosition.y;
			transform.localPosition = new Vector3 (-500, _y-295, 0);
		}
		
		yield return 0f;
	}
	
	private IEnumerator moveFloor(int floorNum){
		yield return new WaitForSeconds(0.5f);

		float _y = _GM.dFloorM[floorNum].transform.localPosition.y;
		transform.localPosition = new Vector3 (-500, _y-295, 0);
		
		yield return new WaitForSeconds(1f);
		
		passChk = true;
		
		yield return 0f;
	}
	
	private void FixedUpdate() {
		if(!_sdieChk){
			Vector3 _spawnDir = new Vector3(dirX,dirY,0);
			if(_GM.skillActiveChk[1]){
				#region Speed
				// Speed is the soldier's sMOV, multiplied by the skill bonus while skill 1 is
				// active, capped at limitVelocity.
				if((_GM.sMOV[_sID-1]*(_GM.userSkillA[1])) > _GM.limitVelocity){
					GetComponent<Rigidbody>().velocity = _spawnDir*moveSpeed*(_GM.limitVelocity);
				}else{
					GetComponent<Rigidbody>().velocity = _spawnDir*moveSpeed*(_GM.sMOV[_sID-1]*(_GM.userSkillA[1]));
				}
				#endregion
			}else{
				#region Speed
				if((_GM.sMOV[_sID-1]) > _GM.limitVelocity){
					GetComponent<Rigidbody>().velocity = _spawnDir*moveSpeed*(_GM.limitVelocity);
				}else{
					GetComponent<Rigidbody>().velocity = _spawnDir*moveSpeed*(_GM.sMOV[_sID-1]);
				}
				#endregion
			}	
			// passChk lets the crossing fire once; moveFloor re-arms it 1.5 s later, after the
			// soldier has been moved back to x -500.
			if(passChk){
				if(transform.localPosition.x > 400){
					sendGM();
					
					StartCoroutine(moveFloor(_floorNum));
					
					passChk = false;
				}
			}
		}else{
			Vector3 _spawnDir = new Vector3(dirX,dirY,0);
			GetComponent<Rigidbody>().velocity = _spawnDir*0;
		}

		if(_GM.barrierChk && !_sdieChk)
			_barrierObj.SetActive(true);
		else
			_barrierObj.SetActive(false);
	}
	
	private void sendGM(){
		// A new floor is built only when this soldier is on the newest floor, its index equal to
		// the count of floor markers, and the floor limit is not yet reached.
		if(_floorNum == _GM.dFloorM.Length && _floorNum < _GM.floorLimit){
			_GM.questPrs[3]++;
			_GM.SendMessage("floorMaker",_floorNum);
			_GM.SendMessage("StageMsg");
		}
	}

	private void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Enemy")){
			other.GetComponent<Enemy>().Damaged(_GM.sATK[_sID-1],1);
		}
		if(other.CompareTag("Chest")){
			other.SendMessage("ChestOpen");
		}
        if(other.CompareTag("Mine"))
        {
            StartCoroutine(StartPos());
        }
		if(other.CompareTag("Obj")){
			StartCoroutine(MakeHpBar());
			StartCoroutine(SDie());
			_sdieChk = true;
		}
	}
	
	private void floorInfoGet(int _Num){
		_floorNum = _Num;
	}
	
	private void Damaged(BigNumber _mATK){
		StartCoroutine("KnockBack");
		soldierAnimator.SetBool("damChk",true);
		StartCoroutine(DamagedDone());
		// A roll below 5 doubles the hit. Defense scales damage by 100/(100+DEF): attack 300
		// against DEF 50 deals 200, or 400 on a crit.
		uint _criRand = Well512.Next (0,100);

		if(_criRand < 5){
			_dam = _mATK * 2d * (100f/(100f+_GM.sDEF[_sID-1]));
		}else{
			_dam = _mATK * (100f/(100f+_GM.sDEF[_sID-1]));
		}

		// While GM's barrier is up no HP is lost, but the life-steal heal below still applies.
		if(!_GM.barrierChk){
			_sHP -= _dam;

			if(_sHP <= 0 && !_sdieChk){
				StartCoroutine(SDie());
				_sdieChk = true;
			}	
		}
		
		if(_sHP>0){
			// A surviving soldier heals by its attack times the total life-steal rate, capped at
			// its max HP.
			_sHP += (_GM.sATK[_sID-1])*_GM.wLifeStealTotal;
			
			if(_sHP > _GM.sHPMax[_sID-1]){
				_sHP = _GM.sHPMax[_sID-1];
			}
			StartCoroutine(MakeHpBar());
		}else if(_sHP <= 0 && !_sdieChk){
			StartCoroutine(MakeHpBar());
			StartCoroutine(SDie());
			_sdieChk = true;
		}
	}
	
	private IEnumerator DamagedDone(){
		yield return new WaitForSeconds(0.005f);
		soldierAnimator.SetBool("damChk",false);
	}
	private IEnumerator KnockBack(){
		Vector3 POS = transform.localPosition;
		float t=0;
		float _t=0;
		while(t<1){
			_t +=Time.deltaTime;
			t = _t*3;
			transform.localPosition= Vector3.Lerp(POS,POS+(new Vector3(-60,0,0)),t);
			yield return 0f;
		}
	}

	private IEnumerator SDie(){
		Vector3 POS = transform.localPosition;
		float t=0;
		float _t=0;
		// t reaches 1 after a third of a second, so the soldier slides 60 units left in that time.
		while(t<1){
			_t +=Time.deltaTime;
			t = _t*3;
			transform.localPosition= Vector3.Lerp(POS,POS+(new Vector3(-60,0,0)),t);
			yield return 0f;
		}

        _sSpawn.SendMessage("ReSpawn",_sID);
		yield return new WaitForSeconds(0.01f);
		_soldierObj.SetActive (false);

		// With the collider off and the body hidden, the soldier triggers nothing more until Start
		// runs again.
		GetComponent<BoxCollider>().enabled = false;
		_ripObj.SetActive (true);
	}
	
	private IEnumerator MakeHpBar(){
		_hpBar.SetActive(true);
		_hpGuageBar.fillAmount = (float)(_sHP/_GM.sHPMax[_sID-1]);
		yield return new WaitForSeconds(1f);
		
		_hpBar.SetActive(false);
	}

	private IEnumerator SoldierStat(){
		_hpGuageBar.fillAmount = 1;
		_hpBar.SetActive(false);
		// HP is refilled to this soldier's max, so LevUp picks up a raised max HP.
		_sHP = _GM.sHPMax[_sID-1];
		
		yield return 0;
	}
	
	private IEnumerator LevUp(){
		yield return new WaitForSeconds(0.05f);
		StartCoroutine(SoldierStat());
	}
	
    private IEnumerator MakeSprite(string _sReNum){
        UISprite _soldierSprite = _soldierObj.GetComponent<UISprite> ();
        UISpriteAnimation _spriteAnim = _soldierObj.GetComponent<UISpriteAnimation> ();

        _soldierSprite.spriteName = _sReNum + "_";
        _spriteAnim.namePrefix = _sReNum + "_";

        yield return 0;
    }
}
