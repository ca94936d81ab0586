/*
 * Runs a node that players log into: it tracks the logged-in players, the team holding the node, a
 * score race that starts when an opposing player logs in, a shield, a lock state and the turrets
 * below turretParentGameObject. Logins, logouts and fight wins all lead to SetCurrentTeam, which
 * retargets the missile target, minimap icon and node textures and, when asked, reassigns, resets
 * and reactivates the turrets. Values that peers must agree on are set through networkView RPCs.
 * These include the challenger name, starting scores, lock state, shield flag and shield count.
 * The turret list is gathered on first use and reused after that.
 */
using UnityEngine;
using System.Collections.Generic;


public class NetworkHackerNodeScript : MonoBehaviour {

	public Team reservedTeam;
	public Team baseTeam;
	private Team currentTeam;
	private List<NetworkPuzzlePlayerScript> loggedInHackers = new List<NetworkPuzzlePlayerScript>();
	public GameObject turretParentGameObject;
	/// <summary>
	/// Null until the first turret method calls BuildTurretList; after that the list is never
	/// rebuilt.
	/// </summary>
	private List<Network_SentryGunAI> turrets;

	public int NodeId; // should be synced with server on startup

	// Minigame parameters
	private bool isHackerFighting;
	/// <summary>
	/// Both scores restart at zero when a fight starts or ends and are then seeded by the
	/// InitHackerBattleScore RPCs.
	/// </summary>
	private int blueHackerFightScore;
	private int redHackerFightScore;

	public double HackerFightLength; // in seconds
	public int HackerFightGoalScore;
	// Unlocking parameters
	public bool IsUnlockable;
	public bool isLocked;
	public int ProgressMultiplier; // how many points per one second

	private string challengerName = string.Empty;
	// Hacking bonus
	public int HackerFightBonusMultiplier; // How many points every extra credit player gets in ranking.

	// Hacker fight icon
	public Texture neutralTeamTex;
	public Texture redTeamTex;
	public Texture blueTeamTex;

	public GameObject explosionPrefab;
	public GameObject RedLightbeamPrefab;
	public GameObject BlueLightbeamPrefab;
	public GameObject ShieldLightbeamPrefab;
	public GameObject ShieldPrefab;
	GameObject redLightbeam;
	GameObject blueLightbeam;
	GameObject shieldLightbeam;
	GameObject shield;
	ParticleEmitter myExplosionEmitter;
	
	/// <summary>
	/// While true, ReceiveDamage ignores every hit.
	/// </summary>
	private bool isShielded;
	/// <summary>
	/// Kept in step across peers by the count RPCs; OnReceivedLogout lowers the shield after a
	/// fight only when this is zero.
	/// </summary>
	private int shieldCount;
		
	/// <summary>
	/// Each optional prefab is spawned as a child of the node: the beams sit 40 units up, and the
	/// shield sits 2 units up, turned 90 degrees about x. A missing prefab leaves its field null.
	/// </summary>
	void Awake()
	{
		isHackerFighting = false;
		blueHackerFightScore = 0;
		redHackerFightScore = 0;

		if(explosionPrefab)
		{
			GameObject particleObj = (GameObject) Instantiate(explosionPrefab, transform.position, transform.rotation);
			particleObj.transform.parent = transform;
			myExplosionEmitter = particleObj.GetComponent<ParticleEmitter>();
			// The emitter starts off; ReceiveDamage switches it on briefly.
			myExplosionEmitter.emit = false;
		}
		if(RedLightbeamPrefab)
		{
			redLightbeam = (GameObject) Instantiate(RedLightbeamPrefab, transform.position, transform.rotation);
			redLightbeam.transform.Translate(0,40,0);
			redLightbeam.transform.parent = transform;
		}
		if(BlueLightbeamPrefab)
		{
			blueLightbeam = (GameObject) Instantiate(BlueLightbeamPrefab, transform.position, transform.rotation);
			blueLightbeam.transform.Translate(0,40,0);
			blueLightbeam.transform.parent = transform;
		}
		if(ShieldLightbeamPrefab)
		{
			shieldLightbeam = (GameObject) Instantiate(ShieldLightbeamPrefab, transform.position, transform.rotation);
			shieldLightbeam.transform.Translate(0,40,0);
			shieldLightbeam.transform.parent = transform;
		}
		if(ShieldPrefab)
		{
			shield = (GameObject) Instantiate(ShieldPrefab, transform.position, transform.rotation);
			shield.transform.Translate(0,2,0);
			shield.transform.Rotate(90,0,0);
			shield.transform.parent = transform;
		}
	}

