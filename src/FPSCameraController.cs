/*
 * Zooms the soldier's camera for a scoped weapon: SetFOV narrows its field of view, ResetFOV
 * returns it to the field of view the camera had when it woke.
 */
using UnityEngine;

public class FPSCameraController : MonoBehaviour {
	private float normalFOV;
	
	void Awake()
	{
		normalFOV = GetComponent<Camera>().fieldOfView;
	}
	
	public void SetFOV(int fov)
	{
		GetComponent<Camera>().fieldOfView = fov;
	}
	
	public void ResetFOV()
	{
		GetComponent<Camera>().fieldOfView = normalFOV;
	}
}
