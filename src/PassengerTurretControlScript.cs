/*
 * Turns the passenger turret to follow the passenger's camera pitch and the yaw of the camera's
 * parent. RPC_AddPassenger supplies the transforms through SetFPSplayer, and ResetTurretRotation
 * restores it when passengers are removed.
 */
using UnityEngine;

public class PassengerTurretControlScript : MonoBehaviour {

	public Transform fpsPlayer;
	public Transform fpsCamera;
	
	private Quaternion offsetRot;
	public Vector3 pitchVec = new Vector3(0,0,0);
	
	void Start () {
		offsetRot = Quaternion.identity;
		transform.localRotation = offsetRot;
	}
	
	/// <summary>
	/// Runs in LateUpdate so it uses the camera rotation already set for this frame.
	/// </summary>
	void LateUpdate(){
		offsetRot = Quaternion.Euler(new Vector3(180,0,110));

		float camRotX = fpsCamera.localRotation.eulerAngles.x;
		// eulerAngles reports pitch in 0–360; values of 60 and above are made negative, for
		// example 350 becomes −10, so looking up gives a small negative pitch.
		if(camRotX < 60){
			//do nothing
		}else{
			camRotX -= 360;
		}
		pitchVec.z = camRotX;
		
		pitchVec.y = fpsCamera.parent.localRotation.eulerAngles.y;
		
		Quaternion newRot = Quaternion.Euler( pitchVec );
		// The fixed offset is applied before the passenger's pitch and yaw.
		transform.localRotation = offsetRot * newRot;
	}
	
	public void SetFPSplayer(Transform myFPSplayer,Transform myFPScamera){
		fpsPlayer = myFPSplayer;
		fpsCamera = myFPScamera;
	}
	
	public void ResetTurretRotation(){
		transform.localRotation = Quaternion.identity;
	}
}
