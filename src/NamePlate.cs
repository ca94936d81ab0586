/*
 * Turns a text-mesh label to face the local player's camera every frame and lets other code set
 * its text and colour. Start looks up that camera once, and until it is found Update leaves the
 * rotation alone.
 */
using UnityEngine;

public class NamePlate : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		NetworkPlayerConnectionInfo script = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
		
		if (script != null)
		{
			NetworkPlayerNode gamePlayer = script.GetNetworkPlayerNode(Network.player);
			
			if (gamePlayer.playerScript != null)
			{
				objectToFollow = gamePlayer.playerScript.GetCameraTransform();
			}
		}
	}
	
	Transform objectToFollow;
	string textDisplayed = string.Empty;
	
	public void SetText(string text)
	{
		
		// SetText and SetColor both reach the child object named NamePlateTextMesh, so that child
		// must exist with the needed component.
		TextMesh textMesh = gameObject.transform.Find("NamePlateTextMesh").GetComponent<TextMesh>(); 
		textDisplayed = text;
		textMesh.text = textDisplayed;
	}
	
	public void SetColor(Color col)
	{		
		Renderer rend = gameObject.transform.Find("NamePlateTextMesh").GetComponent<Renderer>(); 
		rend.material.color = col;
		
		print ("setting color to " + col);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (objectToFollow != null)
		{
			transform.LookAt(objectToFollow);
		}
		
	}
}
