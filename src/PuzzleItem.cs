/*
 * Adapts the item contract to puzzle players. Use and CanBeUsedTest cast the player to
 * NetworkPuzzlePlayerScript and hand it to the protected virtual PuzzlePlayerUse and
 * CanBeUsedByPuzzlePlayerTest, which subclasses override. The useable flag is an editable field
 * that defaults to Puzzle, and Awake logs an error when its Puzzle bit is cleared.
 */
using UnityEngine;

using GamemodeFlagEnum = Item.UseableFlagEnum;


public class PuzzleItem : Item
{
	//this defaults to Puzzle only, but can be overriden by extending classes that can also be used by other game modes
	public Item.UseableFlagEnum useableFlag = GamemodeFlagEnum.Puzzle;
	public override UseableFlagEnum UseableFlag
	{
		get { return useableFlag; }
	}
	
	void Awake()
	{
		if(!IsUseableBy(UseableFlagEnum.Puzzle))
		{
			Debug.LogError("PuzzleItem " + itemName + "'s useable flag does not allow Puzzle players to use it");
		}		
	}
		
	/// <summary>
	/// Because this is protected, only subclasses can override or call it; a subclass that does not
	/// override it logs an error every time the item is used.
	/// </summary>
	protected virtual void PuzzlePlayerUse(NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
		Debug.LogError("Unimplemented PuzzlePlayerUse function");
	}
	
	public override void Use(NetworkPlayerScript playerScript, bool isPremium)
	{
		NetworkPuzzlePlayerScript puzzlePlayerScript = playerScript as NetworkPuzzlePlayerScript;
		if(puzzlePlayerScript == null)
		{
			Debug.LogError("Attemping to use PuzzleItem on nonPuzzlePlayer. Error!");
			return;
		}
		
		PuzzlePlayerUse(puzzlePlayerScript, isPremium);
	}
	
	protected virtual bool CanBeUsedByPuzzlePlayerTest(NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
		return true;
	}
	
	public override bool CanBeUsedTest(NetworkPlayerScript playerScript, bool isPremium)
	{
		NetworkPuzzlePlayerScript puzzlePlayerScript = playerScript as NetworkPuzzlePlayerScript;
		// After logging, this returns false, so a player from another mode is simply reported as
		// unable to use the item.
		if(puzzlePlayerScript == null)
		{
			Debug.LogError("Attemping to use PuzzleItem on nonPuzzlePlayer. Error!");
			return false;
		}
		
		return CanBeUsedByPuzzlePlayerTest(puzzlePlayerScript, isPremium);					
	}
}
