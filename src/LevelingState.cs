/*
 * Pauses play for the level-up interval: shots, matches and buttons are ignored. Once the timer
 * passes LevelingLength, the maximum progress is reset, progress and board restart, and play
 * returns to Harvesting. An incoming fight message cuts the interval short and moves straight to
 * HFighting with a fresh timer, score, progress and board.
 */
using UnityEngine;

public class LevelingState : HackerState
{
	public LevelingState(NetworkPuzzlePlayerScript _playerScript) : base(_playerScript)
	{
	}

	public override void OnTimerTick()
	{
		// Every shown entry into Leveling resets the timer, so this measures time spent here; with
		// LevelingLength 3, the switch happens on the first tick after 3 seconds.
		if (playerScript.GetTimerTime() > playerScript.LevelingLength) {
			playerScript.ResetTimer();
			playerScript.ResetMaxProgress();
			playerScript.ResetProgress();
			playerScript.RestartBejeweled();
            playerScript.SetIsFromHackerFight(false);
			playerScript.SetState(HackerStateEnum.Harvesting);
		}
	}

	public override bool OnBeingShot(float _damage, NetworkPlayer damageDealer)
	{
		return false;
	}
	
	public override void OnJewelDestroyed(int _count, JewelType _type)
	{
//		nothing here
	}
    public override void OnMainButtonClicked () {
//        nothing here
    }

    public override void OnNodeLegendClicked (GameObject _pickedHackerNode) { 
//      nothing here
    }

    public override void OnProgressBarUpdated () {
//      nothing here
    }

    public override void OnReceivedHFight (string challengerName) {
        playerScript.ResetTimer();
        playerScript.ResetHackerFightScore();
        playerScript.ResetProgress();
        playerScript.RestartBejeweled();
        playerScript.SetState(HackerStateEnum.HFighting);
    }

    public override void OnReceivedHFightWin () {
//      nothing here
    }

    public override void OnReceivedHFightLose () {
//      nothing here
    }
    
	public override HackerStateEnum GetState()
	{
		return HackerStateEnum.Leveling;
	}
}
