/*
 * Gives an FPS player a damage multiplier for a limited time and plays a sound at the item's
 * position. Premium use keeps the same multiplier of 2 but lasts 25 seconds instead of 15 with the
 * default values.
 */
using UnityEngine;

public class FPSItem_DamageBoost : FPSItem
{
	public AudioClip damageBoostSound;
	
	public float damageBoostMultiplier = 2.0f;
	
	public float normalDurationInSecs = 15.0f;
	public float premiumDurationInSecs = 25.0f; 
	
	// Override the FPSPlayerUse function, which is called from FPSItem.Use
	public override void FPSPlayerUse(NetworkFPSPlayerScript fpsPlayerScript, bool isPremium)
	{
		if(isPremium)
		{								
			fpsPlayerScript.ApplyDamageBoost(damageBoostMultiplier, premiumDurationInSecs);
			AudioSource.PlayClipAtPoint(damageBoostSound, transform.position);				
		}
		else{			
			fpsPlayerScript.ApplyDamageBoost(damageBoostMultiplier, normalDurationInSecs);			
			AudioSource.PlayClipAtPoint(damageBoostSound, transform.position);			
		}				
	}		
}
