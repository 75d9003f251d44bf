/*
 * Plays a staggered flash on each enable: three effects switch on 0.1 s apart and each stays on
 * for 0.2 s, finishing after 0.4 s.
 */
using UnityEngine;
using System.Collections;

public class FloorEffScript : MonoBehaviour {

	public GameObject Eff1;
	public GameObject Eff2;
	public GameObject Eff3;

	void OnEnable () {
		StartCoroutine (FloorEff());
	}

	IEnumerator FloorEff () {
		Eff1.SetActive (true);
		yield return new WaitForSeconds(0.1f);
		Eff2.SetActive (true);
		yield return new WaitForSeconds(0.1f);
		Eff3.SetActive (true);
		Eff1.SetActive (false);
		yield return new WaitForSeconds(0.1f);
		Eff2.SetActive (false);
		yield return new WaitForSeconds(0.1f);
		Eff3.SetActive (false);
	}
}
