/*
 * Narrows the general item contract to FPS players. Use and CanBeUsedTest cast the incoming player
 * to NetworkFPSPlayerScript and pass it to the virtual FPSPlayerUse and CanBeUsedByFPSPlayerTest,
 * which concrete FPS items override. The useable flag is an editable field that defaults to FPS,
 * and Awake checks it.
 */
using GamemodeFlagEnum = Item.UseableFlagEnum;

using UnityEngine;

public class FPSItem : Item
{
	//this defaults to FPS only, but can be overriden by extending classes that can also be used by other game modes
	public Item.UseableFlagEnum useableFlag = GamemodeFlagEnum.FPS;
	public override UseableFlagEnum UseableFlag
	{
		get { return useableFlag; }
	}
	
	void Awake()
	{
		// The test is bitwise, so a combined flag such as FPS_Racer still passes; only flags
		// without the FPS bit, like Racer or None, log the error.
		if(!IsUseableBy(UseableFlagEnum.FPS))
		{
			Debug.LogError("FPSItem " + itemName + "'s useable flag does not allow FPS players to use it");
		}		
	}
	
	public virtual void FPSPlayerUse(NetworkFPSPlayerScript fpsPlayerScript, bool isPremium)
	{
		Debug.LogError("Unimplemented FPSPlayerUse function");
	}
	
	public override void Use(NetworkPlayerScript playerScript, bool isPremium)
	{
		NetworkFPSPlayerScript fpsPlayerScript = playerScript as NetworkFPSPlayerScript;
		// The as-cast yields null both for a null argument and for a player of another mode, so in
		// either case the item logs and has no effect.
		if(fpsPlayerScript == null)
		{
			Debug.LogError("Attemping to use FPSItem on nonFPSPlayer. Error!");
			return;
		}
		
		FPSPlayerUse(fpsPlayerScript, isPremium);
	}
	
	public virtual bool CanBeUsedByFPSPlayerTest(NetworkFPSPlayerScript fpsPlayerScript, bool isPremium)
	{
		return true;
	}
	
	public override bool CanBeUsedTest(NetworkPlayerScript playerScript, bool isPremium)
	{
		NetworkFPSPlayerScript fpsPlayerScript = playerScript as NetworkFPSPlayerScript;
		if(fpsPlayerScript == null)
		{
			Debug.LogError("Attemping to use FPSItem on nonFPSPlayer. Error!");
			return false;
		}
		
		return CanBeUsedByFPSPlayerTest(fpsPlayerScript, isPremium);
	}
}
