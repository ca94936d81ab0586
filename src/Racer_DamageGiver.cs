/*
 * Deals collision damage on the owner's copy when the car hits an FPS player of another team.
 * Damage is damageMultiplier times the car's current speed, sent as a ReceiveDamage message
 * carrying this player's node. NetworkRacerPlayerScript sets the node only for the local player.
 */
using UnityEngine;

public class Racer_DamageGiver : MonoBehaviour {
	
	public float damageMultiplier;
	
	private NetworkPlayerNode playerNode;
	private NetworkPlayerConnectionInfo gameSetupScript;
	
	private Team fpsTeam;
	private GameObject fpsPlayer;

	public void SetNetworkPlayerNode(NetworkPlayerNode node){
		playerNode = node;
		Debug.Log("Racer_DamageGiver set to " + NetworkPlayerConnectionInfo.NetworkPlayerInfo(playerNode.networkPlayer));
	}
	
	public void OnCollisionEnter(Collision collision) {
		// Only the owning copy gives damage, so one hit is not counted on every peer.
		if(networkView.isMine){
			float baseDamage;
			
			GameObject go = collision.gameObject;
			NetworkFPSPlayerScript fpsPlayerScript = go.GetComponent<NetworkFPSPlayerScript>();
			
			if(fpsPlayerScript != null){
				fpsTeam = fpsPlayerScript.GetTeam();
				// Hits on FPS players of the same team deal no damage.
				if(playerNode.GetTeam() != fpsTeam) {
					NetworkRacerPlayerScript myRacerScript = gameObject.GetComponent<NetworkRacerPlayerScript>();
					
					// With damageMultiplier 2 and a speed of 15, this gives 30 damage.
					baseDamage = damageMultiplier * myRacerScript.GetCurrentSpeed();
					DamageReceiverComponent.DamageInfo di = new DamageReceiverComponent.DamageInfo(baseDamage,playerNode);
					// Objects without a ReceiveDamage handler ignore the message.
					go.SendMessage("ReceiveDamage", di, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

}
