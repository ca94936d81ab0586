/*
 * Runs the player's side of a hacker fight over a node: matched jewels are submitted as fight
 * score, shots are ignored, and the outcome arrives as a win or lose message. A win raises the
 * level, up to LevelCap, and returns to harvesting with the from-fight flag set. A loss drops
 * levels and wipes the board, and for the local player it also logs out into the booted state
 * under a lockout.
 */
using UnityEngine;

public class HFightingState : HackerState
{
	public HFightingState(NetworkPuzzlePlayerScript _playerScript) : base(_playerScript)
    {
    }

	public override void OnTimerTick()
	{
        // Readings above 2 and up to 3 seconds leave the board alone. The first tick after 3
        // seconds enables and restarts the board, and the enabled check keeps that from repeating
        // on later ticks.
        if (playerScript.GetTimerTime() > 2f && playerScript.GetTimerTime() <= 3f) {
            //score display time
        } else if (playerScript.GetTimerTime() > 3f && !playerScript.GetBejeweledEnabled()) {
            playerScript.SetBejeweledEnable();
            playerScript.RestartBejeweled();
        }
	}

	public override bool OnBeingShot(float _damage, NetworkPlayer damageDealer)
	{
		return false;
	}

	public override void OnJewelDestroyed(int _count, JewelType _type)
	{
		playerScript.PlayMatchSound();
		playerScript.SubmitHFightScore(_count);
    }
    
    public override void OnMainButtonClicked () {
		playerScript.RestartBejeweled();
    }

    public override void OnNodeLegendClicked (GameObject _pickedHackerNode) { 
//      nothing here
    }

    public override void OnProgressBarUpdated () {
//      nothing here
    }

    public override void OnReceivedHFight (string challengerName) {
//      if you're already fighting, ignore
    }

    public override void OnReceivedHFightWin ()
    {
        // The level only rises while below LevelCap, so with a cap of 5 a player at level 5 stays
        // at 5.
        if (playerScript.GetLevel() < playerScript.LevelCap) {
            playerScript.SetLevel(playerScript.GetLevel() + 1);
        }
        playerScript.ResetHackerFightScore();
        playerScript.ResetProgress();
        playerScript.SetBejeweledEnable();
        // HarvestingState reads this flag to keep the board disabled while its timer reads 1 or
        // less.
        playerScript.SetIsFromHackerFight(true);
        playerScript.SetState(HackerStateEnum.Harvesting);
        if (playerScript.localPlayer) {
            playerScript.OnKilledObject(KillableObjectType.EnemyPuzzle);
        }
    }

    public override void OnReceivedHFightLose ()
    {
        playerScript.ResetHackerFightScore();

        // The level drops by BootedLevelDrop but never below 1: with a drop of 2, level 5 becomes
        // 3 and level 2 becomes 1.
        if (playerScript.GetLevel() <= playerScript.BootedLevelDrop) {
            playerScript.SetLevel(1);
        } else {
            playerScript.SetLevel(playerScript.GetLevel() - playerScript.BootedLevelDrop);
        }
        playerScript.WipeBejeweled();
        playerScript.ResetProgress();
        // Only the local player's copy changes state here; other copies just reset score, level,
        // board and progress.
        if (playerScript.localPlayer) {
            playerScript.ResetLockoutCounter(playerScript.LockoutLength);
            playerScript.Logout();
            playerScript.SetIsFromHackerFight(false);
            playerScript.SetState(HackerStateEnum.Booted);
        }
    }
    
	public override HackerStateEnum GetState()
	{
		return HackerStateEnum.HFighting;
	}
}
