/*
 * Moves a pooled gold pickup. It drifts upward for _moveTime seconds, then falls under gravity for
 * _upTime. It then tweens to GM._goldTransform and hides 0.6 seconds later.
 */
using UnityEngine;
using System.Collections;

public class GoldEffMove : MonoBehaviour
{	
	public bool _stopChk;
	public float _moveTime;
	public float _upTime;
	public float _dirX=1f;
	public float _dirY=1f;
	public float _textSpeed=1f;
	public int _dirRandom;
	public float _powRandom;
	
	public string _to;
	public Rigidbody _rigidBody;
	public TweenTransform _tweenTransform;

	void Start ()
	{
		_stopChk=false;
		_rigidBody.useGravity=true;
		StartCoroutine(StopUp());
		_dirRandom = Random.Range(1,3);
		_powRandom=Random.Range(0.1f,0.8f);
		_dirY = Random.Range(0.9f,1.2f);
		_tweenTransform.to=GM._goldTransform;
	}
	
	void FixedUpdate()
	{
		if(!_stopChk)
		{
		// _dirRandom is 1 or 2, so the sideways speed is plus or minus _powRandom; values 1 and
		// 0.5 give -0.5. Setting the velocity every step cancels gravity until _stopChk is set.
		Vector3 newPos= new Vector3(_powRandom * Mathf.Pow(-1, _dirRandom),_dirY,0); 
		_rigidBody.velocity = newPos * _textSpeed;
		}
	}
	
	IEnumerator StopUp()
	{
		yield return new WaitForSeconds(_moveTime);
		_stopChk=true;
		yield return new WaitForSeconds(_upTime);
		_rigidBody.useGravity=false;
		_tweenTransform.enabled=true;
		_tweenTransform.ResetToBeginning();
		yield return new WaitForSeconds(0.6f);
		SelfDestroy();
	}
	
	
	public void SelfDestroy()
	{
		_tweenTransform.enabled=false;	
		gameObject.SetActive(false);	
	}
	
	void OnEnable()
	{
		Start();
	}
	
	void OnDisable()
	{
		_tweenTransform.enabled=false;	
		StopCoroutine(StopUp());
	}
}
