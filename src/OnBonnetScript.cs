/*
 * Sets the particle emitter on the car's bonnet to grow with the number of charges held and to use
 * the team's colour. Racer_ChargeCounter drives it through SetParticlesEmitted. Particles are
 * simulated in local space, so they move with the car.
 */
using UnityEngine;

public class OnBonnetScript : MonoBehaviour {

	private ParticleEmitter onBonnetEmitter;
	public Material RedChargeMaterial;
	public Material BlueChargeMaterial;
	public float sizeFactor = 0.4f;
	
	void Start () {
		onBonnetEmitter = gameObject.GetComponent<ParticleEmitter>();
		// Emission is turned on but set to zero particles until charges arrive.
		onBonnetEmitter.emit = true;
		onBonnetEmitter.minEmission = 0;
		onBonnetEmitter.maxEmission = 0;
		onBonnetEmitter.useWorldSpace = false;
	}
	
	public void SetColor(Team myTeam){
		ParticleRenderer ps = gameObject.GetComponent<ParticleRenderer>();
	
		if(myTeam == Team.Red){
			ps.material = RedChargeMaterial;
		} else {
			ps.material = BlueChargeMaterial;
		}
	}

	public void SetParticlesEmitted(int numCharges) {	
		// With 4 charges this gives 12 particles and a minimum size of 0.5 + 0.4 × 4 = 2.1; with 0
		// charges, no particles.
		int numPartToEmit = 3 * numCharges;
		onBonnetEmitter.minEmission = numPartToEmit;
		onBonnetEmitter.maxEmission = numPartToEmit;
		
		float minSize = 0.5f + sizeFactor * numCharges;
		onBonnetEmitter.minSize = minSize;
	}
}
