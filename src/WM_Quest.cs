/*
 * On every enable, copies GameData.bestFloor and totalFloor into _GM.archiveData slots 0 and 1 and
 * makes the same delayed clip-offset move as WM; Start repositions the grid once.
 */
using UnityEngine;
using System.Collections;

public class WM_Quest : MonoBehaviour 
{
	public GM _GM;
	public Quests _Quests;
	public UIGrid _grid;
	public int _cnt;
	
	Vector2 _amount = new Vector2(0f, 4f);
	Vector2 _before;
	public UIPanel _panel;
	
	void Start()
	{
		_grid.Reposition();
	}
	
	void OnEnable()
	{
		_GM.archiveData[0] = GameData.bestFloor;
		_GM.archiveData[1] = GameData.totalFloor;
		StartCoroutine(ShakeBoard());
	}
	
	IEnumerator ShakeBoard()
	{
		yield return new WaitForSeconds(0.05f);
		
		if(_panel != null)
		{
			_before = _panel.clipOffset;
			_panel.clipOffset = _before + _amount;
			_panel.clipOffset = _before;
		}
		
		Debug.Log("shake corutine");
	}
}
