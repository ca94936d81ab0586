/*
 * Gives a racer a shield for 5 seconds, or 15 when premium with the default values, and plays a
 * separate clip for each case at the item's own position.
 */
using UnityEngine;

public class RacerItem_Shield : RacerItem
{	
	public AudioClip shieldSound;
	public AudioClip shieldSoundPremium;

	public float durationNormal = 5f;  //secs
	public float durationPremium = 15f; //secs
	
	protected override void RacerPlayerUse(NetworkRacerPlayerScript racerPlayerScript, bool isPremium)
	{		
		if(isPremium)
		{
			racerPlayerScript.ApplyShield(durationPremium);
			AudioSource.PlayClipAtPoint(shieldSoundPremium, transform.position);
		}
		else{
			racerPlayerScript.ApplyShield(durationNormal);
			AudioSource.PlayClipAtPoint(shieldSound, transform.position);
		}					
	}		
}
