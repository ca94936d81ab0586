/*
 * Draws the crosshair texture at the centre of the screen. The player script disables it on
 * other players' copies.
 */
using UnityEngine;

public class FPS_Crosshair : MonoBehaviour {
	public Texture2D crosshairTexture;
	
	void OnGUI()
	{
		GUI.Label(new Rect((Screen.width - crosshairTexture.width) / 2, (Screen.height - crosshairTexture.height) / 2, crosshairTexture.width, crosshairTexture.height), crosshairTexture);
	}
}