	// Returns the hacker fight bonus for the given team.
	public int GetHackerFightBonus(Team playerTeam)
	{
		// winning team gets bonus from logged in players.
		// Losing team has no bonus.
		int bonusPoint = 0;
		Team winningTeam = Team.None;

		int redPlayerNum = 0;
		int bluePlayerNum = 0;

		// Any player not on Blue counts toward the red total.
		foreach(NetworkPuzzlePlayerScript player in loggedInHackers )
		{
			if( player.GetTeam() == Team.Blue )
			{
				bluePlayerNum++;
			}
			else
			{
				redPlayerNum++;
			}
		}

		if(redPlayerNum > bluePlayerNum )
		{
			winningTeam = Team.Blue;
			// The bonus is the head-count gap times HackerFightBonusMultiplier: 3 against 1 with
			// multiplier 5 gives 10.
			bonusPoint = (redPlayerNum - bluePlayerNum)*HackerFightBonusMultiplier;
		}
		else if( bluePlayerNum > redPlayerNum )
		{
			winningTeam = Team.Red;
			bonusPoint = (bluePlayerNum - redPlayerNum)*HackerFightBonusMultiplier;
		}
		else
		{
			winningTeam = Team.None;
			bonusPoint = 0;
		}

		// Only a caller whose team matches winningTeam gets the bonus; a tie gives 0 to every
		// team.
		if( playerTeam == winningTeam )
		{
			return bonusPoint;
		}
		else
		{
			return 0;
		}
	}
	/// <summary>
	/// Adds score to one side; any team other than Red scores for blue. Reaching
	/// HackerFightGoalScore ends the fight and hands the node to the scorer, with turrets reset and
	/// reactivated. Each player is then told whether they won, and both scores return to zero.
	/// </summary>
	public void UpdateHackerFightScore(int score, Team team)
	{
		// Update the score, and finish hacker fight if a score goal is reached.
		if( team == Team.Red )
		{
			redHackerFightScore += score;

			if( redHackerFightScore >= HackerFightGoalScore )
			{
				isHackerFighting = false;

				SetCurrentTeam(Team.Red, true, true);

				// The loop runs over a copy, so changes to loggedInHackers made inside the win and
				// lose callbacks do not disturb it.
				List<NetworkPuzzlePlayerScript> tempHackers =
					new List<NetworkPuzzlePlayerScript>(loggedInHackers);
				foreach(NetworkPuzzlePlayerScript player in tempHackers)
				{
					if( player.GetTeam() == Team.Red )
					{
						player.OnReceivedHFightWin();
						if(redLightbeam!=null){
							redLightbeam.renderer.enabled = true;
						}
						if(blueLightbeam!=null){
							blueLightbeam.renderer.enabled = false;
						}
						if(shieldLightbeam!=null){
							shieldLightbeam.renderer.enabled = false;
						}
						if(shield!=null){
							shield.renderer.enabled = false;
						}
					}
					else
					{
						player.OnReceivedHFightLose();
					}
				}
				redHackerFightScore = 0;
				blueHackerFightScore = 0;
			}
		}
		else
		{
			blueHackerFightScore += score;

			if( blueHackerFightScore >= HackerFightGoalScore )
			{
				isHackerFighting = false;

				SetCurrentTeam(Team.Blue, true, true);

                List<NetworkPuzzlePlayerScript> tempHackers =
                    new List<NetworkPuzzlePlayerScript>(loggedInHackers);
				foreach(NetworkPuzzlePlayerScript player in tempHackers)
				{
					if( player.GetTeam() == Team.Blue )
					{
						player.OnReceivedHFightWin();
						if(redLightbeam!=null){
							redLightbeam.renderer.enabled = false;
						}
						if(blueLightbeam!=null){
							blueLightbeam.renderer.enabled = true;
						}
						if(shieldLightbeam!=null){
							shieldLightbeam.renderer.enabled = false;
						}
						if(shield!=null){
							shield.renderer.enabled = false;
						}
					}
					else
					{
						player.OnReceivedHFightLose();
                    }
				}
				redHackerFightScore = 0;
				blueHackerFightScore = 0;
			}
		}
	}

