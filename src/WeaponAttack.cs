/*
 * Drives one pooled weapon projectile. It moves along its local x axis, damages enemies, opens
 * chests and deactivates itself on contact, or deactivates after a timeout. Deactivation returns
 * it to the pool, and OnEnable resets its per-shot state when it is reused.
 */
using UnityEngine;
using System.Collections;

public class WeaponAttack : MonoBehaviour
{
	public GM _GM;
	public UISprite _weaponSprite;
	
	bool fireBallChk;
	public Animator _anim;
	public float destroyTime=2f;

	
	public bool passChk=true;
	void Awake ()
	{
		_GM = GameObject.Find ("GM").GetComponent<GM> ();
	}

	void Start ()
	{

		passChk = true;
		fireBallChk = false;
		StartCoroutine (AutoSelfDestroy ());
	}

	/// <summary>
	/// Enemy damage is picked from two flags. With fireball and skill slot 0 active, userAttack 5,
	/// userSkillA[0] 2 and sCraftLev[4] 3 give 30. Fireball alone gives userAttack times 10. Skill
	/// alone gives userAttack times userSkillA[0]. Otherwise the damage is userAttack. Every enemy
	/// hit also adds comboX to comboAmount.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		
			
		if (other.CompareTag ("Enemy")) {
			if(fireBallChk){
				if (_GM.skillActiveChk [0]) {
					
					other.GetComponent<Enemy> ().Damaged (_GM.userAttack * _GM.userSkillA [0]*(_GM.sCraftLev[4]), 0);
					
					_GM.comboAmount += _GM.comboX;
					StartCoroutine (DestroyByContact ());
				} else {
					other.GetComponent<Enemy> ().Damaged (_GM.userAttack *10, 0);
					_GM.comboAmount += _GM.comboX;
					StartCoroutine (DestroyByContact ());
				}
			}
			else{
			
					if (_GM.skillActiveChk [0]) {
						other.GetComponent<Enemy> ().Damaged (_GM.userAttack * _GM.userSkillA [0], 0);
						_GM.comboAmount += _GM.comboX;
						StartCoroutine (DestroyByContact ());
					} else {

					other.GetComponent<Enemy> ().Damaged (_GM.userAttack, 0);
						_GM.comboAmount += _GM.comboX;
						StartCoroutine (DestroyByContact ());

					}

				}

		}//end other.tag=="enemy"
		if (other.CompareTag ("Chest")) {
			other.SendMessage ("ChestOpen");
			StartCoroutine (DestroyByContact ());
		}
		if (other.CompareTag ("Obj")) {

			StartCoroutine (DestroyByContact ());
		}
	}


	/// <summary>
	/// passChk limits the sendGM message to one per activation, and OnEnable clears it again.
	/// </summary>
	void OnTriggerExit (Collider other)
	{//out dungeon

		if (other.CompareTag ("Dungeon") && passChk) {
			other.SendMessage ("sendGM");
			passChk = false;
		}
	}

	/// <summary>
	/// Falls back to sprite "100" when there is no GM or when attackSpr returns an empty name.
	/// </summary>
	void WeaponSprite ()
	{
		if (_GM==null) {
			_weaponSprite.spriteName="100";
			
		}
		else{
		_weaponSprite.spriteName = _GM.attackSpr();
		}
		if(_weaponSprite.spriteName==string.Empty){
			_weaponSprite.spriteName="100";
		}
	}

	void FixedUpdate ()
	{


		// In FixedUpdate, deltaTime is the fixed step, so this moves 2 units per second.
		transform.Translate (Time.deltaTime * 2f, 0, 0);

	}
	/// <summary>
	/// Reset here, not only in Start, because pooled objects are re-enabled without Start running
	/// again.
	/// </summary>
	void OnEnable()
	{
		passChk=true;
		fireBallChk=false;
		WeaponSprite ();
		StartCoroutine (AutoSelfDestroy ());
	}
	/// <summary>
	/// Marks the next enemy hit as a fireball and swaps the sprite. The Animator is turned off.
	/// </summary>
	void FireBallAct()
	{
		_GM._CharsManager.charsEff[0].SetActive(true);
		fireBallChk=true;
		
		
		_weaponSprite.spriteName="fireBall_01";
		_anim.enabled=false;
	}
	/// <summary>
	/// Timeout expiry, which returns the object to the pool.
	/// </summary>
	IEnumerator AutoSelfDestroy ()
	{		
		yield return new WaitForSeconds (destroyTime);
		gameObject.SetActive (false);

	}

	IEnumerator DestroyByContact ()
	{
		gameObject.SetActive (false);
		yield return 0;
	}

	/// <summary>
	/// Cancels a pending timeout so that it cannot deactivate the object after it is reused.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();
	}

}
