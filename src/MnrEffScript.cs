/*
 * Replays its position tween from the start each time the object is enabled, and stops it when
 * disabled.
 */
using UnityEngine;

public class MnrEffScript : MonoBehaviour {

    public UISprite _sprite;
    public TweenPosition _tweenPos;

	// Use this for initialization
	void Start () {
	
        _tweenPos.enabled = true;
        _tweenPos.ResetToBeginning();

	}

    void OnEnable()
    {
        Start();
    }
	

    void OnDisable()
    {
        _tweenPos.enabled = false;
    }
}
