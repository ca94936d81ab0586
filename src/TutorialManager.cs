/*
 * Holds the current tutorial step. A step is accepted only if it is exactly one above the current
 * one, so triggers that fire out of order are ignored.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public GUIText _instructions;
	public int _state;

	// Use this for initialization
	void Start () {
		StartTutorial();
	}

	public void AdvanceState (int newState) {
		if (newState == _state+1) {
			_state = newState;
			InitializeNewState();
		}
	}

	public virtual void InitializeNewState () {
	}

	public virtual void StartTutorial () { 
	}

}
