/*
 * Applies a timed speed multiplier to an FPS player. Premium use only lengthens the boost, to 40
 * seconds against 20 with the default values, while the multiplier stays at 2.
 */
using UnityEngine;

public class FPSItem_SpeedBoost : FPSItem
{
	public float speedMultiplier = 2.0f;
	
	public float normalDurationInSecs = 20f;
	public float premiumDurationInSecs = 40f; 
	
	// Override the FPSPlayerUse function, which is called from FPSItem.Use
	public override void FPSPlayerUse(NetworkFPSPlayerScript fpsPlayerScript, bool isPremium)
	{
		if(isPremium)
		{			
			fpsPlayerScript.ApplySpeedBoost(speedMultiplier, premiumDurationInSecs);
		}
		else{			
			fpsPlayerScript.ApplySpeedBoost(speedMultiplier, normalDurationInSecs);
		}			
	}				
}	
