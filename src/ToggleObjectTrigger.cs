/*
 * The renderer is hidden in Awake, shown when any collider enters, and hidden when any collider
 * exits.
 */
using UnityEngine;


public class ToggleObjectTrigger : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		renderer.enabled=false;
	}
	
	void OnTriggerEnter() {
		renderer.enabled=true;
	}
	
	void OnTriggerExit() {
		renderer.enabled=false;
	}
}
