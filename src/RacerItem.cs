/*
 * Routes general item calls to racer players. Use and CanBeUsedTest cast the player to
 * NetworkRacerPlayerScript and forward it to RacerPlayerUse and CanBeUsedByRacerPlayerTest, which
 * subclasses override. The useable flag is an editable field that defaults to Racer, and Awake
 * logs an error if it lacks the Racer bit.
 */
using UnityEngine;

using GamemodeFlagEnum = Item.UseableFlagEnum;


public class RacerItem : Item
{
	//this defaults to Racer only, but can be overriden by extending classes that can also be used by other game modes
	public Item.UseableFlagEnum useableFlag = GamemodeFlagEnum.Racer;
	public override UseableFlagEnum UseableFlag
	{
		get { return useableFlag; }
	}
	
	void Awake()
	{
		if(!IsUseableBy(UseableFlagEnum.Racer))
		{
			Debug.LogError("RacerItem " + itemName + "'s useable flag does not allow Racer players to use it");
		}		
	}
		
	protected virtual void RacerPlayerUse(NetworkRacerPlayerScript racerPlayerScript, bool isPremium)
	{
		Debug.LogError("Unimplemented RacerPlayerUse function");
	}
	
	public override void Use(NetworkPlayerScript playerScript, bool isPremium)
	{
		NetworkRacerPlayerScript racerPlayerScript = playerScript as NetworkRacerPlayerScript;
		if(racerPlayerScript == null)
		{
			Debug.LogError("Attemping to use RacerItem on nonRacerPlayer. Error!");
			return;
		}
		
		RacerPlayerUse(racerPlayerScript, isPremium);
	}
	
	/// <summary>
	/// This is public, unlike the protected use hook; by default any racer passes.
	/// </summary>
	public virtual bool CanBeUsedByRacerPlayerTest(NetworkRacerPlayerScript racerPlayerScript, bool isPremium)
	{
		return true;
	}
	
	public override bool CanBeUsedTest(NetworkPlayerScript playerScript, bool isPremium)
	{
		NetworkRacerPlayerScript racerPlayerScript = playerScript as NetworkRacerPlayerScript;
		// A null from the cast covers both a null player and a player of another mode; returning
		// false marks the item as unusable in either case.
		if(racerPlayerScript == null)
		{
			Debug.LogError("Attemping to use RacerItem on nonRacerPlayer. Error!");
			return false;
		}
		
		return CanBeUsedByRacerPlayerTest(racerPlayerScript, isPremium);
	}
}
