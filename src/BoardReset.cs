/*
 * When its object becomes visible after having been invisible, turns it off and on so that the
 * OnEnable handlers run again.
 */
using UnityEngine;

public class BoardReset : MonoBehaviour
{
	private bool _visChk;

	void OnBecameVisible ()
	{
		if (_visChk)
		{
			gameObject.SetActive(false);
			gameObject.SetActive(true);
			_visChk = false;
		}
	}

	void OnBecameInvisible()
	{
		_visChk = true;
	}
}
