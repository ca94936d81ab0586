/*
 * Rocket-style projectile that explodes on impact and deals area damage that falls off with
 * distance. The owning instance handles the collision and tells the other peers by RPC to show the
 * explosion and destroy their copies. Every copy also destroys itself after rocketLifetime
 * seconds. Damage is credited to the NetworkPlayerNode set through SetNetworkPlayerNode.
 */
using UnityEngine;
using System.Collections.Generic;

public class Network_AreaEffectDamageDealer : MonoBehaviour {
	public GameObject explosion;
	NetworkPlayerNode playerNode;
	public bool printVerboseInfo;
	public Transform smokeTrail;
	public float damageFallOffMultiplier = 1.0f;
	public float damageWhenHit = 100f;
	public float explosionRadius = 3.0f;
	public float rocketLifetime = 3.0f;
		
	public void Start()
	{
		gameObject.rigidbody.useGravity = false;
		Invoke ("Kill", rocketLifetime);
		
		if (networkView.isMine) 
		{
			// Remote copies schedule the same timed Kill.
			networkView.RPC("RPC_InvokeKill", RPCMode.Others);
		}
	}
	
	public void IgnoreColliders(List<Collider> ignoreColliderList)
	{
		foreach(Collider collider in ignoreColliderList)
		{
			Physics.IgnoreCollision(collider, this.collider);
		}
	}

	public void SetNetworkPlayerNode(NetworkPlayerNode node)
	{
		// Turns off collisions with every object tagged RacerTunnel, so the projectile passes
		// through them.
		GameObject[] tunnels = GameObject.FindGameObjectsWithTag("RacerTunnel");
		foreach(GameObject tunnel in tunnels)
		{
			Physics.IgnoreCollision(tunnel.transform.collider, this.collider);
		}
		playerNode = node;
		Debug.Log("Network_DamageDealer set to "+ NetworkPlayerConnectionInfo.NetworkPlayerInfo(playerNode.networkPlayer)); 
	}
	
	public void OnCollisionEnter(Collision collision) 
	{		
		float distance = 0f; 
		
		if(networkView.isMine)
		{
			// The explosion uses the first contact point, rotated from world up to the contact
			// normal.
			ContactPoint contactPoint = collision.contacts[0];
		    Quaternion rotation       = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
	    	networkView.RPC("RPC_RocketDestroySync", RPCMode.Others, contactPoint.point, rotation);
	    	Instantiate(explosion, contactPoint.point, rotation);
			
			
			Vector3 explosionPos = contactPoint.point;
			
			Collider[] colliders = Physics.OverlapSphere (explosionPos, explosionRadius);
			List<GameObject> damagedObjects = new List<GameObject>();
			foreach (Collider hit in colliders) 
			{
				// A GameObject with several colliders in range is damaged only once.
				if (hit && hit.gameObject != this.gameObject && !damagedObjects.Contains(hit.gameObject)) 
				{
					damagedObjects.Add(hit.gameObject);
					Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPos);
					distance = Vector3.Distance(closestPoint, explosionPos);
					// Linear falloff measured from the nearest point of the target's bounds. With
					// explosionRadius 3, damageWhenHit 100 and multiplier 1, a distance of 1.5
					// gives 50, and 3 or more gives 0.
					float damageWhenHitWithFallOff = (1.0f - Mathf.Clamp01(distance / explosionRadius)) * damageWhenHit * damageFallOffMultiplier;
					if(printVerboseInfo)
					{	
						print ("Area effect explosion hit " + hit.name);
						print ("Explosion distance from target: " + distance);
	  					print ("damageWhenHit: " + damageWhenHit);
						print (1 - Mathf.Clamp01(distance / explosionRadius));
						print ("Area Effect Damage: " + damageWhenHitWithFallOff);
					}
					DamageReceiverComponent.DamageInfo damageInfo = new 
					DamageReceiverComponent.DamageInfo(damageWhenHitWithFallOff, playerNode);
					
					// Objects without a ReceiveDamage handler are skipped without error.
					hit.gameObject.SendMessage ("ReceiveDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			Kill();
		}
	}
	
	[RPC]
	void RPC_RocketDestroySync(Vector3 contactPoint, Quaternion rotation)
	{
	    Instantiate(explosion, contactPoint, rotation);
    	Kill();
	}

	[RPC]
	void RPC_InvokeKill()
	{
	    Invoke ("Kill", rocketLifetime);
	}
		
	void Kill() 
	{
	    ParticleEmitter particle = GetComponentInChildren<ParticleEmitter>();
	    if (particle)
	      particle.emit = false;
		// The smoke trail is detached first, so it is not destroyed along with the rocket.
		smokeTrail.parent = null;
	    Destroy(gameObject);
	}
}
