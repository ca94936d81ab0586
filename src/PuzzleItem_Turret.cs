/*
 * Calls ApplyTurretItem with health and damage multipliers, once for normal use and
 * numApplicationsForPremium times (2 by default) for premium use. The usability test requires that
 * the player is not logged out or booted, and that the current node exists and still has turrets
 * to unlock.
 */
using UnityEngine;
 
public class PuzzleItem_Turret : PuzzleItem
{
	public float healthMultiplier = 1.5f;
	public float damageMultiplier = 1.5f;
	public int numApplicationsForPremium = 2; //applications, how many times it stacks up
		
	//NOTE THIS WILL BE ON PUZZLE PLAYER SCRIPT NOT PUZZLE BOT SCRIPT
	protected override bool CanBeUsedByPuzzlePlayerTest(NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
        if (puzzlePlayerScript.IsLoggedOutOrBooted())
            return false;

		NetworkHackerNodeScript currentNode = puzzlePlayerScript.GetCurrentNodeScript();

        // The short-circuit OR checks for null first, so HasMoreTurretsToUnlock is never called on
        // a missing node.
        if(currentNode == null
           || !currentNode.HasMoreTurretsToUnlock())
           return false;
	   
		return true;
	}
	
	protected override void PuzzlePlayerUse (NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{		
		int numOfApplications = 1;
		
		if(isPremium)
		{
			numOfApplications = numApplicationsForPremium;			
		}
		
		for(int i = 0; i < numOfApplications; ++i)
		{			
			puzzlePlayerScript.ApplyTurretItem(healthMultiplier, damageMultiplier);	
		}			
	}
}
