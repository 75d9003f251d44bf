/*
 * Each time this object is enabled, it turns every object in boardSet off and on so that each one
 * reruns its own OnEnable.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour {

	public GameObject[] boardSet;

	void OnEnable () {
		Debug.Log("OnEnable()");
		for (int i = 0; i < boardSet.Length; i++)
		{
			boardSet[i].SetActive(false);
			boardSet[i].SetActive(true);
		}
	}
}
