/*
 * Plays the car gun, passenger gun and charge animations as blended clips on layers 1, 2 and 3.
 * Mixing transforms limit each clip to its joint and cover joints. Forwards rewinds and plays at
 * double speed; backwards plays at −2 speed without rewinding, from wherever the clip is. Start
 * extends the car gun and retracts the passenger gun and charge.
 */
using UnityEngine;

public class RacerAnimationControllerScript : MonoBehaviour {

	public Transform carGunJoint;
	public Transform carGunCoverJoint;
	
	public Transform passengerGunJoint;
	public Transform passengerGunCoverJoint;

	public Transform chargeJoint;
	public Transform chargeCover1Joint;
	public Transform chargeCover2Joint;
	public Transform chargeCover3Joint;
	public Transform chargeCover4Joint;
	private NetworkSyncAnimation_Racer networkSyncAnimScript;

	void Start() {
		networkSyncAnimScript = gameObject.GetComponent<NetworkSyncAnimation_Racer>();
		PlayCarGun(true);
		PlayPassengerGun(false);
		PlayCharge(false);
	}
	
	/// <summary>
	/// Each Play method sets up the clip for its main joint and then calls a cover method, which
	/// sets up the same clip again and adds the cover joint as a second mixing transform, so both
	/// joints move together.
	/// </summary>
	public void PlayCarGun(bool playForwards) {
		animation["carGun"].weight = 1.0f;
		animation["carGun"].wrapMode = WrapMode.Once;
		animation["carGun"].layer = 1;
		animation["carGun"].blendMode = AnimationBlendMode.Blend;
		animation["carGun"].AddMixingTransform(carGunJoint);
		animation["carGun"].enabled = true;
		
		// Forwards starts from the first frame; backwards plays the clip in reverse from its
		// current time.
		if (playForwards){
			animation.Rewind("carGun");
			animation["carGun"].speed = 2f;
		}
		else {
			animation["carGun"].speed = -2f;
		}
		
		animation.Play("carGun");
		PlayCarGunCover(playForwards);
	}
	
	public void PlayCarGunCover(bool playForwards) {
		animation["carGun"].weight = 1.0f;
		animation["carGun"].wrapMode = WrapMode.Once;
		animation["carGun"].layer = 1;
		animation["carGun"].blendMode = AnimationBlendMode.Blend;
		animation["carGun"].AddMixingTransform(carGunCoverJoint);
		animation["carGun"].enabled = true;
		
		if (playForwards){
			animation.Rewind("carGun");
			animation["carGun"].speed = 2f;
		}
		else {
			animation["carGun"].speed = -2f;
		}
		
		animation.Play("carGun");
	}
	
	public void PlayPassengerGun(bool playForwards) {
		animation["passengerGun"].weight = 1.0f;
		animation["passengerGun"].wrapMode = WrapMode.Once;
		// Its own layer lets the passenger gun blend on top of the car gun instead of replacing
		// it.
		animation["passengerGun"].layer = 2;
		animation["passengerGun"].blendMode = AnimationBlendMode.Blend;
		animation["passengerGun"].AddMixingTransform(passengerGunJoint);
		animation["passengerGun"].enabled = true;
		
		if (playForwards){
			animation.Rewind("passengerGun");
			animation["passengerGun"].speed = 2f;
		}
		else {
			animation["passengerGun"].speed = -2f;
		}
		
		animation.Play("passengerGun");
		PlayPassengerGunCover(playForwards);
	}
	
	public void PlayPassengerGunCover(bool playForwards) {
		animation["passengerGun"].weight = 1.0f;
		animation["passengerGun"].wrapMode = WrapMode.Once;
		animation["passengerGun"].layer = 2;
		animation["passengerGun"].blendMode = AnimationBlendMode.Blend;
		animation["passengerGun"].AddMixingTransform(passengerGunCoverJoint);
		animation["passengerGun"].enabled = true;
		
		if (playForwards){
			animation.Rewind("passengerGun");
			animation["passengerGun"].speed = 2f;
		}
		else {
			animation["passengerGun"].speed = -2f;
		}
		
		animation.Play("passengerGun");
	}

	/// <summary>
	/// Racer_ChargeCounter extends the charge at the first pickup and retracts it on reset.
	/// </summary>
	public void PlayCharge(bool playForwards) {
		animation["charge"].weight = 1.0f;
		animation["charge"].wrapMode = WrapMode.Once;
		animation["charge"].layer = 3;
		animation["charge"].blendMode = AnimationBlendMode.Blend;
		animation["charge"].AddMixingTransform(chargeJoint);
		animation["charge"].enabled = true;
		
		if (playForwards){
			animation.Rewind("charge");
			animation["charge"].speed = 2f;
		}
		else {
			animation["charge"].speed = -2f;
		}
		
		animation.Play("charge");
		// All four charge cover joints are added to the same "charge" clip.
		PlayChargeCoverJoint(playForwards, chargeCover1Joint);
		PlayChargeCoverJoint(playForwards, chargeCover2Joint);
		PlayChargeCoverJoint(playForwards, chargeCover3Joint);
		PlayChargeCoverJoint(playForwards, chargeCover4Joint);
	}

	public void PlayChargeCoverJoint(bool playForwards, Transform chargeCoverJoint) {
		animation["charge"].weight = 1.0f;
		animation["charge"].wrapMode = WrapMode.Once;
		animation["charge"].layer = 3;
		animation["charge"].blendMode = AnimationBlendMode.Blend;
		animation["charge"].AddMixingTransform(chargeCoverJoint);
		animation["charge"].enabled = true;
		
		if (playForwards){
			animation.Rewind("charge");
			animation["charge"].speed = 2f;
		}
		else {
			animation["charge"].speed = -2f;
		}
		
		animation.Play("charge");
	}
}
