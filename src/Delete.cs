using UnityEngine;

public class Delete : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter (Collider other) {
		// This destroys anything that enters the trigger, with no tag check.
		Destroy (other.gameObject);
	}
}
