/*
 * Toggles the player between a shooter and a racer with the Tab key, keeping one spawned instance
 * at this object's position and rotation. Start begins in shooter mode.
 */
using UnityEngine;

public class PlayerModeSelect : MonoBehaviour {
	public GameObject racer;
	public GameObject fps;
	
	GameObject instantiatedRacer;
	GameObject instantiatedFPS;
	
	// Use this for initialization
	void Start () 
	{
		instantiatedFPS = (GameObject)Instantiate(fps, transform.position, transform.rotation);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown("tab")){

			print("tab key was pressed");
			SwitchMode();
		}
	}
	
	void SwitchMode()
	{
		// Unity treats a destroyed object as null. After a switch back to the shooter, the racer
		// reference reads null, so the next Tab takes the racer branch.
		if(instantiatedRacer != null)
		{
			print ("Switch to FPS");
			Destroy(instantiatedRacer);
			instantiatedFPS = (GameObject)Instantiate(fps, transform.position, transform.rotation);
		}
		else
		{
			print ("Switch to Racer");
			Destroy(instantiatedFPS);
			instantiatedRacer = (GameObject)Instantiate(racer, transform.position, transform.rotation);
		}
	}
}
