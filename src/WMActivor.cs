/*
 * Activates _WM whenever this object is enabled, unless _WM is already active in the hierarchy.
 */
using UnityEngine;

public class WMActivor : MonoBehaviour
{
	public GameObject _WM;

	void OnEnable()
	{
		if(!_WM.activeInHierarchy)
		{
			_WM.SetActive(true);
		}
	}
}
