/*
 * Places a goblin at a random x between -125 and 125 when enabled; DisableAct stops its fade and
 * hides it.
 */
using UnityEngine;

public class GoblinScript : MonoBehaviour
{
	public bool clickChk;
	public TweenAlpha _tA;
	
	void OnEnable()
	{
		clickChk=false;
		int _posX = (int)Well512.Next(-125,125);
		transform.localPosition = new Vector3(_posX, -174f, 0);
	}
	
	public void DisableAct()
	{
		_tA.enabled=false;		
		gameObject.SetActive(false);
	}
}