    private void BuildTurretList()
    {
        turrets = new List<Network_SentryGunAI>();

		// Without includeInactive, Unity returns only active components, including any on the
		// parent itself; turrets inactive at this moment stay out of the list for good.
		Network_SentryGunAI[] turretArray = turretParentGameObject.GetComponentsInChildren<Network_SentryGunAI>();
		for (int i = 0; i < (turretArray == null ? 0 : turretArray.Length); i++)
		{
			var turret = turretArray[i];
			if (turret != null)
			{
                turrets.Add(turret);
			}
		}
    }

	private void SetAllTurretsToTeam(Team team)
	{
        if (turrets == null)
		    BuildTurretList();

        foreach(var turret in turrets)
            turret.SetTeam(team);
	}

	/// <summary>
	/// Unlocks the first turret, in child order, that currentTeam has not yet unlocked and returns
	/// true, or returns false once all are unlocked. With three turrets and the first two unlocked,
	/// one call unlocks the third and the next call returns false.
	/// </summary>
	public bool UnlockAndActivateNextTurret()
	{
        if (turrets == null)
		    BuildTurretList();

        Debug.Log("UnlockAndActivateNextTurret next turret in num turrets = " + turrets.Count + " for team " + currentTeam.ToString());

        foreach (var turret in turrets)
        {
            if (!turret.IsUnlockedForTeam(currentTeam))
            {
                turret.UnlockAndActivateForTeam(currentTeam);
                return true;
            }
        }

        return false;
	}

    /// <summary>
    /// Answers from activity, not unlock state: true as soon as any turret is inactive.
    /// </summary>
    public bool HasMoreTurretsToUnlock()
    {
        if (turrets == null)
            BuildTurretList();

        Debug.Log("ActivateUnlockedTurrets in num turrets = " + turrets.Count + " for team " + currentTeam.ToString());

        foreach (var turret in turrets)
        {
            if (!turret.IsActive())
                return true;
        }

        return false;
    }

	/// <summary>
	/// Only inactive turrets are asked, and each decides by its own unlock state for currentTeam.
	/// </summary>
	public bool ActivateUnlockedTurrets()
	{
        if (turrets == null)
		    BuildTurretList();

        Debug.Log("ActivateUnlockedTurrets in num turrets = " + turrets.Count + " for team " + currentTeam.ToString());

        foreach (var turret in turrets)
        {
			if(!turret.IsActive())
	            turret.SetActiveIfUnlocked(currentTeam);
        }

        return false;
	}

	public bool DeactivateAllTurrets()
	{
        if (turrets == null)
		    BuildTurretList();

        Debug.Log("disabling all turrets in num turrets = " + turrets.Count + " for team " + currentTeam.ToString());

        foreach (var turret in turrets)
        {
			if(turret.IsActive())
				turret.Deactivate();
        }

        return false;
	}

	// Encapsulates hacker node turret logic of upgrading all turrets
	public void UpgradeAllTurrets(float healthMultiplier, float damageMultiplier)
	{
		if (turrets == null)
			BuildTurretList();
		
		Debug.Log("UpgradeAllTurrets in num turrets = " + turrets.Count + " for team " + currentTeam.ToString());
		
		foreach (var turret in turrets)
		{
			turret.Upgrade(healthMultiplier, damageMultiplier);
		}
	}

	/// <summary>
	/// Every turret gets the same level and the player node that supplied it.
	/// </summary>
	public void RecalculateAllTurretStats(int level, NetworkPlayerNode node)
	{
		if (turrets == null)
			BuildTurretList();

		Debug.Log(
			"RecalculateAllTurretStats in num turrets = " + turrets.Count + " for team " +
			currentTeam.ToString() + " into level " + level);

		foreach (var turret in turrets)
		{
			turret.RecalculateTurretStats(level, node);
		}
	}

