/*
 * Plays the door animation when a Soldier enters. passChk is set and then cleared 0.05 seconds
 * later, which gives the Animator a short pulse rather than a held state.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {
	public GameObject _GM;
	public Animator doorAnimator;
	
	// Use this for initialization
	void Start () {
		doorAnimator = GetComponent<Animator>();
		_GM = GameObject.Find ("GM");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Soldier")){
			doorAnimator.SetBool("passChk", true);
			
			StartCoroutine(passDone());
		}
	}
	
	IEnumerator passDone(){
		yield return new WaitForSeconds(0.05f);
		doorAnimator.SetBool("passChk", false);
	}
}
