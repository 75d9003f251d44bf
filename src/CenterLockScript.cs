/*
 * Toggles a lock mode for the dungeon view. CenterLockAct switches between the lock and unlock
 * icons, hides or shows the _ui objects, sets GM.followingChk and calls GM.LockScroll with 1 when
 * locking and 0 when unlocking. FollowDungeon, while following is on, marks the center object on
 * one of the last floors and clears the others.
 */
using UnityEngine;

public class CenterLockScript : MonoBehaviour
{
	public void CenterLockAct()
	{
		// Lock mode is on when _lockObj is shown, so the active state of _unlockObj decides which
		// way to toggle.
		if (this._unlockObj.activeInHierarchy)
		{
			this._unlockObj.SetActive(false);
			this._lockObj.SetActive(true);
			this._GM.LockScroll(1);
			for (int i = 0; i < this._ui.Length; i++)
			{
				this._ui[i].SetActive(false);
			}
			this._GM.followingChk = true;
			this.FollowDungeon();
		}
		else
		{
			this._unlockObj.SetActive(true);
			this._lockObj.SetActive(false);
			this._GM.LockScroll(0);
			for (int j = 0; j < this._ui.Length; j++)
			{
				this._ui[j].SetActive(true);
			}
			this._GM.followingChk = false;
			// Unlocking clears the center objects of the last three floors, or of every floor when
			// there are fewer than three; with 2 floors the loop clears indexes 1 and 0.
			if (GameData.floorCnt < 3)
			{
				for (int k = 1; k <= GameData.floorCnt; k++)
				{
					this._GM.dFloorM[GameData.floorCnt - k].GetComponent<DungeonButton>()._centerObj.SetActive(false);
				}
			}
			else
			{
				this._GM.dFloorM[GameData.floorCnt - 1].GetComponent<DungeonButton>()._centerObj.SetActive(false);
				this._GM.dFloorM[GameData.floorCnt - 2].GetComponent<DungeonButton>()._centerObj.SetActive(false);
				this._GM.dFloorM[GameData.floorCnt - 3].GetComponent<DungeonButton>()._centerObj.SetActive(false);
			}
		}
	}

	public void FollowDungeon()
	{
		if (this._GM.followingChk)
		{
			if (GameData.floorCnt == 1)
			{
				this._GM.dFloorM[GameData.floorCnt - 1].GetComponent<DungeonButton>()._centerObj.SetActive(true);
			}
			else if (GameData.floorCnt == 2)
			{
				this._GM.dFloorM[GameData.floorCnt - 2].GetComponent<DungeonButton>()._centerObj.SetActive(false);
				this._GM.dFloorM[GameData.floorCnt - 1].GetComponent<DungeonButton>()._centerObj.SetActive(true);
			}
			else
			{
				// With three or more floors the marker sits on the second-to-last floor: for 5
				// floors, index 3 is set and indexes 2 and 4 are cleared.
				this._GM.dFloorM[GameData.floorCnt - 3].GetComponent<DungeonButton>()._centerObj.SetActive(false);
				this._GM.dFloorM[GameData.floorCnt - 1].GetComponent<DungeonButton>()._centerObj.SetActive(false);
				this._GM.dFloorM[GameData.floorCnt - 2].GetComponent<DungeonButton>()._centerObj.SetActive(true);
			}
			this._GM.LockScroll(1);
		}
	}

	public GameObject _unlockObj;

	public GameObject _lockObj;

	public Transform _scrollView;

	public Transform _centerPv;

	public UICenterOnChild _centerScr;

	public GM _GM;

	public GameObject[] _ui;

	private float _y;
}
