/*
 * Deactivates the object _destroyTime seconds after each enable; disabling it earlier cancels the
 * pending call.
 */
using UnityEngine;

public class DisableScript : MonoBehaviour {
	public float _destroyTime = 2.0f;

	void OnEnable(){
		Invoke ("Destroy", _destroyTime);
	}
	void Destroy(){
		gameObject.SetActive(false);
	}

	void OnDisable(){
		CancelInvoke();
	}
}
