/*
 * Deals a fixed damageWhenHit to whatever the projectile collides with, through ReceiveDamage,
 * credited to the NetworkPlayerNode set by SetNetworkPlayerNode. Only the instance whose
 * networkView is mine applies the damage, so remote copies do not apply it again.
 */
using UnityEngine;

public class Network_DamageDealer : MonoBehaviour {
	
	public float damageWhenHit;
	NetworkPlayerNode playerNode;
	
	NetworkPlayerConnectionInfo gameSetupScript; 
	
	public void SetNetworkPlayerNode(NetworkPlayerNode node)
	{
		playerNode = node;
		Debug.Log("Network_DamageDealer set to "+ NetworkPlayerConnectionInfo.NetworkPlayerInfo(playerNode.networkPlayer)); 
	}
	
	public void OnCollisionEnter(Collision collision) 
	{
		if(networkView.isMine)
		{
			GameObject objectHit = collision.gameObject;
			print (" Network_DamageDealer hit " + objectHit.name);
			   
	        DamageReceiverComponent.DamageInfo damageInfo = new 
	        	DamageReceiverComponent.DamageInfo(damageWhenHit, playerNode);
	        
	        objectHit.SendMessage ("ReceiveDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
		}
	}
}
