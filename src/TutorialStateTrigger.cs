/*
 * When a collider whose root has a NetworkPlayerScript enters or exits, as the two flags allow,
 * this asks the object named TutorialManager to move to _newState.
 */
using UnityEngine;

public class TutorialStateTrigger : MonoBehaviour {

	public int _newState;
	public bool _triggerOnEnter, _triggerOnExit;

	void OnTriggerEnter (Collider collider) {
		if (_triggerOnEnter) {
			if (collider.gameObject.transform.root.GetComponent<NetworkPlayerScript>() != null) {
				GameObject.Find("TutorialManager").GetComponent<TutorialManager>().AdvanceState(_newState);
			}
		}
	}

	void OnTriggerExit (Collider collider) {
		if (_triggerOnExit) {
			if (collider.gameObject.transform.root.GetComponent<NetworkPlayerScript>() != null) {
				GameObject.Find("TutorialManager").GetComponent<TutorialManager>().AdvanceState(_newState);
			}
		}
	}
}
