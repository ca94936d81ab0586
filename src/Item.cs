using GamemodeFlagEnum = Item.UseableFlagEnum;

using UnityEngine;

/*
 * THIS FILE DEFINES ITEM AND ITEMINSTANCE
 * 
 * 
 * Item:
 * 	An item is a specific type of item. An item script needs to be attached to a gameobject for the gameobject 
 * 		to be an item. See FPSItem, RacerItem, and PuzzleItem for the children of an item. For the items 
 * 		themselves, you may want to look at GameModeItem_, where _ is one of the three gamemodes. An example of 
 * 		one of these in use is FPSItem_DamageBoost. 
 * 
 * ItemInstance:
 * 	An item instance is an instance of an item. In this case, the ItemType is determined by an integer that refers to the 
 * 	item's id. A item instance will know what item it is an instance of, and will know if it should be treated as 
 * 	premium. 
 */


///////////////////////////////////
/////////////// ITEM //////////////
///////////////////////////////////
public class Item : MonoBehaviour {
	public int itemID;				// a unique identifier...maybe this will need to be set manually
	public string itemName; 		// The item's name
	public string itemDescription; 	// The item's description
	
	// Item Sprites
	public Texture2D itemIcon;
	public Texture2D itemIconPremium;
	public Texture2D itemIconGray;
	public Texture2D itemIconPremiumGray;
	
	// Item weighting.
	public float weightedProbability = 30.0f;
	
	//used when item is tested to see if it can be instantiated in a certain gamemode. Child item classes should set this.
	[System.Flags]
	public enum UseableFlagEnum	
	{
		None = 0x0, // no flags
		FPS = 0x1, //0001
		Racer = 0x2, //0010
		Puzzle = 0x4, //0100
		FPS_Racer = FPS | Racer, //0011
		Racer_Puzzle = Racer | Puzzle, //0110
		FPS_Racer_Puzzle = FPS | Racer | Puzzle, //0111
	};

    public virtual UseableFlagEnum UseableFlag
	{
		get { return UseableFlagEnum.None; }
	}
	
	//this checks if the item flag is compatible with any of the given gamemodes
	public bool IsUseableBy( UseableFlagEnum flag)
	{
		return ((UseableFlag & flag) != 0);
	}
	
	public bool IsUseableBy(GameMode mode)
	{
		switch(mode)
		{
			case GameMode.FPS: 		return IsUseableBy(UseableFlagEnum.FPS);
			case GameMode.Racer:	return IsUseableBy(UseableFlagEnum.Racer);
			case GameMode.Puzzle:	return IsUseableBy(UseableFlagEnum.Puzzle);
			default:				return false;
		}
	}
	
	
	///////////////////////////////////
	/////////////// CODE //////////////
	///////////////////////////////////
	public virtual void Use(NetworkPlayerScript personToUseItOn, bool isPremium)
	{
	}
	
	public virtual bool CanBeUsedTest(NetworkPlayerScript personToUseItOn, bool isPremium)
	{
		return true;
	}
	
	public bool CanBeUsedBy(NetworkPlayerNode personToUseItOn, bool isPremium)
	{				
		if(!IsUseableBy(personToUseItOn.GetGameMode()))
			return false;
			
		return CanBeUsedTest(personToUseItOn.playerScript, isPremium);		
	}	
}



///////////////////////////////////
///////////// ITEM INSTANCE ///////
///////////////////////////////////

/*
 * An item instance contains the information necessary to turn a 
 * item into a item instance.
 */
[System.Serializable]
public class ItemInstance
{
	public int itemID;
	public bool isPremium; // will the item have an effect...
	public float timeOfCreation; // this is used by network_ItemManager to determine what order items are to be displayed in
	
	
	public ItemInstance(int itemID, bool isPremium, float timeOfCreation)
	{		
		this.itemID = itemID;
		this.isPremium = isPremium;
		this.timeOfCreation = timeOfCreation;
	}
}
