/*
 * Sits on the soldier's PickMeUp_Collider trigger. When the local soldier enters the pick-up
 * collider of a friendly car with a free seat, it boards the car as its passenger: the soldier is
 * parented to that collider, facing the car's way, stops walking, is hidden and is added to the
 * car's passengers (whose turret then follows the soldier's camera). GetOffCar, called when the car
 * dies (the car then clears its passengers itself), puts the soldier back on its feet where it is;
 * so does the passenger's own death, which also frees the car's seat. That car takes the soldier
 * again only after it has left the car's collider.
 */
using UnityEngine;

public class FPS_PickMeUpScript : MonoBehaviour {
	public string carPickUpColliderName = "PickUp_Collider";
	
	NetworkRacerPlayerScript car;
	NetworkRacerPlayerScript carLeft;
	
	void OnTriggerEnter(Collider other)
	{
		NetworkFPSPlayerScript fpsScript = transform.parent.GetComponent<NetworkFPSPlayerScript>();
		NetworkRacerPlayerScript racerScript = other.transform.root.GetComponent<NetworkRacerPlayerScript>();
		
		if (!fpsScript.localPlayer || fpsScript.isPassenger || other.gameObject.name != carPickUpColliderName)
			return;
		if (racerScript == null || racerScript == carLeft || racerScript.isCarFull || racerScript.GetTeam() != fpsScript.GetTeam())
			return;
		
		car = racerScript;
		fpsScript.transform.parent = other.transform;
		fpsScript.transform.localPosition = Vector3.zero;
		fpsScript.transform.localRotation = Quaternion.identity;
		fpsScript.GetComponent<FPS_Walker_CS>().SetAllowMovement(false);
		fpsScript.HideOrShowPassenger(false);
		car.AddPassenger(fpsScript.GetPlayerNode());
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == carPickUpColliderName && other.transform.root.GetComponent<NetworkRacerPlayerScript>() == carLeft)
			carLeft = null;
	}
	
	void Update()
	{
		if (car != null && transform.parent.GetComponent<NetworkFPSPlayerScript>().hp.GetHealth() <= 0)
		{
			car.ClearIsCarFull();
			GetOffCar();
		}
	}
	
	public void GetOffCar()
	{
		if (car == null)
			return;
		
		NetworkFPSPlayerScript fpsScript = transform.parent.GetComponent<NetworkFPSPlayerScript>();
		carLeft = car;
		car = null;
		fpsScript.transform.parent = null;
		fpsScript.transform.rotation = Quaternion.Euler(0, fpsScript.transform.rotation.eulerAngles.y, 0);
		fpsScript.GetComponent<FPS_Walker_CS>().SetAllowMovement(true);
		fpsScript.HideOrShowPassenger(true);
	}
}
