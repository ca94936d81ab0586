/*
 * Holds a support player's healing settings, which HealingReceiver reads from teammates.
 */
using UnityEngine;

public class HealingSender : MonoBehaviour {

	/*
	 * maxRange is the distance in Unity Units that
	 * healing support will be in effect for other
	 * players if they are within range.
	 * 
	 * amount is the max number of health points healed
	 * at 0 distance from the support player.
	 * 
	 * healPerUnit is the number of HP healed per Unity
	 * distance unit. This is calculated.
	 */
	public float maxRange;
	public float amount;
	public float healPerUnit;
	
	void Start () {
		// Healing falls linearly to zero at maxRange. Amount 20 and maxRange 10 give 2 HP per
		// unit.
		healPerUnit = amount/maxRange;
	}
	
	void Update () {
	}
}
