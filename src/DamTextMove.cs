/*
 * Floats a damage number upward with a random sideways drift until _moveTime passes, then stops
 * steering it. Each enable rerolls the drift and deactivates the object two seconds later.
 */
using UnityEngine;
using System.Collections;

public class DamTextMove : MonoBehaviour {

	public float _dirX = 1f;
	public float _dirY = 1f;

	public float _textSpeed = 1f;
	public bool _stopChk;
	public float _moveTime;
	public int _dirRandom;
	public float _powRandom;
	
	void Start () {
		_stopChk = false;
		StartCoroutine(StopUp());
		_dirRandom = Random.Range(1, 3);
		_powRandom = Random.Range(0.1f, 0.8f);
	}
	
	void FixedUpdate () {
			if(!_stopChk){
				// Pow(-1, 1 or 2) gives -1 or 1, so the drift goes left or right.
				Vector3 tempVector = new Vector3(_powRandom * Mathf.Pow(-1, _dirRandom), _dirY, 0);
				GetComponent<Rigidbody>().velocity = tempVector * _textSpeed;
			}
	}
	
	IEnumerator StopUp(){
		yield return new WaitForSeconds(_moveTime);
		_stopChk = true;
	}
	
	void OnEnable(){
		Start ();
		Invoke ("Destroy", 2);
	}
	
	void Destroy(){
		gameObject.SetActive(false);
	}
	
	void OnDisable(){
		CancelInvoke();
		StopCoroutine(StopUp());
	}
}
