/*
 * Centres two scroll views on demand by enabling the matching UICenterOnChild for 0.1 s and then
 * disabling it, so the view stays free to drag afterwards; Start turns the top one off after the
 * same delay.
 */
using UnityEngine;
using System.Collections;

public class TopBotBtn : MonoBehaviour 
{
	public UICenterOnChild _topCenterScr;
	public UICenterOnChild _botCenterScr;
	
	void Start()
	{
		StartCoroutine(CenterReset());
	}
	
	public void MoveTop()
	{
		StartCoroutine(MoveScroll(0));
	}
	
	public void MoveBottom()
	{
		StartCoroutine(MoveScroll(1));
	}
	
	IEnumerator CenterReset()
	{
		yield return new WaitForSeconds(0.1f);
		_topCenterScr.enabled = false;
	}
	
	/// <summary>
	/// A value of 0 moves the top view and 1 the bottom; any other value does nothing.
	/// </summary>
	IEnumerator MoveScroll(int _chk)
	{
		if(_chk == 0)
		{
			_topCenterScr.enabled = true;
			yield return new WaitForSeconds(0.1f);
			_topCenterScr.enabled = false;
		}
		else if(_chk == 1)
		{
			_botCenterScr.enabled = true;
			yield return new WaitForSeconds(0.1f);
			_botCenterScr.enabled = false;
		}
		
		yield return 0;
	}
}
