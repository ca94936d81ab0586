/*
 * Draws the other players' name plates: over the "NamePlate" child of every player that is not
 * this process's own, its name and the text its script gives for the plate (its level), placed by
 * the main camera. TurnGUIOff hides them, as the soldier tutorial does, and TurnGUIOn shows them.
 */
using UnityEngine;

public class NetworkNamePlateDisplay : MonoBehaviour
{
	public Vector2 namePlateSize = new Vector2(200, 40);
	
	private bool isGUIOn = true;
	
	void OnGUI()
	{
		if (!isGUIOn || Camera.main == null)
			return;
		
		GUI.matrix = Matrix4x4.identity;
		
		foreach (NetworkPlayerScript player in HelperFunctions.FindObjectsOfType<NetworkPlayerScript>())
		{
			Transform namePlate = player.transform.Find("NamePlate");
			if (player.localPlayer || namePlate == null)
				continue;
			
			Vector3 screenPosition = Camera.main.WorldToScreenPoint(namePlate.position);
			if (screenPosition.z <= 0)
				continue;
			
			string text = player.thisName;
			string namePlateData = player.GetPlayerNamePlateData();
			if (namePlateData != string.Empty)
			{
				text += " (Level " + namePlateData + ")";
			}
			
			GUI.Label(new Rect(screenPosition.x - namePlateSize.x / 2, Screen.height - screenPosition.y - namePlateSize.y,
				namePlateSize.x, namePlateSize.y), text);
		}
	}
	
	public void TurnGUIOff()
	{
		isGUIOn = false;
	}
	
	public void TurnGUIOn()
	{
		isGUIOn = true;
	}
}
