/*
 * Both trigger callbacks take no collider and do nothing.
 */
using UnityEngine;

public class SoundTogglerCSharp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter () {
	}

	void OnTriggerExit () {
	}
}
