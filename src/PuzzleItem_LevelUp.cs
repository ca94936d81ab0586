/*
 * Raises a puzzle player's level by one, or by two when premium, and is usable only while the
 * player is below LevelCap.
 */
using UnityEngine;

public class PuzzleItem_LevelUp : PuzzleItem
{
	public int numLevelUpsForNormal = 1;
	public int numLevelUpsForPremium = 2;	
	
	protected override bool CanBeUsedByPuzzlePlayerTest(NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
		// A player exactly at LevelCap fails this test, so the item is never applied at the cap.
		return (puzzlePlayerScript.GetLevel() < puzzlePlayerScript.LevelCap);
	}
	
	protected override void PuzzlePlayerUse(NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
		if(isPremium)
		{
			puzzlePlayerScript.ApplyLevelUpItem(numLevelUpsForPremium);
		}
		else
		{
			puzzlePlayerScript.ApplyLevelUpItem(numLevelUpsForNormal);
		}			
	}

}
