using UnityEngine;

public class Effect_del : MonoBehaviour {
	
	public float _timerForDel = 0f;
	public float _timerForDelLim;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The object is destroyed once the elapsed time passes _timerForDelLim; with the default 0
		// that happens on the first frame.
		_timerForDel += Time.deltaTime * 1f;
		if (_timerForDel > _timerForDelLim) {
			Destroy(gameObject);
		}
	}
}
