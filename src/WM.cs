/*
 * Backs one menu window, with _chk choosing which menu it serves. On each enable it rebuilds that
 * menu's boards from _GM state or purchase flags and repositions _grid, then ShakeBoard moves the
 * panel's clip offset after 0.05 s. A _chk of 1 or 4 adds nothing on enable.
 */
using UnityEngine;
using System.Collections;

public class WM : MonoBehaviour 
{
	public int _chk = 0;
	public GM _GM;
	public Menu_Char _Menu_Char;
	public Soldiers _Soldiers;
	public Minerals _Minerals;
	
	public UIGrid _grid;
	
	public GameObject[] _boardSet;
	public GameObject[] _boardComp;

	public GameObject _noneText;
	
	int _cnt = 0;
	
	Vector2 _amount = new Vector2(0f, 4f);
	Vector2 _before;
	public UIPanel _panel;
	
	void Start()
	{
		if(_chk == 1)
		{
		}
		else if(_chk == 3)
		{
			_boardSet[0].SetActive(true);
		}
		else if(_chk == 5)
		{
			Menu5Refresh();
		}
	}
	
	void OnEnable()
	{
		if(_chk == 2)
		{
			Menu2Refresh();
		}
		else if(_chk == 3)
		{
			Menu3Refresh();
		}
		else if(_chk == 4)
		{
		}
		else if(_chk == 5)
		{
			// On the first enable this refresh runs and then Start runs Menu5Refresh again,
			// because OnEnable comes before Start.
			_GM.ShopRewUpdate();
			Menu5Refresh();
		}
		else if(_chk == 6)
		{
			Menu6Refresh();
		}
		
		StartCoroutine(ShakeBoard());
		
		Debug.Log("OnEnable()");
	}
	
	void Menu4Refresh()
	{
		for(int i = 0; i < _boardSet.Length; i++)
		{
			if(!_boardSet[i].activeInHierarchy)
			{
				_boardSet[i].SetActive(true);
			}
		}
	}
	
	IEnumerator ShakeBoard()
	{
		yield return new WaitForSeconds(0.05f);
		
		if(_panel != null)
		{
			_before = _panel.clipOffset;
			// The offset is moved by _amount and set back in the same frame, so the panel ends
			// where it began.
			_panel.clipOffset = _before + _amount;
			_panel.clipOffset = _before;
		}
		
		Debug.Log("shake corutine");
	}
	
	void OnDisable()
	{		
		if(_noneText != null)
		{
			_noneText.SetActive(false);
		}
	}
	
	public void Menu2Refresh()
	{
		// Over the first itemTierCnt tiers, counts nonzero recipeTypeID entries when _boardSet has
		// boards and nonzero itemTypeID entries when _boardComp has any. For example, 3,0 and 0,0
		// give 1, so _noneText is hidden.
		_cnt = 0;
		for(int i = 0; i < _GM.itemTierCnt; i++)
		{
			if(_boardSet.Length > 0)
			{
				if(_GM.recipeTypeID[i] != 0)
				{
					_cnt++;
				}
			}
			
			if(_boardComp.Length > 0)
			{
				if(_GM.itemTypeID[i] != 0)
				{
					_cnt++;
				}
			}
		}
		
		if(_cnt == 0)
		{
			_noneText.SetActive(true);
		}
		else
		{
			_noneText.SetActive(false);
		}
		
		if(_grid != null)
		{
			_grid.Reposition();
		}
	}
	
	public void Menu3Refresh()
	{
		// Shows each board whose soldier level is above 0, plus the next board when its level is
		// 0, and never hides a board here. Levels 2,1,0,0 show boards 0 to 2.
		for(int i = 0; i < _boardSet.Length; i++)
		{
			if(_GM.soldierLevList[i] > 0)
			{
				if(!_boardSet[i].activeInHierarchy)
				{
					_boardSet[i].SetActive(true);
				}
				if(i + 1 < _boardSet.Length)
				{
					if(_GM.soldierLevList[i + 1] == 0)
					{
						_boardSet[i + 1].SetActive(true);
					}
				}
			}
		}
		
		if(_grid != null)
		{
			_grid.Reposition();
		}
	}
	
	public void Menu3Update()
	{
		for(int i = 0; i < _boardSet.Length; i++)
		{
			if(_boardSet[i].activeInHierarchy)
			{
				_boardSet[i].GetComponent<Board_S>().BoardUpdate();
			}
		}
	}
	
	public void Menu6Refresh()
	{
		if(_chk == 6)
		{
			// Shows boards 0 through pickAxCnt inclusive, so pickAxCnt 2 shows three boards;
			// nothing changes once pickAxCnt reaches the board count.
			if(_GM.pickAxCnt < _boardSet.Length)
			{
				for(int i = 0; i <= _GM.pickAxCnt; i++)
				{
					_boardSet[i].SetActive(true);
				}
			}
		}
	}
	
	public void Menu5Refresh()
	{
		for(int i = 0; i < _boardSet.Length; i++)
		{
			_boardSet[i].SetActive(true);
		}
		
		if(_boardComp.Length > 0)
		{
			// GetInt returns 0 for a missing key, so a package that was never bought keeps its
			// board shown.
			if(PlayerPrefs.GetInt("buyPackage_00") > 0)
			{
				_boardComp[0].SetActive(false);
			}
			else
			{
				_boardComp[0].SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("buyPackage_01") > 0)
			{
				_boardComp[1].SetActive(false);
			}
			else
			{
				_boardComp[1].SetActive(true);
			}
		}
		
		if(_grid != null)
		{
			_grid.Reposition();
		}
	}
}
