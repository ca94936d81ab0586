/*
 * A soldier charge point: a trigger that gives the local soldier who enters it without a charge
 * its charge, to be carried into the enemy generator (GeneratorFPSChargesScript).
 */
using UnityEngine;

public class SoldierChargePoint : MonoBehaviour {
	void OnTriggerEnter(Collider collider)
	{
		NetworkFPSPlayerScript fpsScript = collider.gameObject.transform.root.GetComponent<NetworkFPSPlayerScript>();
		
		if (fpsScript && fpsScript.localPlayer && !fpsScript.HasCharge())
			fpsScript.SetHasCharge(true);
	}
}
