/*
 * An FPS item whose use override has an empty body, so applying it leaves the player unchanged.
 */
using UnityEngine;

public class FPSItem_Shield : FPSItem
{
	public float duration;
	public override void FPSPlayerUse(NetworkFPSPlayerScript fpsPlayerScript, bool isPremium)
	{		
	}
}
