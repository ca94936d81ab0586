/*
 * Handles a player who left a node by choice: ticks, shots, matches, the main button and fight
 * messages are all ignored. Picking a node from the legend logs back in. That enters a hacker
 * fight if another team holds the node, or harvesting with a restarted board otherwise.
 */
using UnityEngine;

public class LoggedOutState : HackerState
{
	public LoggedOutState(NetworkPuzzlePlayerScript _playerScript) : base(_playerScript)
	{
	}

	public override void OnTimerTick()
	{
//		nothing here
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
//      do nothing       
    }

    public override void OnNodeLegendClicked (GameObject _pickedHackerNode) {
		// A node already in a hacker fight refuses the click before any login.
		if (_pickedHackerNode.GetComponent<NetworkHackerNodeScript>().GetIsHackerFighting()) {
			return;
		}

		playerScript.SetCurrentNode (_pickedHackerNode);
        playerScript.Login();
		playerScript.ResetProgress();
        // A node with Team.None or the player's own team leads to harvesting; only another team's
        // node starts a fight.
        if (playerScript.GetCurrentNode().GetComponent<NetworkHackerNodeScript>().GetCurrentTeam() != Team.None
			&& playerScript.GetCurrentNode().GetComponent<NetworkHackerNodeScript>().GetCurrentTeam() != playerScript.GetTeam()) {
            playerScript.SetState(HackerStateEnum.HFighting);
		} else {
            // Clearing the flag stops HarvestingState from holding the board disabled during its
            // first second.
            playerScript.SetIsFromHackerFight(false);
            playerScript.SetState(HackerStateEnum.Harvesting);
		    playerScript.RestartBejeweled();
		}
    }

    public override void OnProgressBarUpdated () {
//      nothing here
    }

    public override void OnReceivedHFight (string challengerName) {
//      if somebody initiates H fight, this is no longer valid
    }

    public override void OnReceivedHFightWin () {
//      nothing here
    }

    public override void OnReceivedHFightLose () {
//      nothing here
    }
    
	public override HackerStateEnum GetState()
	{
		return HackerStateEnum.LoggedOut;
	}
}
