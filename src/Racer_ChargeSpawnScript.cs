/*
 * At Start, spawns one charge under racer_Charge_Parent at each object tagged as a charge
 * spawnpoint, with the spawnpoint's position and rotation, and hides that marker's renderer. Each
 * marker needs a Renderer.
 */
using UnityEngine;

public class Racer_ChargeSpawnScript : MonoBehaviour {

	public Racer_Charge racerChargePrefab;
	public Transform racer_Charge_Parent;
	private Transform tempSpawnpoint;
	private GameObject[] chargesSpawnpoints;

	void Start () {
		//grab all charge spawnpoints
		chargesSpawnpoints = GameObject.FindGameObjectsWithTag("Racer_Charges_Spawnpoint");
		for (int i = 0; i < chargesSpawnpoints.Length; i++) {

			//instantiate at that spot!
			tempSpawnpoint = chargesSpawnpoints[i].transform;
			Racer_Charge racerCharge = (Racer_Charge)Instantiate(racerChargePrefab, tempSpawnpoint.position, tempSpawnpoint.rotation);
			racerCharge.gameObject.transform.parent = racer_Charge_Parent;

			//hide the spawnmarker
			chargesSpawnpoints[i].GetComponent<Renderer>().enabled = false;
		}
	}
}
