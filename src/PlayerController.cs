/*
 * Drives the player's attack. PlayerAttack moves the player to a floor when it changes, launches a
 * weapon from the weapon pool, and may launch a second one as a fireball. The AttackDone coroutine
 * then plays the sound and clears the animator flag. PlayerMove positions the player and the
 * companion object at fixed offsets from the floor's height.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	
	public GameObject weapon;
	public Transform attackPosition;
	public Animator playerAnimator;
	public Transform weaponSpawn;
	public GM _GM;
	public IM _IM;
	public GameObject alpredoObj;
	
	public bool _Chk = true;
	/// <summary>
	/// Last floor moved to; it starts at 0, so the first attack on floor 1 still triggers a move.
	/// </summary>
	private int _fNum;

	public void PlayerAttack (int floorNum) {
		if(_fNum != floorNum) {
			_fNum = floorNum;
			PlayerMove (floorNum);
		}
		GameObject _weapon = WeaponPoolerScript.currentW.GetPooledObject ();
		playerAnimator.SetBool ("attackChk", true);
		
		
		// Parented to the spawn point so it lives in that hierarchy, then placed at the attack
		// position at 0.6 scale.
		_weapon.transform.parent = weaponSpawn;
		_weapon.transform.position = attackPosition.position;
		_weapon.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		_weapon.SetActive (true);

		// With craft level slot 4 above zero, values below 10 out of Next(0, 100) add a second
		// weapon that receives FireBallAct.
		if(_GM.sCraftLev[4] > 0) {
			uint _fireRand = Well512.Next (0, 100);
			if(_fireRand < 10)
			{
				GameObject _weaponCh = WeaponPoolerScript.currentW.GetPooledObject ();
				_weaponCh.transform.parent = weaponSpawn;
				_weaponCh.transform.position = attackPosition.position;
				_weaponCh.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
				_weaponCh.SetActive (true);
				_weaponCh.SendMessage("FireBallAct");
			}
		}
		StartCoroutine(AttackDone());
	}

	IEnumerator AttackDone() {
		AttackSound();
		// The attack flag stays set for this short wait, so the animator can see it before it is
		// cleared.
		yield return new WaitForSeconds (0.005f);
		playerAnimator.SetBool ("attackChk", false);
		yield return 0;
	}

	void AttackSound() {
		_GM.SfxPlay(0);
	}
	
	/// <summary>
	/// Same launch as PlayerAttack, but with no floor change and no chance of a fireball.
	/// </summary>
	public void PlayerAttackCurrent () {
		GameObject _weapon = WeaponPoolerScript.currentW.GetPooledObject ();
		playerAnimator.SetBool ("attackChk", true);
		
		_weapon.transform.parent = weaponSpawn;
		_weapon.transform.position = attackPosition.position;
		_weapon.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		_weapon.SetActive (true);
		StartCoroutine(AttackDone());
	}
	
	public void PlayerMove (int floorNum) {
		// floorNum is 1-based, so floor 1 reads element 0 of dFloorM.
		float playerYpos = _GM.dFloorM [floorNum - 1].transform.localPosition.y ;
		
		// The player and alpredoObj keep fixed offsets below the floor's local Y, so they follow
		// the floor's height.
		transform.localPosition = new Vector3(-315f, playerYpos - 565, 0);
		alpredoObj.transform.localPosition = new Vector3(-69, playerYpos-278, 0);
	}
}
