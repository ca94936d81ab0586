/*
 * Boosts a racer with force 1.5 for 1 second, or force 2.5 for 2 seconds when premium, using the
 * default values. It plays the matching sound at the racer's position rather than at the item's.
 */
using UnityEngine;

public class RacerItem_SpeedBoost : RacerItem
{
	public AudioClip boostSound;
	public AudioClip boostSoundPremium;
	
	public float forceNormal = 1.5f;
	public float forcePremium = 2.5f;

	public float durationNormal = 1f;  //secs
	public float durationPremium = 2f; //secs
	
	protected override void RacerPlayerUse(NetworkRacerPlayerScript racerPlayerScript, bool isPremium)
	{		
		if(isPremium)
		{
			racerPlayerScript.ApplyBoost(forcePremium, durationPremium);
			AudioSource.PlayClipAtPoint(boostSoundPremium, racerPlayerScript.GetTransform().position);
		}
		else{
			racerPlayerScript.ApplyBoost(forceNormal, durationNormal);
			AudioSource.PlayClipAtPoint(boostSound, racerPlayerScript.GetTransform().position);
		}				
	}		
}
