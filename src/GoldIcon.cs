/*
 * Sets goldChk when a Gold-tagged collider touches the icon and clears it after 0.005 seconds,
 * pulsing the animation.
 */
using UnityEngine;
using System.Collections;

public class GoldIcon : MonoBehaviour
{
	public Animator _goldAnim;
	

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Gold")
		{
			_goldAnim.SetBool("goldChk", true);
			StartCoroutine(AnimDone());
		}
	}
	
	IEnumerator AnimDone()
	{
		yield return new WaitForSeconds(0.005f);
		_goldAnim.SetBool("goldChk", false);
	}
}
