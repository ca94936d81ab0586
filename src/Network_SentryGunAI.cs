/*
 * Runs a networked sentry turret. On the server, while it is active and all players are ready,
 * FixedUpdate picks the nearest enemy from a cached list of tagged players, checks range and line
 * of sight, turns toward the target and fires the child Network_TurretGun once aim is within an
 * angle. Activation, team, unlock flags and level stats are changed locally and then mirrored to
 * other peers by RPC. Deactivating hides the model by moving turretRoot to a tagged hidden spot
 * rather than destroying it. Death locks the turret for its own team and deactivates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Network_SentryGunAI : MonoBehaviour
{

	/// <summary>
	/// Null means no target. It is cleared on deactivation and when the target leaves
	/// targettingRange.
	/// </summary>
	private Transform target;
	private float timeOfLastTargetSearch = 0;
	private Team teamTurretBelongsTo = Team.None;
	private Network_TurretGun turretGun;
	
	public DamageReceiver hp;

	public float attackRange = 30.0f;
	public float targettingRange = 40.0f;
	/// <summary>
	/// The base values are the level-1 stats that RecalculateTurretStats scales from. The non-base
	/// fields hold the current scaled values.
	/// </summary>
	public float baseAttackRange = 30.0f;
	public float baseTargettingRange = 40.0f;
	public float shootAngleDistance = 10.0f;

	public string targetTagName = "GameModePlayer";
	
	public float findNewTargetDelay = 2.0f;
	public float rotationSpeed = 2.0f;

	/// <summary>
	/// Filled by RefreshTargetsList, which appends without clearing, and pruned of invalid entries
	/// on every FindNewTarget call.
	/// </summary>
	List<ICanBeTurretTargeted> possibleTargets = new List<ICanBeTurretTargeted>();
	public int numTriesToRefreshTargetList = 20;

	/// <summary>
	/// Counts FindNewTarget calls. Once it reaches numTriesToRefreshTargetList, the list is no
	/// longer refreshed and can only shrink.
	/// </summary>
	private int triesToRefreshTargetList = 0;
	/// <summary>
	/// A single layer index, not a bit mask. CanSeeTarget shifts it into a bit.
	/// </summary>
	public int ignoreLayerMask = 17; // Raycast layers that need to be ignored

	private bool isActive = false;

	public bool isUnlockedForRed;
	public bool isUnlockedForBlue;

	public GameObject turretRoot; // For moving turret invisibly
	private Vector3 hiddenNodePos;
	private bool hiddenNodePosSet = false;
	private bool originalPosSet = false;
	private Vector3 originalPos = Vector3.zero;
	
	public AudioClip activateSound;
	public AudioClip deactivateSound;

	public float baseDamage = 1.0f;
	public float damageIncreasePerLevel;
	public float targetRangeIncreasePerLevel;
	public float attackRangeIncreasePerLevel;
	public float rotationSpeedIncreasePerLevel;
	public float baseRotationSpeed = 2.0f;
	public int maxHealthIncreasePerLevel;

	private float damagePerTurret;
	private int maxHealthPerTurret;

	public int baseMaxHealth = 100;
	private NetworkFlyUpText messsageTextManager;
	
	/// <summary>
	/// Starts at 0, so the first RecalculateTurretStats call with level 1 or higher always applies.
	/// </summary>
	private int currentLevelRepresentation;
	
	private NetworkPlayerConnectionInfo gameSetupScript;
	
	public bool verbose = false;
    void VerbosePrint(String str) 
    {
        if (verbose) print(str);
    }

	
	/// <summary>
	/// Each stat grows linearly from its base by (level-1) steps. For example, baseDamage 1 with
	/// damageIncreasePerLevel 0.5 at level 3 gives 1 + 0.5*2 = 2. Current health keeps its fraction
	/// of max: 50/100 health with a new max of 150 becomes ceil(0.5*150) = 75. Repeat calls for the
	/// same level do nothing.
	/// </summary>
	public void RecalculateTurretStats(int level, NetworkPlayerNode levelOwner)
	{
		if (currentLevelRepresentation == level) return;
		
		damagePerTurret = baseDamage + (damageIncreasePerLevel * (level-1));
		targettingRange = baseTargettingRange + (targetRangeIncreasePerLevel * (level-1));
		attackRange = baseAttackRange + (attackRangeIncreasePerLevel * (level-1));
		rotationSpeed = baseRotationSpeed + (rotationSpeedIncreasePerLevel * (level-1));
		maxHealthPerTurret = baseMaxHealth + (maxHealthIncreasePerLevel * (level-1));

		// The fraction is taken before UpgradeHealth replaces maxHealth. Taking it afterwards
		// would mix old health with the new max.
		float portionOfHP = hp.GetHealth() / ((float)hp.maxHealth);
		int newHealth = (int) Math.Ceiling ((portionOfHP * maxHealthPerTurret));
		
		hp.UpgradeHealth(maxHealthPerTurret, newHealth);

		if(turretGun != null)
			turretGun.SetDamagePerShot(damagePerTurret);
		
		currentLevelRepresentation = level;

		// Sends the computed numbers, including the rounded health, so other peers copy them
		// instead of recomputing.
		networkView.RPC("RPC_SetTurretStats", RPCMode.Others, level, damagePerTurret, targettingRange, attackRange, rotationSpeed, maxHealthPerTurret, newHealth);

		if (levelOwner != null)
		{
			// RPCMode.All also runs this on the caller, so the local gun gets its owner too.
			networkView.RPC("RPC_SetTurretOwner", RPCMode.All, levelOwner.networkPlayer);
		}
	}
	
	/// <summary>
	/// Resolves the network player to its node and hands it to the gun. turretGun is only assigned
	/// on the server in Start, so on clients the owner is looked up but not applied.
	/// </summary>
	[RPC]
	private void RPC_SetTurretOwner(NetworkPlayer player) 
	{
		if(gameSetupScript == null)
		{
			gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
		}
		
		NetworkPlayerNode owner = gameSetupScript.GetNetworkPlayerNode(player);

		if(turretGun != null)
		{
			turretGun.SetNetworkPlayerNode(owner);
			VerbosePrint("setting turret owner to " + owner.playerName);
		}
	}
	
	/// <summary>
	/// Applies server-computed stats as they are, so clients match the server's rounding.
	/// </summary>
	[RPC]
	private void RPC_SetTurretStats(int level, float damage, float targetRange, float attackRange, float rotationSpeed, int maxHealth, int regHealth) 
	{	
		currentLevelRepresentation = level;
		damagePerTurret = damage;
		this.attackRange = attackRange;
		this.targettingRange = targetRange;
		this.rotationSpeed = rotationSpeed;
		this.maxHealthPerTurret = maxHealth;

		hp.UpgradeHealth(maxHealthPerTurret, regHealth);
		
		if(turretGun != null)
			turretGun.SetDamagePerShot(damagePerTurret);
	}

	/// <summary>
	/// Despite the name, this shows the turret: it moves turretRoot back to its original spot,
	/// re-enables every renderer and tints it by team. Positions are cached on first use so the
	/// original is captured before any move.
	/// </summary>
	private void SetPlayerModelColor(Team myTeam) 
	{
		if (!originalPosSet) {
			originalPos = turretRoot.transform.position;
			originalPosSet = true;
		}
		
		if(!hiddenNodePosSet)
		{
			hiddenNodePos = GameObject.FindWithTag("Hidden_Racer_Charges").transform.position;
			hiddenNodePosSet = true;
		}
		turretRoot.transform.position = originalPos;

		Renderer[] renderers = turretRoot.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) 
		{
			r.enabled = true;
			if (myTeam == Team.Red) 
			{
				r.material.color = new Color (1.0f, 0.0f, 0f, 0f);
			}
			else if(myTeam == Team.Blue) 
			{
				r.material.color = new Color (0.0f, 0.0f, 1f, 0.0f);
			}
			else 
			{
				r.material.color = new Color (0.5f, 0.5f, 0.5f, 0f);
			}
		}
		
	}
		
	/// <summary>
	/// Hides the turret by moving turretRoot to the hidden marker's position. Renderers are left
	/// enabled.
	/// </summary>
	private void HideModelInRenderer() 
	{
		if (!originalPosSet) {
			originalPos = turretRoot.transform.position;
			originalPosSet = true;
		}
		if(!hiddenNodePosSet)
		{
			hiddenNodePos = GameObject.FindWithTag("Hidden_Racer_Charges").transform.position;
			hiddenNodePosSet = true;
		}
		turretRoot.transform.position = hiddenNodePos;
	}

	/// <summary>
	/// Caches both positions, then applies the serialized isActive locally without sending an RPC.
	/// Only the server builds the target list and wires up the gun, which must be a
	/// Network_TurretGun on a child named TurretGunLocation.
	/// </summary>
	void Start()
	{
		target = null;
		if (!originalPosSet) {
			originalPos = turretRoot.transform.position;
			originalPosSet = true;
		}
		if(!hiddenNodePosSet)
		{
			hiddenNodePos = GameObject.FindWithTag("Hidden_Racer_Charges").transform.position;
			hiddenNodePosSet = true;
		}
		SetActivateNoRPC(isActive);
		
		if(Network.isServer)
		{
			RefreshTargetsList();
			FindNewTarget();			
			turretGun = this.transform.Find("TurretGunLocation").gameObject.GetComponent<Network_TurretGun>();
			turretGun.localPlayer = true; // Make it so the turretgun can shoot
			turretGun.displayGUI = false;
			turretGun.SetDamagePerShot(damagePerTurret);
		}
		
		messsageTextManager = HelperFunctions.FindObjectOfType<NetworkFlyUpText>();
		gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
	}
	
	public Team GetTeam() 
	{
		return teamTurretBelongsTo;
	}
	
	/// <summary>
	/// Mirrors the team to other peers and to the missile-target and minimap components. Unlike the
	/// RPC version, this path requires both components to exist.
	/// </summary>
	public void SetTeam(Team team)
	{
		teamTurretBelongsTo = team;
		networkView.RPC("RPC_SetTeam", RPCMode.Others, (int)teamTurretBelongsTo);
		
		//Set missile system team as well
		Racer_Missile_Target missileTarget = this.gameObject.GetComponent<Racer_Missile_Target>();
		missileTarget.targetTeam = teamTurretBelongsTo;

		MiniMapElement miniMapElement = this.gameObject.GetComponent<MiniMapElement>();
		miniMapElement.team = teamTurretBelongsTo;
		
	}

	[RPC]
	void RPC_SetTeam(int teamInt)
	{
		// Converts the received int back into the Team enum.
		Team team = (Team)((int)(Enum.ToObject(typeof(Team), teamInt)));
		teamTurretBelongsTo = team;
		
		Racer_Missile_Target missileTarget = this.gameObject.GetComponent<Racer_Missile_Target>();
		missileTarget.targetTeam = teamTurretBelongsTo;

		MiniMapElement miniMapElement = this.gameObject.GetComponent<MiniMapElement>();
		if(miniMapElement != null)
		{
			miniMapElement.team = teamTurretBelongsTo;
		}
	}

	public bool IsActive()
	{
		return isActive;
	}

	[RPC]
	void RPC_SetActive(bool shouldBeActive) 
	{
		// set active if we need to
		if(isActive != shouldBeActive)
		{
			SetActivateNoRPC(shouldBeActive);
		}
	}

	/// <summary>
	/// Changes local state only; Activate and Deactivate broadcast afterwards. Deactivating also
	/// drops the target and blocks damage, so an inactive turret neither shoots nor can be hurt.
	/// </summary>
	private void SetActivateNoRPC(bool shouldBeActive)
	{
		if(!shouldBeActive)
		{
			isActive = false;
			target = null;

			hp.canReceiveDamage = false;
			HideModelInRenderer();
			
			MiniMapElement caption = this.gameObject.GetComponent<MiniMapElement>();
			caption.displayOnMiniMap = false;
		}
		else
		{
			isActive = true;
			hp.canReceiveDamage = true;
			SetPlayerModelColor(teamTurretBelongsTo);
			
			MiniMapElement caption = this.gameObject.GetComponent<MiniMapElement>();
			caption.displayOnMiniMap = true;
		}
	}
	
	public void Deactivate() 
	{
		SetActivateNoRPC(false);
		// Sends isActive after the local change, so peers receive the new value.
		networkView.RPC("RPC_SetActive", RPCMode.Others, isActive);
		
		AudioSource.PlayClipAtPoint(deactivateSound, transform.position);
	}
	
	public void Activate() 
	{
		SetActivateNoRPC(true);
		networkView.RPC("RPC_SetActive", RPCMode.Others, isActive);

		AudioSource.PlayClipAtPoint(activateSound, transform.position);
		
	}

	public void SetActiveIfUnlocked(Team team)
	{
		if(IsUnlockedForTeam(team))
		{
			VerbosePrint(this.gameObject.name + " setting active because was unlocked for team " + team);
			Activate();
		}
		else
		{
			VerbosePrint(this.gameObject.name + " could not be activated because it's locked for team " + team);			
		}
	}
	
	/// <summary>
	/// Any team other than Red or Blue is always treated as locked.
	/// </summary>
	public bool IsUnlockedForTeam(Team team)
	{
		if(team == Team.Red) return isUnlockedForRed;
		if(team == Team.Blue) return isUnlockedForBlue;
		return false;
	}

	/// <summary>
	/// Marks the team unlocked, shows the turret, restores health and then syncs both flags. Peers
	/// therefore get RPC_SetActive before the unlock flags.
	/// </summary>
	public void UnlockAndActivateForTeam(Team team)
	{
		if(team == Team.Red) isUnlockedForRed = true;
		if(team == Team.Blue) isUnlockedForBlue = true;
		
		Activate();
		hp.OnRespawn();
		VerbosePrint(this.gameObject.name + " turret unlocked for team " + team);
		networkView.RPC("RPC_SetUnlockedForTeam", RPCMode.Others, isUnlockedForRed, isUnlockedForBlue);
	}
	
	
	/// <summary>
	/// The flags are synced before Deactivate sends its own RPC.
	/// </summary>
	public void LockAndDeactivateForTeam(Team team) 
	{
		if(team == Team.Red) isUnlockedForRed = false;
		if(team == Team.Blue) isUnlockedForBlue = false;
		
		networkView.RPC("RPC_SetUnlockedForTeam", RPCMode.Others, isUnlockedForRed, isUnlockedForBlue);
		Deactivate();
	}
	
	[RPC]
	private void RPC_SetUnlockedForTeam(bool isUnlockedForRed, bool isUnlockedForBlue) 
	{
		this.isUnlockedForRed = isUnlockedForRed;
		this.isUnlockedForBlue = isUnlockedForBlue;
	}

	/// <summary>
	/// A tagged object without a NetworkPlayerScript is logged and skipped, because the as-cast of
	/// null yields null.
	/// </summary>
	void RefreshTargetsList()
	{
		GameObject [] possibleTargetGameObjects = GameObject.FindGameObjectsWithTag(targetTagName);
		
		foreach (GameObject possibleTargetGameObject in possibleTargetGameObjects) 
		{
			NetworkPlayerScript np = possibleTargetGameObject.GetComponent<NetworkPlayerScript>();
			if(np == null)
			{
				Debug.LogError("an object was tagged as a " + targetTagName + " without haveing a NetworkPlayerScript");
			}
			
			ICanBeTurretTargeted ctbtt = np as ICanBeTurretTargeted;
			
			if(ctbtt != null)
			{
				possibleTargets.Add(ctbtt);
			}
		}
	}
	

	/// <summary>
	/// Used as the RemoveAll predicate in FindNewTarget. It drops null entries and targets whose
	/// transform is gone.
	/// </summary>
	private bool IsInvalidTarget(ICanBeTurretTargeted possibleTarget)
	{
		if((possibleTarget == null) || (possibleTarget.TurretTargetTransform() == null))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Picks the closest target whose team differs from the turret's and that lies within
	/// targettingRange. Because the comparison is &lt;=, a tie goes to the later entry. The search
	/// time is stamped even when nothing is found, so FixedUpdate waits findNewTargetDelay before
	/// trying again. Returns whether a target was set.
	/// </summary>
	private bool FindNewTarget()
	{
		timeOfLastTargetSearch = Time.time;
		VerbosePrint("attempting to acquire new target");

		Transform bestTargetTransform = null;

		//sanity check - remove all invalid objects from the list
		int numRemoved = possibleTargets.RemoveAll(IsInvalidTarget);
		if(numRemoved > 0)
		{
			VerbosePrint("removed " + numRemoved + " from possibleTargets List because they were invalid");
		}
		
		if(possibleTargets.Count > 0)
		{
			// Any candidate farther than 5000 units can never be chosen.
			float distanceOfBestTarget = 5000; //should be big enough to always be overriden
			
			foreach (ICanBeTurretTargeted target in possibleTargets) 
			{
				if(target.TurretTargetTeam() != teamTurretBelongsTo)
				{
					Transform potentialTarget = target.TurretTargetTransform();
					float distanceToTarget = Vector3.Distance(transform.position, potentialTarget.position);
					
					if(distanceToTarget <= targettingRange && distanceToTarget <= distanceOfBestTarget)
					{
						distanceOfBestTarget = distanceToTarget;
						bestTargetTransform = potentialTarget;
					}
				}
			}
			
			//valid target found
			if(bestTargetTransform != null)
			{
				target = bestTargetTransform;
				VerbosePrint("aquired target " + bestTargetTransform.gameObject.name);
			}
			
		}
		
		// Post-increment: with a limit of 20, the refresh runs on the first 20 calls (counter
		// values 0 through 19) and never after.
		if(triesToRefreshTargetList++ < numTriesToRefreshTargetList)
		{
			RefreshTargetsList();
		}
		
		return (bestTargetTransform != null); // if we found a target return true, else false
	}
	

	/// <summary>
	/// All targeting and firing happens on the server, and only after all players are ready and
	/// while the turret is active.
	/// </summary>
	void FixedUpdate() 
	{
		if(!NetworkMainGameStart.isAllPlayersReady)
		{
			return;
		}
		
		if(!Network.isServer)
		{
			return;
		}
			
		if(!isActive)
		{
			return;
		}
		


		if(target == null)
		{
			bool foundTarget = false;
			
			//search for new target if enough time passed
			if((Time.time - timeOfLastTargetSearch) > findNewTargetDelay)
			{
				foundTarget = FindNewTarget();
			}
			if(!foundTarget)
				return;
		}
		
		// May clear target when it has moved beyond targettingRange.
		if(!CanSeeTarget())
			return;
	
		//remember the position of the target
		var targetPosition = target.position;
		
		// Rotate the gun to track the target when it's in range.
		var rotation = Quaternion.LookRotation(targetPosition - transform.position, Vector3.up);
		// Moves a fraction of the remaining angle each step. For example, deltaTime 0.02 with
		// rotationSpeed 2 covers 4% of the gap per step.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);
		

		// shoot if forward is lined up to target
		var forward = transform.TransformDirection(Vector3.forward);
		var targetDir = target.position - transform.position;
		// Fires only when the target lies within shootAngleDistance degrees of the barrel's
		// forward direction.
		if (Vector3.Angle(forward, targetDir) < shootAngleDistance) 
		{
			turretGun.FireOneTurretShot();
		}

	}
	

	/// <summary>
	/// Kill credit and the message appear only on the peer where the dealer is the local player.
	/// Killing a turret of another team counts as an enemy turret kill; otherwise it counts as a
	/// friendly one. The turret is then locked for its own team, which also deactivates it.
	/// </summary>
	public void OnDeath(DamageReceiverComponent.DamageInfo damageInfo) 
	{
		VerbosePrint("turret has died");
		NetworkPlayerNode dealer = damageInfo.damageDealer;
		
		// If the damage dealer exists and is the local player, give local player kill credit.
		if (dealer != null && dealer.playerScript != null && dealer.playerScript.localPlayer)
		{
			messsageTextManager.RequestCenterMessageText("You killed a turret" , Color.white, NetworkFlyUpText.MessageType.YouKilledSomeoneEvent, NetworkFlyUpText.FlyUpTextMode.Self);
			if(dealer.GetTeam() != teamTurretBelongsTo)
			{
				dealer.playerScript.OnKilledObject(KillableObjectType.EnemyTurret);
			}
			else
			{
				dealer.playerScript.OnKilledObject(KillableObjectType.FriendlyTurret);
			}
		}
		
		LockAndDeactivateForTeam(teamTurretBelongsTo);
	}

	/// <summary>
	/// Uses three distance bands. With attackRange 30 and targettingRange 40, a target at 35 keeps
	/// being tracked but is not shot, and one at 45 is dropped.
	/// </summary>
	bool CanSeeTarget()
	{
		float distanceToTarget = Vector3.Distance(transform.position, target.position);
		
		if(distanceToTarget > targettingRange)
		{
			target = null;
			return false;
		}
		else if(distanceToTarget > attackRange)
		{
			return false;
		}
		else
		{
			RaycastHit hit = new RaycastHit();
			
			// only check Everything but Turret and NetworkPlayer
			int mask = 1 << ignoreLayerMask;
			int mask2 = 1 << 2; // ignore RaycastLayer
			mask |= mask2;
			mask = ~mask;
				
			// The line must first hit a collider whose root object carries the target tag. If the
			// line hits nothing at all, the target counts as not visible.
			if(Physics.Linecast(transform.position, target.position, out hit, mask))
			{
				GameObject hitObj = hit.transform.root.gameObject;
				if(hitObj.CompareTag (targetTagName))
				{
					return true;
				}
				else
				{
					VerbosePrint ( "Couldn't see target. we hit " + hit.transform.gameObject.name + "instead");
				}
			}
		}
		
		return false;

	}
	
	/// <summary>
	/// Runs on the server. Damage multipliers compound: 1.5 followed by 1.2 gives 1.8.
	/// </summary>
	[RPC]
	public void RPC_UpgradeTurret (float healthMultiplier, float damageMultiplier) {
		
		hp.UpgradeHealth(healthMultiplier);

		float currentDamageMultiplier = turretGun.GetDamageMultiplier();
		float newDamageMultiplier = currentDamageMultiplier * damageMultiplier;			
		turretGun.SetDamageMultiplier(newDamageMultiplier);
	}

	/// <summary>
	/// Forwards the upgrade to the server, which owns the gun.
	/// </summary>
	public void Upgrade(float healthMultiplier, float damageMultiplier)
	{
		networkView.RPC("RPC_UpgradeTurret", RPCMode.Server, healthMultiplier, damageMultiplier);
	}
	
}