	/// <summary>
	/// Handles three cases by the node's current team: a neutral node is claimed by the player, a
	/// teammate just joins, and an opponent starts a fight or, if one is already running, joins it.
	/// </summary>
	public void OnReceivedLogin(NetworkPuzzlePlayerScript _playerScript)
	{
		if( currentTeam == Team.None ) // HackerNode does not have player.
		{
			if( _playerScript.GetTeam() == Team.Red ){
				if(redLightbeam!=null){
					redLightbeam.renderer.enabled = true;
				}
			}else{
				if(blueLightbeam!=null){
					blueLightbeam.renderer.enabled = true;
				}
			}
			loggedInHackers.Add( _playerScript );

			// Turrets are reassigned and activated here only when _playerScript.localPlayer is
			// true.
			SetCurrentTeam(_playerScript.GetTeam(), _playerScript.localPlayer, false);
			OnLoggedInHackerLevelChanged();
		}
		else if( currentTeam == _playerScript.GetTeam() )
		{
			loggedInHackers.Add( _playerScript );
			OnLoggedInHackerLevelChanged();
		}
		else
		{
            if (!isHackerFighting)
            {
				if(redLightbeam!=null){
					redLightbeam.renderer.enabled = false;
				}
				if(blueLightbeam!=null){
					blueLightbeam.renderer.enabled = false;
				}
				if(shieldLightbeam!=null){
					shieldLightbeam.renderer.enabled = true;
				}
				if(shield!=null){
					shield.renderer.enabled = true;
				}
				// RPCMode.All also runs the RPC on this peer.
				networkView.RPC("SetChallengerName", RPCMode.All, _playerScript.thisName);
				blueHackerFightScore = 0;
				redHackerFightScore = 0;
                // Existing hackers are notified before the challenger is added, so the challenger
                // gets no OnReceivedHFight.
                foreach (NetworkPuzzlePlayerScript puzzle in loggedInHackers)
                {
                    puzzle.OnReceivedHFight(_playerScript.thisName);
                }
                loggedInHackers.Add(_playerScript);

                isHackerFighting = true;
            }
            else
            {
                // A latecomer to a running fight joins without the scores being seeded again.
                loggedInHackers.Add(_playerScript);
                return;
            }
			// Maxima start at 1, so a side with no player above level 1 starts at 0, and any
			// non-Red player counts as blue. For example, a best red level of 4 and a best blue
			// level of 1 seed red at 3 and blue at 0.
			int maxRedLevel = 1;
			int maxBlueLevel = 1;
			foreach( NetworkPuzzlePlayerScript player in loggedInHackers )
			{
				if( player.GetTeam() == Team.Red )
				{
					if( player.GetLevel() > maxRedLevel )
						maxRedLevel = player.GetLevel();
				}
				else
				{
					if( player.GetLevel() > maxBlueLevel )
						maxBlueLevel = player.GetLevel();
				}
			}

			// Sent to all peers, these overwrite the zeros set above everywhere, this peer
			// included.
			networkView.RPC("InitHackerBattleScoreBlue", RPCMode.All, maxBlueLevel-1);
			networkView.RPC("InitHackerBattleScoreRed", RPCMode.All, maxRedLevel-1);
		}
	}

	[RPC]
	void SetChallengerName(string name)
	{
		challengerName = name;
	}

	[RPC]
	void InitHackerBattleScoreBlue(int _bscore)
	{
		blueHackerFightScore = _bscore;
	}
	
	[RPC]
	void InitHackerBattleScoreRed(int _rscore)
	{
		redHackerFightScore = _rscore;
	}

	public string GetChallengerName()
	{
		return challengerName;
	}

	/// <summary>
	/// Removes the player; if that leaves a running fight with no one from the leaver's team, the
	/// other side wins and takes the node. An emptied node reverts to neutral, with turrets cleared
	/// and beams hidden.
	/// </summary>
	public void OnReceivedLogout(NetworkPuzzlePlayerScript _playerScript)
	{
		Team tempTeam = _playerScript.GetTeam();
		loggedInHackers.Remove( _playerScript );

		if( isHackerFighting )
		{
			// isSameTeam stays true only when no remaining player shares the leaver's team.
			bool isSameTeam = true;
			foreach(NetworkPuzzlePlayerScript player in loggedInHackers)
			{
				if( player.GetTeam() == tempTeam )
					isSameTeam = false;
			}

			if( isSameTeam )
			{
				isHackerFighting = false;

				foreach(NetworkPuzzlePlayerScript player in loggedInHackers)
				{
					if( player.GetTeam() != tempTeam )
					{
						player.OnReceivedHFightWin();
						// SetCurrentTeam runs once per remaining player, each time with that
						// player's team.
						SetCurrentTeam(player.GetTeam(), true, false);
					}
					else
					{
						print("ERROR: Logic error");
					}
				}
				// RPCDeactivateShield is called directly here, so the visuals change on this peer
				// only.
				if (shieldCount == 0)
					RPCDeactivateShield();
			}
		}

		if( loggedInHackers.Count == 0 )
		{
            // SetCurrentTeam is told not to touch turrets, so they are cleared and switched off
            // explicitly below.
            SetCurrentTeam(Team.None, false, false);

            SetAllTurretsToTeam(Team.None);
            DeactivateAllTurrets();

			if(redLightbeam!=null){
				redLightbeam.renderer.enabled = false;
			}
			if(blueLightbeam!=null){
				blueLightbeam.renderer.enabled = false;
			}
			if(shieldLightbeam!=null){
				shieldLightbeam.renderer.enabled = false;
			}
			if(shield!=null){
				shield.renderer.enabled = false;
			}
		}
	}

