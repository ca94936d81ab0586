/*
 * Covers the cooldown after the player is shot while on a node. Each hit resets the timer, and
 * each tick drains progress until the timer passes ShotCooldownPeriod, when play returns to
 * Harvesting. Matches still score, spawn items and add progress, and the main button retreats to
 * LoggedOut under the RetreatLength lockout. An empty bar boots the player with a level drop, a
 * full bar moves to Leveling, an incoming fight moves to HFighting, and fight results are ignored.
 */
using UnityEngine;

public class UnderFireState : HackerState
{
	public UnderFireState(NetworkPuzzlePlayerScript _playerScript) : base(_playerScript)
	{
	}

	public override void OnTimerTick()
	{
		// Because OnBeingShot resets the timer, repeated hits keep the player here: with a
		// 2-second cooldown, a hit every second never lets the state end.
		if (playerScript.GetTimerTime() > playerScript.ShotCooldownPeriod) {
            playerScript.SetIsFromHackerFight(false);
			playerScript.SetState(HackerStateEnum.Harvesting);
		} else {
			playerScript.DecreaseProgress();
		}
	}

	public override bool OnBeingShot(float _damage, NetworkPlayer damageDealer)
	{
		float damageModifier = 0;
		if (_damage > playerScript.HighDamageThreshold) {
			damageModifier = playerScript.HighDamageModifier;
		} else {
			damageModifier = playerScript.DamageModifier;
		}
		// The factor is the chosen modifier plus (level − 1) × DamageIncreasePerLevel, so at level
		// 1 only the modifier applies.
		float finalDamage = _damage * (damageModifier + (playerScript.GetLevel() - 1) * playerScript.DamageIncreasePerLevel);
		playerScript.TakeDamage (finalDamage, damageDealer);
		playerScript.ResetTimer ();
		return true;
	}
	
	public override void OnJewelDestroyed(int _count, JewelType _type)
	{
		playerScript.PlayMatchSound();
		// A multiplier of 2, level 3 and 4 jewels give 2 × 3 + 4 = 10 points, submitted only at an
		// enemy base.
		int flatScore = (int)(playerScript.LevelScoreMultiplier * playerScript.GetLevel () + _count);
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

        playerScript.PumpProgress (_count);
	}
    
    public override void OnMainButtonClicked () {
        playerScript.LeaveBejeweled();
		playerScript.ResetProgress ();
        // The lockout here uses RetreatLength, while leaving from Harvesting uses LogoutLength.
        playerScript.ResetLockoutCounter(playerScript.RetreatLength);
        playerScript.Logout();
		playerScript.SetState(HackerStateEnum.LoggedOut);
    }

    public override void OnNodeLegendClicked (GameObject _pickedHackerNode) { 
//      nothing here
    }

    public override void OnProgressBarUpdated () {
		if (playerScript.GetProgress() <= 0) {
            // With a BootedLevelDrop of 2, level 5 falls to 3 and level 2 falls to 1 before the
            // player is booted.
            if (playerScript.GetLevel() <= playerScript.BootedLevelDrop) {
                playerScript.SetLevel(1);
            } else {
                playerScript.SetLevel(playerScript.GetLevel() - playerScript.BootedLevelDrop);
            }
			playerScript.ResetProgress();
			playerScript.WipeBejeweled();
			playerScript.ResetLockoutCounter(playerScript.LockoutLength);
			playerScript.Logout();
			playerScript.SetState(HackerStateEnum.Booted);
		} else if (playerScript.GetProgress() >= playerScript.GetMaxProgress()) {
            if (!playerScript.GetIsAtEnemyBase() && playerScript.GetLevel() < playerScript.LevelCap) {
                playerScript.SetLevel(playerScript.GetLevel() + 1);
                playerScript.ResetTimer();
                playerScript.SetState(HackerStateEnum.Leveling);
            }
		}
    }

    public override void OnReceivedHFight (string challengerName) {
        playerScript.RestartBejeweled();
        playerScript.ResetProgress();
        playerScript.ResetHackerFightScore();
        playerScript.SetState(HackerStateEnum.HFighting);
    }

    public override void OnReceivedHFightWin () {
//      we're always gonna be getting levels off of respawn - ignoring 'winning' states
    }

    public override void OnReceivedHFightLose () {
//      we're always gonna be getting levels off of respawn - ignoring 'losing' states
    }
	
	public override HackerStateEnum GetState()
	{
		return HackerStateEnum.UnderFire;
	}
}
