using UnityEngine;
using System.Collections;

public class TutoScript : MonoBehaviour 
{
	public GM _GM;
	public Minerals _Minerals;
	public WalpredoScr _WalpredoScr;
	
	public Transform[] tutoTransform;
	public UIScrollBar[] menuScroll;
	public GameObject tutoFinger;
	public GameObject tutoBG;
	
	public int _tutoSort = 0;
	
	Coroutine _fingerDisable;
	
	void Start()
	{
		if(PlayerPrefs.HasKey("tutoSort_data"))
		{
			_tutoSort = PlayerPrefs.GetInt("tutoSort_data");
		}
		
		// A saved index at or past tutoTransform.Length means every step is done, so the manager
		// never starts.
		if(_tutoSort < tutoTransform.Length)
		{
			StartCoroutine(TutoManager());
		}
	}
	
	IEnumerator TutoManager()
	{
		yield return new WaitForSeconds(2f);
		
		while(_GM.introObj.activeInHierarchy)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		while(_tutoSort < tutoTransform.Length)
		{
			// A visible finger blocks the next step until it is touched or hidden by the 10 s
			// timer.
			if(!tutoFinger.activeInHierarchy)
			{
				// Each branch matches one _tutoSort value, but for some of them the TutoStart
				// argument, which picks the target slot and window, differs: _tutoSort 1 uses step
				// 2, 2 uses 1, 6 uses 8 and 8 uses 6.
				if(GameData.floorCnt == 1 && _tutoSort == 0)
				{
					// StartCoroutine runs TutoStart up to its first yield at once, so except for
					// step 7, _tutoSort is already advanced and saved before the text call.
					StartCoroutine(TutoStart(0));
					_WalpredoScr.TutoText(63);
				}
				else if( GameData.goldCurrent >= 21 && _tutoSort == 2)
				{
					StartCoroutine(TutoStart(1));
					_WalpredoScr.TutoText(65);
				}	
				else if(GameData.goldCurrent >= 14 && _tutoSort == 1)
				{
					StartCoroutine(TutoStart(2));
					_WalpredoScr.TutoText(64);
				}
				else if(GameData.floorCnt >= 4 && _tutoSort == 3)
				{
					StartCoroutine(TutoStart(3));
					_WalpredoScr.TutoText(66);
				}
				else if(GameData.floorCnt >= 4 && _tutoSort == 4)
				{
					// StartCoroutine fails on an inactive object, so the button is activated
					// before MoveTop runs.
					if(_GM._TopBotBtn.gameObject.activeInHierarchy)
					{
						_GM._TopBotBtn.MoveTop();
					}
					else
					{
						_GM._TopBotBtn.gameObject.SetActive(true);
						_GM._TopBotBtn.MoveTop();
					}
					
					StartCoroutine(TutoStart(4));
					_WalpredoScr.TutoText(67);
				}
				else if(GameData.goldCurrent >= 120 && _tutoSort == 5)
				{
					StartCoroutine(TutoStart(5));
					_WalpredoScr.TutoText(68);
				}
				else if(_Minerals.userMineral[0] >= 500 && _Minerals.userMineral[1] >= 100 && _tutoSort == 8)
				{
					StartCoroutine(TutoStart(6));
					_WalpredoScr.TutoText(71);
				}
				else if(GameData.floorCnt >= 20 && _tutoSort == 7)
				{
					// The goblin is shown first because step 7 targets its transform.
					_GM.mFloorM[1].GetComponent<FloorInfo>()._goblin.SetActive(true);
					if(_GM._TopBotBtn.gameObject.activeInHierarchy)
					{
						_GM._TopBotBtn.MoveTop();
					}
					else
					{
						_GM._TopBotBtn.gameObject.SetActive(true);
						_GM._TopBotBtn.MoveTop();
					}
					StartCoroutine(TutoStart(7));
					_WalpredoScr.TutoText(70);
				}
				else if(GameData.floorCnt >= 10 && _tutoSort == 6)
				{
					StartCoroutine(TutoStart(8));
					_WalpredoScr.TutoText(69);
				}
				else if(_Minerals.userMineral[0] >= 100 && _Minerals.userMineral[1] >= 500 && _tutoSort == 9)
				{
					StartCoroutine(TutoStart(9));
					_WalpredoScr.TutoText(72);
				}
				else if(GameData.floorCnt >= 100 && _tutoSort == 10)
				{
					StartCoroutine(TutoStart(10));
					_WalpredoScr.TutoText(73);
				}
			}
			
			yield return new WaitForSeconds(1f);
		}
		
		yield return 0;
	}
	
