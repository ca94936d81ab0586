/*
 * Plays the soldier model's animations: SetWeapon crossfades to the idle pose of the weapon held
 * (idle0 to idle3, by the player script's weapon index) and FPSTryPlayShoot, which the weapon sends
 * upward on every shot, plays that weapon's shot (shoot0 to shoot3).
 */
using UnityEngine;

public class FPSAnimationControllerScript : MonoBehaviour {
	private int weaponIndex = 0;
	
	public void SetWeapon(int weaponIndex)
	{
		this.weaponIndex = weaponIndex;
		animation.CrossFade("idle" + weaponIndex);
	}
	
	void FPSTryPlayShoot()
	{
		animation.Play("shoot" + weaponIndex);
	}
}