	// Change the texture depending on our team
	void SetNodeTextureMaterial(Team myTeam)
	{
		// Requires a child named Hackernode; every renderer below it gets the team texture, and a
		// team without a case leaves the textures as they are.
		Renderer[] matParents = transform.Find("Hackernode").gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer ren in matParents){
			switch(myTeam)
			{
				case Team.Red:
					ren.material.mainTexture = redTeamTex;
					break;
				case Team.Blue:
					ren.material.mainTexture = blueTeamTex;
					break;
				case Team.None:
					ren.material.mainTexture = neutralTeamTex;
					break;
			}
		}
	}

	/// <summary>
	/// The missile target component must exist, while the minimap one is optional. A hacker-battle
	/// change first shuts every turret and re-levels them for the new team; setTurrets then hands
	/// them to the team and wakes the unlocked ones.
	/// </summary>
	void SetCurrentTeam(Team team, bool setTurrets, bool isFromHackerBattle)
	{
		currentTeam = team;
		Racer_Missile_Target targ = gameObject.GetComponent<Racer_Missile_Target>();
		targ.targetTeam = currentTeam;
		MiniMapElement mini = gameObject.GetComponent<MiniMapElement>();
		if(mini != null)
			mini.team = currentTeam;
		SetNodeTextureMaterial(team);
		
		if (isFromHackerBattle)
		{
			DeactivateAllTurrets();
			OnLoggedInHackerLevelChanged();
		}

		if (setTurrets)
		{
			SetAllTurretsToTeam(team);
			ActivateUnlockedTurrets();
		}
	}

	// This should be broadcast from server.
	public void OnLoggedInHackerLevelChanged()
	{
		// Recalculate points
		int maxLevel = 0;
		NetworkPuzzlePlayerScript maxLevelPlayer = null;
		foreach( NetworkPuzzlePlayerScript player in loggedInHackers )
		{
			if( player.GetTeam() == currentTeam ) // Player needs to be in the winning team
			{
				print("found a loggedinPlayer with level " + player.GetLevel());
				if( player.GetLevel() > maxLevel )
				{
					maxLevel = player.GetLevel();
					maxLevelPlayer = player;
				}
			}
		}

		if(maxLevel > 0)
		{
			RecalculateAllTurretStats(maxLevel, maxLevelPlayer.GetPlayerNode());
		}
		else
		{
			Debug.LogError("Calling OnLoggedInHackerLevelChanged but highest level = " + maxLevel + 
				"none of the hackers in this node are eligible to affect level of turrets");
		}
	}

	public int GetRedHackerFightScore() { return redHackerFightScore; }
	public int GetBlueHackerFightScore() { return blueHackerFightScore; }
	public Team GetBaseTeam() { return baseTeam; }
	public Team GetCurrentTeam() { return currentTeam; }
	public Team GetReservedTeam() { return reservedTeam; }
	public bool GetIsHackerFighting() { return isHackerFighting; }
	
	/// <summary>
	/// Ignored while shielded, while the node is empty or neutral, or when the dealer shares
	/// currentTeam; a hit with no dealer counts as hostile.
	/// </summary>
	public void ReceiveDamage(DamageReceiverComponent.DamageInfo info)
	{
		if (isShielded)
			return;

		if(loggedInHackers.Count > 0 && currentTeam != Team.None && (info.damageDealer == null || currentTeam != info.damageDealer.GetTeam()))
		{
			print("hacker node got damaged "+info.damage);
			// Emit explosion particle
			if(!myExplosionEmitter.emit)
			{
				// Checking emit first keeps only one pending DestroyExplosion at a time; the burst
				// stops one second later.
				myExplosionEmitter.emit = true;
				Invoke("DestroyExplosion", 1.0f);
			}

			if (info.damageDealer != null)
			{
				string name = info.damageDealer.playerName;
				print("hacker node received damage from "+name);
			}

			// Each player gets the damage, iterated over a copy of the list; with no dealer, this
			// peer's Network.player is passed as the source.
			foreach(NetworkPuzzlePlayerScript player in new List<NetworkPuzzlePlayerScript>(loggedInHackers))
			{
				// Send the damage info to each player in the node.
				if (player.OnBeingShot(info.damage, info.damageDealer != null ? info.damageDealer.networkPlayer : Network.player) )
				{
					print("Y");
				}
				else
				{
					print("N");
				}

			}
		}
	}
	
	public void DestroyExplosion()
	{
		myExplosionEmitter.emit = false;
	}
	
	/// <summary>
	/// Acts only while locked: it clears the lock and records the team allowed to use the node,
	/// here directly and on other peers via RPC.
	/// </summary>
	public void UnlockForTeam(Team team)
	{
		if (isLocked)
		{
			isLocked = false;
			reservedTeam = team;

			networkView.RPC("RPC_SetUnlockedForTeam", RPCMode.Others, (int)team);
		}
	}

	[RPC]
	private void RPC_SetUnlockedForTeam(int teamEnum)
	{
		isLocked = false;
		// Turns the int received over the network back into a Team.
		reservedTeam = (Team)((int)System.Enum.ToObject(typeof(Team), teamEnum));
	}

	[RPC]
	void RPCSetRelock()
	{
		isLocked = true;
	}

	/// <summary>
	/// Relocks the node on every peer, then resets, ejects and logs out each logged-in player,
	/// iterating over a copy of the list.
	/// </summary>
	public void RelockNode()
	{
		networkView.RPC("RPCSetRelock", RPCMode.All);
		foreach(NetworkPuzzlePlayerScript player in new List<NetworkPuzzlePlayerScript>(loggedInHackers))
		{
			player.ResetProgress();
			player.LeaveBejeweled();
			player.LockCurrentNode();
			player.Logout();
			player.SetState(HackerStateEnum.LoggedOut);
		}
	}

	/// <summary>
	/// Both calls broadcast to all peers, this one included.
	/// </summary>
	public void ActivateShield() { networkView.RPC("RPCActivateShield",RPCMode.All); }
	public void DeactivateShield() { networkView.RPC("RPCDeactivateShield",RPCMode.All); }
	[RPC]
	private void RPCActivateShield() 
	{
		// Blocks damage and shows only the shield visuals.
		isShielded = true;
		redLightbeam.renderer.enabled = false;
		blueLightbeam.renderer.enabled = false;
		shieldLightbeam.renderer.enabled = true;
		shield.renderer.enabled = true;
	}
	[RPC]
	private void RPCDeactivateShield() 
	{
		// The shield visuals stay up while a fight is running; the beams then follow currentTeam,
		// with neither shown for a neutral node.
		isShielded = false;
		if(!isHackerFighting){
			shieldLightbeam.renderer.enabled = false;
			shield.renderer.enabled = false;
		}

		if(GetCurrentTeam() == Team.Blue){
			redLightbeam.renderer.enabled = false;
			blueLightbeam.renderer.enabled = true;
		}else if(GetCurrentTeam() == Team.Red){
			redLightbeam.renderer.enabled = true;
			blueLightbeam.renderer.enabled = false;
		}else{
			redLightbeam.renderer.enabled = false;
			blueLightbeam.renderer.enabled = false;
		}
	}

	public void IncreaseShieldCount() 
	{
		// RPCMode.All increments the count on every peer, this one included.
		networkView.RPC("RPCIncreaseShieldCount",RPCMode.All);
	}
	[RPC]
	private void RPCIncreaseShieldCount() 
	{
		shieldCount++;
	}
	public void DecreaseShieldCount() 
	{
		// Decrements locally and then on the other peers, so each peer drops once; the count never
		// goes below zero, so both 1 and 0 become 0.
		if(shieldCount>1){
			shieldCount--;
		}else{
			shieldCount = 0;
		}
		networkView.RPC("RPCDecreaseShieldCount",RPCMode.Others);
	}
	[RPC]
	private void RPCDecreaseShieldCount() 
	{
		if(shieldCount>1){
			shieldCount--;
		}else{
			shieldCount = 0;
		}
	}
	public int GetShieldCount() { return shieldCount; } 
	
}
