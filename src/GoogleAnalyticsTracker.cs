/*
 * Holds a GM reference; its Start and Update hooks are empty.
 */
using UnityEngine;

public class GoogleAnalyticsTracker : MonoBehaviour {

	public GM _GM;

	void Start () {
	}
	
	void Update () {
	
	}
}
