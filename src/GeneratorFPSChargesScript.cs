/*
 * Lets an enemy soldier who is carrying a charge score against the parent Generator by entering
 * this trigger. Start takes the team from the parent Generator and spawns fire and smoke effects
 * at the generator, parented to this object with emission off. OnTriggerEnter awards the score
 * through the Generator, clears the player's charge, and calls RPC_CreateSoldierLightning on every
 * peer. That RPC draws the lightning and plays the sound, and emission runs for two seconds
 * through DelayedExplosionStart and DelayedExplosionStop.
 */
using UnityEngine;

public class GeneratorFPSChargesScript : MonoBehaviour {

	public GameObject LightningRedPrefab;
	public GameObject LightningBluePrefab;
	Generator myGeneratorScript;
	Team myTeam;
		
	NetworkFPSPlayerScript fpsScript;
	
	public GameObject explosionPrefab_Fire;
	public GameObject explosionPrefab_Smoke;
	GameObject myExplosion_Fire;
	GameObject myExplosion_Smoke;
	ParticleEmitter myEmitter_Fire;
	ParticleEmitter myEmitter_Smoke;
	
	public AudioClip fpsLightningSound;
	
	public void Start()
	{
		// Requires a parent that has a Generator; the team read here is the one the trigger
		// compares players against.
		myGeneratorScript = gameObject.transform.parent.gameObject.GetComponent<Generator>();
		myTeam = myGeneratorScript.team;
		
		// "Fire" explosion
		if(explosionPrefab_Fire)
		{
			myExplosion_Fire = (GameObject)Instantiate(explosionPrefab_Fire, myGeneratorScript.gameObject.transform.position, myGeneratorScript.gameObject.transform.rotation);
			myExplosion_Fire.transform.parent = transform;
			
			// get emitter
			myEmitter_Fire = myExplosion_Fire.GetComponent<ParticleEmitter>();
	
			// turn these off for now
			if(myEmitter_Fire)
			{
				myEmitter_Fire.emit = false;
			}			
		}
		
		// "Smoke" explosion
		if(explosionPrefab_Smoke)
		{
			myExplosion_Smoke = (GameObject)Instantiate(explosionPrefab_Smoke, myGeneratorScript.gameObject.transform.position, myGeneratorScript.gameObject.transform.rotation);
			myExplosion_Smoke.transform.parent = transform;
			
			// get emitter
			myEmitter_Smoke = myExplosion_Smoke.GetComponent<ParticleEmitter>();
	
			// turn these off for now
			if(myEmitter_Smoke)
			{
				myEmitter_Smoke.emit = false;
			}			
		}
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		// Looks on the root of whatever entered, so a hit on any child collider of the soldier
		// still finds the player script.
		fpsScript = collider.gameObject.transform.root.GetComponent<NetworkFPSPlayerScript>();
		
		if(fpsScript)
		{
			Team fpsTeam = fpsScript.GetPlayerNode().GetTeam();
			
			// Only the owning peer scores, which stops each copy of the same soldier from awarding
			// points again on other peers.
			if(fpsTeam != myTeam && fpsScript.HasCharge() && fpsScript.localPlayer)
			{
				myGeneratorScript.ReceiveDamageFromFPSCharges(fpsTeam, fpsScript.GetLevel());
				// Clearing the charge right after scoring means a second trigger entry scores
				// nothing until the player picks up a charge again.
				fpsScript.SetHasCharge(false);
				
				// send RPC to all clients
				int isRed = 0;
				// The team is sent as an int flag, so any team other than Red ends up with the
				// blue lightning prefab.
				if(fpsTeam == Team.Red)
					isRed = 1;				
				
				Transform fpsBackpack = fpsScript.gameObject.transform.Find("Backpack");
				Vector3 backpackPos = fpsBackpack.position;			
				Vector3 targetPos = myGeneratorScript.gameObject.transform.position;
				
				// RPCMode.All includes the sender, so the local peer also runs the effect through
				// this same RPC.
				networkView.RPC("RPC_CreateSoldierLightning", RPCMode.All, isRed, backpackPos, targetPos);
			}
		}
	}
	
	[RPC]
	void RPC_CreateSoldierLightning(int isRed, Vector3 fpsBackpackPos, Vector3 targetPos)
	{
		// create lightning bolt from the soldier's backpack to the generator
		GameObject chargeLightning;
		if(isRed == 1) 
		{
			chargeLightning = (GameObject)Instantiate(LightningRedPrefab, fpsBackpackPos, Quaternion.identity);
		}
		else 
		{
			chargeLightning= (GameObject)Instantiate(LightningBluePrefab, fpsBackpackPos, Quaternion.identity);
		}
		
		chargeLightning.GetComponent<LightningBolt>().target = myGeneratorScript.transform;
		chargeLightning.GetComponent<LightningBolt>().moveTowardsTarget = true;
		
		// do explosion stuff (play it for a bit, and then stop it)
		Invoke("DelayedExplosionStart", 0.0f);
		
		AudioSource.PlayClipAtPoint(fpsLightningSound, transform.position);
	}
	
	/// <summary>
	/// Turns on whichever emitters Start found and schedules them to stop two seconds later. A hit
	/// during that window schedules a second stop but does not cancel the first.
	/// </summary>
	public void DelayedExplosionStart()
	{
		if(myEmitter_Fire)
		{
			myEmitter_Fire.emit = true;
		}
		
		if(myEmitter_Smoke)
		{
			myEmitter_Smoke.emit = true;
		}
		
		Invoke("DelayedExplosionStop", 2.0f);
	}
	
	public void DelayedExplosionStop()
	{
		if(myEmitter_Fire)
		{
			myEmitter_Fire.emit = false;
		}
		
		if(myEmitter_Smoke)
		{
			myEmitter_Smoke.emit = false;
		}
	}
}
