using UnityEngine;

public class PuzzleItem_StopTime : PuzzleItem
{
	public float duration = 5f; //seconds
	public float durationPremium = 10f; //seconds	

	//NOTE THIS WILL BE ON PUZZLE PLAYER SCRIPT NOT PUZZLE BOT SCRIPT	
    /* Just a note - this CanBeUsedByPuzzlePlayerTest is here in order to test what it can be used on. But we shouldn't have users using it on themselves...if you are, then we'll need to change somethings
     In the timer, for example.
     */
	protected override bool CanBeUsedByPuzzlePlayerTest(NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
		return (!puzzlePlayerScript.IsLoggedOutOrBooted());

	}
	
	protected override void PuzzlePlayerUse (NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
		if(isPremium)
		{
			puzzlePlayerScript.ApplyStopTimeItem(durationPremium);
		}
		else
		{
			puzzlePlayerScript.ApplyStopTimeItem(duration);
		}						
	}	
}
