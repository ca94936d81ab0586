/*
 * Shows or hides the weapon model, sets its glow through the material's alpha, and applies a team
 * texture.
 */
using UnityEngine;

public class WeaponModelGraphicsScript : MonoBehaviour {
	public Texture redWeaponTex, blueWeaponTex;
	
	//sets the weaponmodel to bee visible
	public void ShowMyself()
	{
		gameObject.renderer.enabled = true;
	}
	
	//sets the weaponmodel to be invisible
	public void HideMyself()
	{
		gameObject.renderer.enabled = false;
	}
	
	//enables the glow of the weaponmodel
	public void EnableGlow()
	{
		// Only the alpha channel changes, to 1 here and to 0 in DisableGlow; the colour itself is
		// kept.
		Color currentColor = gameObject.renderer.material.color;
		gameObject.renderer.material.color = new Color(currentColor.r, currentColor.g, currentColor.b, 1f);
	}
	
	//disables the glow of the weaponmodel
	public void DisableGlow()
	{
		Color currentColor = gameObject.renderer.material.color;
		gameObject.renderer.material.color = new Color(currentColor.r, currentColor.g, currentColor.b, 0f);
	}

	public void SetTexture(Team fpsTeam) {
		if (fpsTeam == Team.Red) {
			if (redWeaponTex) {
				gameObject.renderer.material.mainTexture = redWeaponTex;
			}
		} else {
			if (blueWeaponTex) {
				gameObject.renderer.material.mainTexture = blueWeaponTex;
			}
		}
	}
}
