/*
 * Tells every target's MovingObjectScript when the local player starts or stops standing in this
 * trigger. FixedUpdate clears _triggering and OnTriggerStay sets it again, so Update compares this
 * frame against the last one to find the start or end.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggeringScript : MonoBehaviour {
	
	public List<GameObject> _targetObjects;
	NetworkFPSPlayerScript  fpsScript;
    bool _triggeredLastFrame, _triggering;
    
    // Use this for initialization
	void Start () {
		
	}
	
	void Update () {
        // This runs only on the frame the flag turns on, so the targets get one call for each
        // entry.
        if (_triggering && !_triggeredLastFrame) {                           //Starts triggering - first frame; toggles every object hooked up to this object.
            foreach (GameObject t in _targetObjects) {
                MovingObjectScript _script = t.GetComponent<MovingObjectScript>();
                _script.SetFPSTriggerOn();
            }
        }
        else if (!_triggering && _triggeredLastFrame) {
            foreach (GameObject t in _targetObjects) {
                MovingObjectScript _script = t.GetComponent<MovingObjectScript>();
                _script.SetFPSTriggerOff();
            }
        }
        // This is stored after both checks so the next frame compares against this one.
        _triggeredLastFrame = _triggering;
	}

	void FixedUpdate() {
		_triggering=false;
	}

	void OnTriggerStay(Collider collider) {
		fpsScript = collider.gameObject.transform.root.GetComponent<NetworkFPSPlayerScript>();
        if (fpsScript && fpsScript.localPlayer) { _triggering=true; }
	}
}
