/*
 * Each enable places the text at a random x within ±_ranSizeX and replays the position tween with
 * x held fixed.
 */
using UnityEngine;

public class DamTextScript : MonoBehaviour {

	public GameObject _damText;
	public UILabel _text;
	public TweenPosition _tPos;
	public float _ranSizeX = 20f;
		
	void OnEnable(){
		float _ranPosX = Random.Range(-_ranSizeX, _ranSizeX);
		
		_tPos.from.x = _ranPosX;
		_tPos.to.x = _ranPosX;
		
		_tPos.enabled = true;
		_tPos.ResetToBeginning();
	}
	
	void OnDisable(){
		_tPos.enabled = false;
	}
}
