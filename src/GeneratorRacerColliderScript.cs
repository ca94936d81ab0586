using UnityEngine;

public class GeneratorRacerColliderScript : MonoBehaviour {
	
	public Team myTeam; //red or Blue		
	private Racer_ChargeCounter myChargeCounter;
	private NetworkRacerPlayerScript racerScript;
	public Generator myGenerator;
	
	public GameObject LightningRedPrefab;
	public GameObject LightningBluePrefab;
	
	public GameObject explosionPrefab_Fire;
	public GameObject explosionPrefab_Smoke;
	private GameObject myExplosion_Fire;
	private GameObject myExplosion_Smoke;
	private ParticleEmitter myEmitter_Fire;
	private ParticleEmitter myEmitter_Smoke;

	// sounds
	public AudioClip pilotLightningSound;
	
	public void Start()
	{
		// instantiate the effects, have a parent transform, but don't run them yet
		if (explosionPrefab_Fire) {
			myExplosion_Fire = Instantiate(explosionPrefab_Fire, myGenerator.transform.position, myGenerator.transform.rotation) as GameObject;
			myExplosion_Fire.transform.parent = transform;
			
			myEmitter_Fire = myExplosion_Fire.GetComponent<ParticleEmitter>();
			if (myEmitter_Fire) {
				myEmitter_Fire.emit = false;
			}
		}
		
		// instantiate the effects, have a parent transform, but don't run them yet
		if (explosionPrefab_Smoke) {
			myExplosion_Smoke = Instantiate(explosionPrefab_Smoke, myGenerator.transform.position, myGenerator.transform.rotation) as GameObject;
			myExplosion_Smoke.transform.parent = transform;
			
			myEmitter_Smoke = myExplosion_Smoke.GetComponent<ParticleEmitter>();
			if (myEmitter_Smoke) {
				myEmitter_Smoke.emit = false;
			}
		}
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		// we only want to check for one collider...the top section....		
		// Get the script for the NetworkRacerPlayerScript component of the gameObject that root collided with
		racerScript = collider.gameObject.transform.root.GetComponent<NetworkRacerPlayerScript>();
		if (racerScript != null && racerScript.GetPlayerNode() != null && collider.gameObject.name == "Collider_Top") {
			Team racerTeam = racerScript.GetPlayerNode().GetTeam();
			//if enemy racer
			if (myTeam != racerTeam) {	
				// the racer will have racer_chargecounter for itself
				myChargeCounter = collider.gameObject.transform.root.GetComponent<Racer_ChargeCounter>();
				// If the charge counter exists and there are charges on the racer, deposit them...
				if (myChargeCounter && myChargeCounter.GetNumCharges() > 0)	{

					//apply damage to generator if the racer belongs to the local player
					if(racerScript.localPlayer)
						myGenerator.ReceiveDamageFromRacer(racerTeam, myChargeCounter.GetNumCharges(),
						                                   racerScript.GetLevel());
					// reset the charge Counter.
					myChargeCounter.ResetChargeCounter();
					
					// Spawn in the lightning
					CreateRacerLightning(racerTeam);
				}
				
				//if racer is full, check its child FPS Players for charges, spawn lightning, send RPC... deal dmg to generator
				if(racerScript.isCarFull)				
				{
					NetworkFPSPlayerScript[] fpsPlayerScript = racerScript.gameObject.GetComponentsInChildren<NetworkFPSPlayerScript>();
					foreach(NetworkFPSPlayerScript script in fpsPlayerScript)
					{
						if(script.HasCharge() == true)
						{
							//apply damage to generator if the soldier belongs to the local player
							if(script.localPlayer)
								myGenerator.ReceiveDamageFromFPSCharges(racerTeam, script.GetLevel());
							
							
							//spawn lightning
							script.SetHasCharge(false);
							int isRed = 0;
							if(racerTeam == Team.Red) isRed = 1;
							Transform racerTransform = racerScript.gameObject.transform;
							
							// RPC to all clients to spawn in lightning. This is necessary because
							// the networkViews on the soldiers don't belong to others, so the client that
							// owns this generator doesn't know to spawn in the lightning for the soldiers
							if(script.localPlayer)
								GetComponent<NetworkView>().RPC("RPC_CreateSoldierLightning", RPCMode.All, isRed, 
								                                (racerTransform.position + (Vector3.up * 3.0f)));
						}
					}
				}
			}
		}
	}
	
	// Turn on the explosions
	public void DelayedExplosionStart()
	{
		if (myEmitter_Fire) {
			myEmitter_Fire.emit = true;
		}
		
		if (myEmitter_Smoke) {
			myEmitter_Smoke.emit = true;
		}
		
		// Shut them off after a bit...
		Invoke("DelayedExplosionStop", 2f);
	}
	
	public void DelayedExplosionStop()
	{		
		if (myEmitter_Fire) {
			myEmitter_Fire.emit = false;
		}
		
		if (myEmitter_Smoke) {
			myEmitter_Smoke.emit = false;
		}
	}
	
	public void CreateRacerLightning(Team racerTeam)
	{
		// code to spawn in the lightningbolt
		Transform racerTransform = racerScript.gameObject.transform;
		GameObject lightningBolt;
		
		// Instantiate the lightningbolt at the player...
		if (racerTeam == Team.Red) {
			lightningBolt = Instantiate(LightningRedPrefab, racerTransform.position, racerTransform.rotation) as GameObject;				
		}
		else {
			lightningBolt = Instantiate(LightningBluePrefab, racerTransform.position, racerTransform.rotation) as GameObject;
		}
		
		lightningBolt.transform.parent = racerScript.gameObject.transform;
		// set the target to the generator...
		lightningBolt.GetComponent<LightningBolt>().target = myGenerator.transform;			

		Invoke("DelayedExplosionStart", 0f);
		AudioSource.PlayClipAtPoint(pilotLightningSound, transform.position);
	}

	[RPC]
	private void RPC_CreateSoldierLightning(int isRed, Vector3 fpsBackpackPos)
	{
		// spawn lightning
		GameObject lightningBolt;
		
		if (isRed == 1)
		{
			lightningBolt = Instantiate(LightningRedPrefab,fpsBackpackPos,Quaternion.identity) as GameObject;
		}
		else 
		{
			lightningBolt = Instantiate(LightningBluePrefab,fpsBackpackPos,Quaternion.identity) as GameObject;				
		}
		 
		lightningBolt.GetComponent<LightningBolt>().target = myGenerator.transform;
		Invoke("DelayedExplosionStart",0f);
		AudioSource.PlayClipAtPoint(pilotLightningSound, transform.position);
	}	
}
