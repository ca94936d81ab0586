/*
 * Drives the main play state on a node. Each timer tick drains progress, while matched jewels add
 * progress, submit points at an enemy base and spawn items for four- or five-jewel matches. Shots
 * deal level-scaled damage. OnProgressBarUpdated turns an empty bar into a level drop with a fresh
 * board, and a full bar into a move to Leveling. The main button logs out under the logout
 * lockout, an incoming fight message moves to HFighting, and a lost fight drops levels and boots
 * the local player.
 */
using UnityEngine;

public class HarvestingState : HackerState
{
	public HarvestingState(NetworkPuzzlePlayerScript _playerScript) : base(_playerScript)
	{
	}

	public override void OnTimerTick()
	{
		playerScript.DecreaseProgress();

        // Right after a won fight the board stays disabled while the timer reads 1 or less;
        // otherwise each tick re-enables it.
        if (playerScript.GetIsFromHackerFight() && playerScript.GetTimerTime() <= 1)
        {
            playerScript.SetBejeweledDisable();
        }
        else
        {
            playerScript.SetBejeweledEnable();
        }
	}

	public override bool OnBeingShot(float _damage, NetworkPlayer damageDealer)
	{
        float damageModifier = 0;
        // Hits above HighDamageThreshold use HighDamageModifier instead of DamageModifier.
        if (_damage > playerScript.HighDamageThreshold) {
            damageModifier = playerScript.HighDamageModifier;
        } else {
            damageModifier = playerScript.DamageModifier;
        }
        // The factor grows with level: with modifier 1, an increase of 0.1 per level and level 3,
        // it is 1 + 2 × 0.1 = 1.2, so 10 damage becomes 12.
        float finalDamage = _damage * (damageModifier + (playerScript.GetLevel() - 1) * playerScript.DamageIncreasePerLevel);
        playerScript.TakeDamage(finalDamage, damageDealer);
        playerScript.ResetTimer();
        // Returning true reports the shot as taken; the idle states return false.
        return true;
	}

	public override void OnJewelDestroyed(int _count, JewelType _type)
	{
		playerScript.PlayMatchSound();
		// Points grow with both level and match size, and the result is truncated to int: a
		// multiplier of 2, level 3 and a 4-jewel match give 24.
		int flatScore = (int)(playerScript.LevelScoreMultiplier * playerScript.GetLevel() * _count);
        if (playerScript.GetIsAtEnemyBase()) {
            playerScript.SubmitPoints(flatScore);
        }

        if (_count == 4)
        {
            playerScript.SpawnItem(_type, false);
        }
        else if (_count == 5)
        {
            playerScript.SpawnItem(_type, true);
        }

        // Progress is scaled by the current node's ProgressMultiplier, so a 3-jewel match on a
        // node with multiplier 2 adds 6.
        int progressMultiplier = playerScript.GetCurrentNode().GetComponent<NetworkHackerNodeScript>().ProgressMultiplier;
        playerScript.PumpProgress(_count * progressMultiplier);
	}
    
    public override void OnMainButtonClicked () {
		// Leaving by choice uses LogoutLength as the lockout and lands in LoggedOut, where the
		// legend can log back in.
		playerScript.ResetProgress();
        playerScript.LeaveBejeweled();
        playerScript.ResetLockoutCounter(playerScript.LogoutLength);
        playerScript.Logout();
        playerScript.SetState(HackerStateEnum.LoggedOut);
    }

    public override void OnNodeLegendClicked (GameObject _pickedHackerNode) {
//      nothing here
    }

    public override void OnProgressBarUpdated () {
		// An empty bar drops BootedLevelDrop levels, floored at 1, but keeps the player on the
		// node with a fresh bar and board.
		if (playerScript.GetProgress() <= 0) {
            if (playerScript.GetLevel() <= playerScript.BootedLevelDrop) {
                playerScript.SetLevel(1);
            } else {
                playerScript.SetLevel(playerScript.GetLevel() - playerScript.BootedLevelDrop);
            }
            playerScript.ResetMaxProgress();
            playerScript.ResetProgress();
            playerScript.RestartBejeweled();
		} else if (playerScript.GetProgress() >= playerScript.GetMaxProgress()) {
            // A full bar only levels up away from an enemy base and below LevelCap; otherwise the
            // bar stays full and the state is unchanged.
            if (!playerScript.GetIsAtEnemyBase() && playerScript.GetLevel() < playerScript.LevelCap) {
                // The stop-time item lasts LevelingLength, the same span LevelingState waits
                // before returning here.
                playerScript.ApplyStopTimeItem((float)playerScript.LevelingLength);
                playerScript.SetLevel(playerScript.GetLevel() + 1);
                playerScript.ResetTimer();
                playerScript.SetState(HackerStateEnum.Leveling);
            }
		}
	}

	public override void OnReceivedHFight (string challengerName) {
        playerScript.ResetTimer();
        playerScript.ResetHackerFightScore();
        playerScript.ResetProgress();
        playerScript.WipeBejeweled();
        playerScript.SetState(HackerStateEnum.HFighting);
    }

    public override void OnReceivedHFightWin () {
        playerScript.ResetHackerFightScore();
    }

    public override void OnReceivedHFightLose () {
        playerScript.ResetHackerFightScore();
        
        if (playerScript.GetLevel() <= playerScript.BootedLevelDrop) {
            playerScript.SetLevel(1);
        } else {
            playerScript.SetLevel(playerScript.GetLevel() - playerScript.BootedLevelDrop);
        }
        playerScript.WipeBejeweled();
        playerScript.ResetProgress();
        if (playerScript.localPlayer) {
            playerScript.ResetLockoutCounter(playerScript.LockoutLength);
            playerScript.Logout();
            playerScript.SetState(HackerStateEnum.Booted);
        }
    }
    
	public override HackerStateEnum GetState()
	{
		return HackerStateEnum.Harvesting;
	}

}
