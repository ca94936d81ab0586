/*
 * Sets the car's trailing particle emitter to grow with the number of charges held and to use the
 * team's colour. Racer_ChargeCounter calls SetParticlesEmitted. Particles are simulated in world
 * space, so they are left behind as the car moves.
 */
using UnityEngine;

public class TrailingScript : MonoBehaviour {

	private ParticleEmitter trailingEmitter;
	public Material RedChargeMaterial;
	public Material BlueChargeMaterial;
	
	void Start () {
		trailingEmitter = gameObject.GetComponent<ParticleEmitter>();
		trailingEmitter.emit = true;
		trailingEmitter.minEmission = 0;
		trailingEmitter.maxEmission = 0;
		trailingEmitter.useWorldSpace = true;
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
		int numPartToEmit;
		// Zero charges means no trail; otherwise the count starts at 5, so 1 charge gives 8 and 10
		// charges give 35.
		if (numCharges == 0) {
			numPartToEmit = 0;
		} else {
			numPartToEmit = 5 + 3 * numCharges;
		}
		trailingEmitter.minEmission = numPartToEmit;
		trailingEmitter.maxEmission = numPartToEmit;
	}
}
