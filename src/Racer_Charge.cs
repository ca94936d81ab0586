/*
 * When a racer touches a charge pickup, the charge tells the racer's hierarchy to count it and
 * moves out of reach. After a delay it returns to where it started. The isUsed flag blocks further
 * pickups until then.
 */
using UnityEngine;
using System.Collections;

public class Racer_Charge : MonoBehaviour {

	private Vector3 hiddenNode;
	public float respawnDelay = 10f;
	private Vector3 myPos;
	public AudioClip onCollectSound;

	
	private bool isUsed;
	void Start () {
		//only do this for the server + local
		if(Network.isServer || Network.isClient){
		hiddenNode = GameObject.FindWithTag("Hidden_Racer_Charges").transform.position;
		myPos = gameObject.transform.position;
		}
	}
	
	public void OnTriggerEnter (Collider collider){
		if(isUsed){
			return;
		}
		// The lookup starts from the root, so touching any child collider of a car counts.
		NetworkRacerPlayerScript racerPlayerScript = collider.gameObject.transform.root.GetComponent<NetworkRacerPlayerScript>();
		if(racerPlayerScript != null){
			// Racer_ChargeCounter on the car hierarchy receives this through PickupCharge.
			collider.SendMessageUpwards("PickupCharge");
			gameObject.transform.position = hiddenNode;
			RespawnWithDelay(respawnDelay);
			// Without this flag, both car colliders touching in the same pass could count the
			// charge twice.
			isUsed = true;
			
			//play a sound if it is the local player
			if(racerPlayerScript.localPlayer){
			// The sound plays at the charge's original position.
			AudioSource.PlayClipAtPoint(onCollectSound, myPos);
			}
		}
	}
	
	public void RespawnWithDelay(float respawnDelay){
		StartCoroutine(RespawnWithDelayHelper(respawnDelay));
	}
	
	IEnumerator RespawnWithDelayHelper(float respawnDelay){
		yield return new WaitForSeconds(respawnDelay);
		gameObject.transform.position = myPos;
		isUsed = false;
	}
}
