/*
 * Unlocks each of the four skills once the floor reached is at least its GM.skillUnlockNum entry,
 * showing its button and unlocking its board.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour {
	public GM _GM;
	public GameObject _skill01, _skill02, _skill03, _skill04;
	public Board_Char _board01, _board02, _board03, _board04;

	public bool _unlockChk01, _unlockChk02, _unlockChk03, _unlockChk04;

	public void SkillManagerUpdate(){
		// A zero floor is taken as unset and seeded from the saved floor count.
		if(_GM._tempFloor == 0)
			_GM._tempFloor = GameData.floorCnt;

		// The unlock flags keep a skill from being unlocked again on later calls: with
		// skillUnlockNum[0] at 10, floor 12 unlocks skill 1 once.
		if(_GM._tempFloor >= _GM.skillUnlockNum[0] && !_unlockChk01){
			_unlockChk01 = true;
			_skill01.SetActive(true);
			_board01._unlockChk = true;
			_board01.BoardUpdate();
		}
		if(_GM._tempFloor >= _GM.skillUnlockNum[1] && !_unlockChk02){
			_unlockChk02 = true;
			_skill02.SetActive(true);
			_board02._unlockChk = true;
			_board02.BoardUpdate();
		}
		if(_GM._tempFloor >= _GM.skillUnlockNum[2] && !_unlockChk03){
			_unlockChk03 = true;
			_skill03.SetActive(true);
			_board03._unlockChk = true;
			_board03.BoardUpdate();
		}
		if(_GM._tempFloor >= _GM.skillUnlockNum[3] && !_unlockChk04){
			_unlockChk04 = true;
			_skill04.SetActive(true);
			_board04._unlockChk = true;
			_board04.BoardUpdate();
		}
	}
}
