/*
 * Switches an FPS player to one weapon picked at random from an inspector list, and passes the
 * premium flag on to the switch.
 */
using UnityEngine;
using System;

public class FPSItem_WeaponChange : FPSItem {
	//weapons to choose from
	public NetworkFPSPlayerScript.Weapon[] weaponsToChooseFrom;
	
	public override void FPSPlayerUse (NetworkFPSPlayerScript fpsPlayerScript, bool isPremium)
	{
		//randomly select from possible weapons
		NetworkFPSPlayerScript.Weapon weaponSelected = weaponsToChooseFrom[(new System.Random()).Next(0, weaponsToChooseFrom.Length)];
		
		fpsPlayerScript.SwitchToWeapon(weaponSelected, isPremium);		
	}

}