	IEnumerator TutoStart(int _t)
	{
		// tutoBG stays on for steps that only point the finger and is turned off for steps that
		// open a window.
		tutoBG.SetActive(true);
		tutoFinger.SetActive(false);
		_GM.CloseUIWindows();
		
		if(_t == 0)
		{
			// Steps 0, 4 and 7 fill their tutoTransform slot with an object found at run time; the
			// other steps use the slot as assigned.
			tutoTransform[_t] = _GM.dFloorM[0].transform;
			tutoFinger.SetActive(true);
			// Parenting comes first so that the localPosition below is an offset in the target's
			// own space.
			tutoFinger.transform.parent = tutoTransform[_t];

			tutoFinger.transform.localPosition = new Vector3(213f, -141f, 0f);
		}
		else if(_t == 3)
		{
			tutoFinger.SetActive(true);
			tutoFinger.transform.parent = tutoTransform[_t];

			tutoFinger.transform.localPosition = new Vector3(10f, -62f, 0f);
		}
		else if(_t == 4)
		{
			tutoTransform[_t] = _GM.mFloorM[0].transform;
			tutoFinger.SetActive(true);
			tutoFinger.transform.parent = tutoTransform[_t];

			tutoFinger.transform.localPosition = new Vector3(-235f, -169f, 0f);
		}
		else if(_t == 7)
		{
			tutoTransform[_t] = _GM.mFloorM[1].GetComponent<FloorInfo>()._goblin.transform;
			yield return new WaitForSeconds(0.1f);
			tutoFinger.SetActive(true);
			tutoFinger.transform.parent = tutoTransform[_t];
			tutoFinger.transform.localPosition = new Vector3(12f, -16f, 0f);
		}
		else if(_t == 1 || _t == 5 || _t == 10)
		{
			UIWindow.GetWindow(1).ShowAlternative();
			if(_t == 1 || _t == 5)
			{
				menuScroll[0].value = 0f;
			}
			else 
			{
				menuScroll[0].value = 100f;
			}
			tutoBG.SetActive(false);
			tutoFinger.SetActive(true);
			tutoFinger.transform.parent = tutoTransform[_t];
			tutoFinger.transform.localPosition = Vector3.zero;
		}
		else if(_t == 2)
		{
			UIWindow.GetWindow(3).ShowAlternative();
			menuScroll[2].value = 0f;
			tutoBG.SetActive(false);
			tutoFinger.SetActive(true);
			tutoFinger.transform.parent = tutoTransform[_t];
			tutoFinger.transform.localPosition = Vector3.zero;
		}
		else if(_t == 6)
		{
			UIWindow.GetWindow(4).ShowAlternative();
			menuScroll[3].value = 0f;
			tutoBG.SetActive(false);
			tutoFinger.SetActive(true);
			tutoFinger.transform.parent = tutoTransform[_t];
			tutoFinger.transform.localPosition = Vector3.zero;
		}
		else if(_t == 9)
		{
			// When _GM.itemTypeTier[0] is not 0 this step shows no finger, but the index still
			// advances and the text line still appears.
			if(_GM.itemTypeTier[0] == 0)
			{
				UIWindow.GetWindow(2).ShowAlternative();
				menuScroll[1].value = 0f;
				tutoBG.SetActive(false);
				tutoFinger.SetActive(true);
				tutoFinger.transform.parent = tutoTransform[_t];
				tutoFinger.transform.localPosition = Vector3.zero;
			}
			else
			{
				FingerTouch();
			}
		}
		else
		{
			tutoFinger.SetActive(true);
			tutoFinger.transform.parent = tutoTransform[_t];
			tutoFinger.transform.localPosition = Vector3.zero;
		}
		
		_tutoSort++;
		// Saving at once makes a restart resume at the next step rather than repeat this one.
		PlayerPrefs.SetInt("tutoSort_data", _tutoSort);
		
		// A step shown without a finger leaves its auto-hide running; it must not close this hint.
		if(_fingerDisable != null)
		{
			StopCoroutine(_fingerDisable);
		}
		_fingerDisable = StartCoroutine(FingerSelfDisable());
		yield return 0;
	}
	
	IEnumerator FingerSelfDisable()
	{
		yield return new WaitForSeconds(10f);
		tutoFinger.SetActive(false);
		_WalpredoScr.TutoTextOff();
		tutoFinger.transform.parent = transform;
		tutoFinger.transform.localPosition = Vector3.zero;
	}
	
	public void FingerTouch()
	{
		tutoFinger.SetActive(false);
		_WalpredoScr.TutoTextOff();
		tutoFinger.transform.parent = transform;
		tutoFinger.transform.localPosition = Vector3.zero;
		
		if(_fingerDisable != null)
		{
			StopCoroutine(_fingerDisable);
			_fingerDisable = null;
		}
	}
}
