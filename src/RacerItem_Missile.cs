/*
 * A racer item that makes the racer fire a missile; the premium flag does not change the effect.
 */
using UnityEngine;

public class RacerItem_Missile : RacerItem
{
	protected override void RacerPlayerUse(NetworkRacerPlayerScript racerPlayerScript, bool isPremium)
	{
		racerPlayerScript.ShootMissile();								
	}	
}
