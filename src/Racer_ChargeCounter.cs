/*
 * Counts the charges a racer holds, up to maxCharges, and updates the charge animation and both
 * particle effects to match. Racer_Charge raises the count through the PickupCharge message;
 * ResetChargeCounter and OnDeath set it back to zero.
 */
using UnityEngine;

public class Racer_ChargeCounter : MonoBehaviour {

	public int numCharges;
	public int maxCharges = 10;
	private RacerAnimationControllerScript racerAnimScript;
	 
	private OnBonnetScript racerOnBonnetScript;
	private TrailingScript racerTrailingScript;
	// Use this for initialization
	void Start () {
		numCharges = 0;

		racerAnimScript = gameObject.GetComponentInChildren<RacerAnimationControllerScript>();
		racerOnBonnetScript = gameObject.GetComponentInChildren<OnBonnetScript>();
		racerTrailingScript = gameObject.GetComponentInChildren<TrailingScript>();
	}
	
	public void PickupCharge() {
		numCharges++;
		// Capped, so with maxCharges 10 an 11th pickup leaves 10 but still refreshes the
		// particles.
		if (numCharges > maxCharges) {
			numCharges = maxCharges;
		}
		// The charge extends only when going from 0 to 1 charges.
		if (numCharges == 1) {
				racerAnimScript.PlayCharge(true);
		}
		racerOnBonnetScript.SetParticlesEmitted(numCharges);
		racerTrailingScript.SetParticlesEmitted(numCharges);
	}
	
	public void ResetChargeCounter(){
		numCharges = 0;
		racerAnimScript.PlayCharge(false);
		racerOnBonnetScript.SetParticlesEmitted(numCharges);
		racerTrailingScript.SetParticlesEmitted(numCharges);
	}
	
	public int GetNumCharges() {
		return numCharges;
	}
	public void OnDeath() {
		ResetChargeCounter();
	}
}
