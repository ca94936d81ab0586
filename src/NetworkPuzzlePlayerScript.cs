/*
 * Runs the networked puzzle player around one current state object, picked from seven instances
 * made in PlayerScriptStartup, which receives the forwarded events; SetState swaps it on this copy
 * and on every other copy. Most mutators call networkView.RPC toward the server, whose copy then
 * runs the matching private [RPC] method to change progress, level, node or score. Progress sits
 * between 0 and maxProgress, which grows with level; damage pushes it down, and at zero the player
 * is booted, logged out and loses levels. On the local copy only, Update fires a state tick and
 * counts down per-node lockouts about once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NetworkPuzzlePlayerScript : NetworkPlayerScript
{
    //upgrades influenced by hacker level
	public float ProgressDropRate;
	public float HighDamageThreshold;
	public float DamageModifier;
	public float HighDamageModifier;
	public double ShotCooldownPeriod;
	public double LockedInPeriod;
	public double BreakoutGracePeriod;
	/// <summary>
	/// Seconds a node stays locked out after a boot; written by ResetLockoutCounter and counted
	/// down once per tick in Update.
	/// </summary>
	public int LockoutLength;
	public int RetreatLength;
	public int LogoutLength;
	
	public float DamageIncreasePerLevel; //currently does nothing
	/// <summary>
	/// Scales points in SubmitPoints, rounded up.
	/// </summary>
	public float pointsMultiplier;
	public float LevelScoreMultiplier;
	
	/// <summary>
	/// Together with LevelPointModifier, sets maxProgress = BaseLevelPoint + LevelPointModifier *
	/// (level - 1); with 100 and 20, level 3 gives 140.
	/// </summary>
	public int BaseLevelPoint;
	public int LevelPointModifier;
	/// <summary>
	/// ApplyLevelUpItem never sets a level above this.
	/// </summary>
	public int LevelCap;
    /// <summary>
    /// Set only in SetLocalPlayerForComponents; it gates Update's local work and the login and
    /// logout sounds, unlike the inherited localPlayer used elsewhere.
    /// </summary>
    private bool isLocalPlayer;
	
	/// <summary>
	/// When false, DecreaseProgress does nothing.
	/// </summary>
	public bool hasConstantProgressDecrease = true;
    private bool isFromHackerFight = false;
	private bool isMinimapExpanded = false;
	//game state variables
    private float currentProgress;
    private float maxProgress;
	private int level = 1;
    
    private double elapsedTime;
    private double secondTime;   //unused
    /// <summary>
    /// Seconds since the last RPCResetTimer on this copy; read through GetTimerTime.
    /// </summary>
    private double timerTime;
	/// <summary>
	/// Accumulator for the roughly one-second tick in Update, separate from Time.deltaTime.
	/// </summary>
	private double deltaTime;
    /// <summary>
    /// Seconds since the last BreakOut; RPCTakeDamage compares it with BreakoutGracePeriod to
    /// choose UnderFire or LockedIn.
    /// </summary>
    private double graceTimer;
	
	private bool isBejeweledEnabled = true;
	private int hackerFightScore;

    /// <summary>
    /// These two fields are assigned only in SetLocalPlayerForComponents, so on remote copies they
    /// stay null and the null-checked calls below skip them.
    /// </summary>
    private Bejeweled bejeweled;
	private HackerGui hackerGui;
    private GameObject[] hackerNodes;
    private GameObject currentNode;
    private NetworkHackerNodeScript currentNodeScript;
	/// <summary>
	/// NodeId to remaining lockout seconds; rebuilt by PopulateHackerNodes.
	/// </summary>
	private Dictionary<int, int> nodeLockoutTimes = new Dictionary<int, int>();
	private NetworkScoreBoard theScoreBoard;

	public int baseDepth = 1;
	public Vector3 mousePosOffset = new Vector3(50, 0, -100);

	
	//statemachine
	private HarvestingState harvesting;
    private LoggedOutState loggedOut;
    private HFightingState hFighting;
    private UnderFireState underFire;
    private LockedInState lockedIn;
    private BootedState booted;
	private LevelingState leveling;
    private HackerState state;
	
	/// <summary>
	/// While true, DecreaseProgress and RPCTakeDamage return at once; set by ApplyStopTimeItem and
	/// cleared by RestartTimeHelper.
	/// </summary>
	private bool timeStopped;
	
	private Network_ItemManager itemManager;
	
	public AudioClip itemCollectSound;  //sounds
	public AudioClip levelUpSound;
	public AudioClip levelDownSound;
	public AudioClip logoutSound;
	public AudioClip loginSound;
	public AudioClip bootedSound;
	public AudioClip matchSound;

	private NetworkFlyUpText textFlyUpScript;
	private NetworkPlayerConnectionInfo gameSetupScript;
	
	public float progressBarUpdateSpeed;

    //leveling paramters
	public int BootedLevelDrop;         //hacker level decrease upon getting booted
	public double LevelingLength;  		//stops time to level

    /// <summary>
    /// Like the forwarding methods below it, this hands the call to the active state, so the result
    /// depends on which state SetState last chose.
    /// </summary>
    public HackerStateEnum GetState()
    {
        return state.GetState();
    }

    public void OnTimerTick()
    {
        state.OnTimerTick();
    }

    public bool OnBeingShot( float _damage, NetworkPlayer damageDealer)
    {
		// The bool comes from the active state's own handling of the hit.
		return state.OnBeingShot(_damage, damageDealer);
    }

    public void OnReceivedHFight(string _challengerName)
    {
        state.OnReceivedHFight(_challengerName);
    }

    public void OnReceivedHFightWin()
    {
        state.OnReceivedHFightWin();
    }

    public void OnReceivedHFightLose()
    {
        state.OnReceivedHFightLose();
    }

    public void OnJewelDestroyed(int _count, JewelType _type)
    {
        state.OnJewelDestroyed(_count, _type);
    }

    public void OnMainButtonClicked()
    {
        state.OnMainButtonClicked();
    }

    public void OnNodeLegendClicked(GameObject _pickedHackerNode)
    {
        state.OnNodeLegendClicked(_pickedHackerNode);
    }

    public void OnProgressBarUpdated()
    {
        state.OnProgressBarUpdated();
    }

	public void RemoveKeyJewel()  //called in bejeweled
	{
		bejeweled.RemoveKey();
	}
	
	/// <summary>
	/// Back to Harvesting and restarts the grace window, so hits within BreakoutGracePeriod only
	/// give UnderFire.
	/// </summary>
	public void BreakOut()
	{
		SetState(HackerStateEnum.Harvesting);
		graceTimer = 0;
	}

	/// <summary>
	/// Nothing is spawned or played if this player has no player node.
	/// </summary>
	public void SpawnItem(JewelType type, bool isPremium)
	{
		NetworkPlayerNode node = GetPlayerNode();
		
		if (node != null)
		{
			itemManager.AddRandomItem(node.GetTeam(), GetGameModeFromJewelType (type), isPremium, node);
			
			AudioSource.PlayClipAtPoint(itemCollectSound, transform.position);
		}
	}

	private GameMode GetGameModeFromJewelType(JewelType type)
	{
		// Orange, Green and Purple map to FPS, Racer and Puzzle; any other colour gives
		// GameMode.None.
		switch (type)
		{
		case JewelType.Orange: return GameMode.FPS;
		case JewelType.Green: return GameMode.Racer;
		case JewelType.Purple: return GameMode.Puzzle;
		default: return GameMode.None;
		}
	}

	public void PlayMatchSound()
	{
		AudioSource.PlayClipAtPoint(matchSound, transform.position);
	}
	
    /// <summary>
    /// Rebuilds the lockout map from nodes tagged "HackerNode": a known id keeps its count, a new
    /// id starts at 0, and ids no longer found are dropped. Two nodes with the same NodeId make
    /// Dictionary.Add throw.
    /// </summary>
    public void PopulateHackerNodes()
    {
        hackerNodes = GameObject.FindGameObjectsWithTag("HackerNode");
        Dictionary<int, int> lockoutTimes = nodeLockoutTimes;
        nodeLockoutTimes = new Dictionary<int, int>();
        foreach (GameObject node in hackerNodes)
        {
            int id = node.GetComponent<NetworkHackerNodeScript>().NodeId;
            nodeLockoutTimes.Add(id, lockoutTimes.ContainsKey(id) ? lockoutTimes[id] : 0);
        }
    }

    /// <summary>
    /// Remote copies turn off the puzzle, GUI and minimap, yet still fill the lockout map so server
    /// RPCs and Update can index it by node id.
    /// </summary>
    public override void DisableRemoteComponents() {
        Bejeweled bejeweled = GetComponent<Bejeweled>();
        HackerGui hackerGui = GetComponent<HackerGui>();

        bejeweled.enabled = false;
        hackerGui.enabled = false;
        transform.Find("Minimap").gameObject.SetActive(false);

		// The locals above shadow the fields, so bejeweled and hackerGui stay null on this copy.
		PopulateHackerNodes();
    }

    /// <summary>
    /// Relies on PlayerScriptStartup having built the state objects; otherwise state is set to null
    /// below.
    /// </summary>
    public override void SetLocalPlayerForComponents() {
        isLocalPlayer = true;
		
        bejeweled = GetComponent<Bejeweled>();
        hackerGui = GetComponent<HackerGui>();

        // Nodes are gathered before the GUI coroutines start, since those may read them.
        PopulateHackerNodes();

        currentNode = null;
        theScoreBoard = GameObject.Find("Generalscripts").GetComponent<NetworkScoreBoard>();

        hackerGui.enabled = true;
        bejeweled.enabled = true;
        transform.Find("Minimap").gameObject.SetActive(true);

        StartCoroutine(hackerGui.OnStart(this));
		StartCoroutine(bejeweled.OnStart(this));
		StartCoroutine(transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().OnStart(this));

        state = loggedOut;
        SetWorldCamera();
    }

    public override void PlayerScriptStartup() {
        level = 1;
        // At level 1 this is BaseLevelPoint; with 100 the bar starts at 50.
        maxProgress = BaseLevelPoint + LevelPointModifier * (level - 1);
        currentProgress = maxProgress / 2;
		
        timerTime = 0.0f;
        deltaTime = 0.0f;
		// Starting at the full grace period means the first hit after startup goes straight to
		// LockedIn, not UnderFire.
		graceTimer = BreakoutGracePeriod;
        
        hackerFightScore = 0;

        SetKillableObjectType(KillableObjectType.FriendlyPuzzle, KillableObjectType.EnemyPuzzle);
		
		//states all declared here
		harvesting = new HarvestingState(this);
        loggedOut = new LoggedOutState(this);
        hFighting = new HFightingState(this);
        underFire = new UnderFireState(this);
        lockedIn = new LockedInState(this);
        booted = new BootedState(this);
		leveling = new LevelingState(this);

		state = loggedOut;
		
		itemManager = HelperFunctions.FindObjectOfType<Network_ItemManager>();
		textFlyUpScript = HelperFunctions.FindObjectOfType<NetworkFlyUpText>();
		gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
    }

    public void Update()
    {
		// Registration runs once on every copy, local or not, as soon as a team is known.
		if (!teamRegistered && team != Team.None)
		{
			print("I want to register");
			GameObject.Find("Generalscripts").GetComponent<TeamTracker>().RegisterMe(this.gameObject);
			teamRegistered = true;
		}
		
        if (!isLocalPlayer)
            return;

        if (Input.GetButtonDown("Test"))  //healing hack, mainly for debug
        {
            HealingWave(15);
        }

        timerTime += Time.deltaTime;
		deltaTime += Time.deltaTime;
		graceTimer += Time.deltaTime;
        // The leftover fraction is dropped on reset, so a tick at 1.02 s loses 0.02 s and ticks
        // run slightly longer than a second.
        if (deltaTime > 1.0)
        {
            OnTimerTick();
            foreach (GameObject node in hackerNodes)
            {
                int id = node.GetComponent<NetworkHackerNodeScript>().NodeId;
                // Counts of 2 or more drop by one, and 1 or less becomes 0; a count of 3 reaches 0
                // after three ticks.
                if (nodeLockoutTimes[id] >= 2)
                {
                    nodeLockoutTimes[id]--;
                }
                else
                {
                    nodeLockoutTimes[id] = 0;
                }
            }

            deltaTime = 0.0f;
		}
    }
	
	public void HealingWave(int heal)  //healing hack
	{
        // Every GameModePlayer on this team except this object gets ApplyHealing;
        // DontRequireReceiver keeps objects without that method from raising an error.
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("GameModePlayer"))
		{
			if (p.GetComponent<NetworkPlayerScript>().GetTeam() == GetTeam() && p != gameObject)
			{
				p.SendMessage("ApplyHealing", heal, SendMessageOptions.DontRequireReceiver); //heals all teammates in the map
			}
		}

        print("Healing " + heal);
	}

    public string GetChallengerName()
    {
        return currentNodeScript.GetChallengerName();
    }

    public bool GetIsTimeStopped()
    {
        return timeStopped;
    }

    /// <summary>
    /// The server sets the lockout of this player's current node, and does nothing if there is
    /// none.
    /// </summary>
    public void ResetLockoutCounter(int length)
    {
        networkView.RPC("RPCResetLockoutCounter", RPCMode.Server, length);
    }
    
    [RPC]
    private void RPCResetLockoutCounter(int length)
    {
        //fail safe measure
        if (currentNode != null)
        {
            int id = currentNode.GetComponent<NetworkHackerNodeScript>().NodeId;
            nodeLockoutTimes[id] = length;
        }
    }

    public void ResetMaxProgress()
    {
        networkView.RPC("RPCResetMaxProgress", RPCMode.Server);
    }
    
    [RPC]
    private void RPCResetMaxProgress()
    {
        // Recomputes the cap from the current level without changing currentProgress.
        maxProgress = BaseLevelPoint + LevelPointModifier * (level - 1);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that PopulateHackerNodes did not add.
    /// </summary>
    public int GetLockoutCounterValue(int nodeId)
    {
        return nodeLockoutTimes[nodeId];
    }
	
    public void SubmitPoints (int _points)
	{
		// Rounded up: 7 points at a multiplier of 1.5 give 10.5, then 11.
		int points = (int)System.Math.Ceiling(_points * pointsMultiplier);
		
		theScoreBoard.EarnTeamPoints(GetTeam(), points, false);
		
		if (textFlyUpScript != null)
		{
			// Red unless the team is Blue, so Team.None also shows red.
			Color currentColor = Color.red;
			
			if (GetTeam() == Team.Blue)
			{
				currentColor = Color.blue;
			}
			
			Vector3 flyUpTextStartLocation = new Vector3((float)bejeweled.GetPosXFromLastDestroyedMatch(), (float)bejeweled.GetPosYFromLastDestroyedMatch(), 0);
			
			// The player sees white text rising from the last match on the board; other players
			// see team-coloured text with this player's name.
			textFlyUpScript.RequestFlyUpText("+" + points, Color.white, flyUpTextStartLocation, (Vector3)textFlyUpScript.flyUpTextEndLocation, NetworkFlyUpText.FlyUpTextMode.Self);
			textFlyUpScript.RequestFlyUpText("+" + points + " " + thisName, currentColor, (Vector3)textFlyUpScript.flyUpTextStartLocation, (Vector3)textFlyUpScript.flyUpTextEndLocation, NetworkFlyUpText.FlyUpTextMode.Others);
		}
	}

    public int GetRedHackerFightScore()
    {
        return currentNode.GetComponent<NetworkHackerNodeScript>().GetRedHackerFightScore();
    }

    public int GetBlueHackerFightScore()
    {
        return currentNode.GetComponent<NetworkHackerNodeScript>().GetBlueHackerFightScore();
    }

    public void DecreaseProgress()
    {
        if (timeStopped)
            return;

		if (!hasConstantProgressDecrease)
			return;

        // Drop per call grows with level but is capped at 5: rate 0.5 at level 4 gives 2, at level
        // 12 gives 6, cut to 5. No floor at 0 is applied here.
        float decreaseValue = level * ProgressDropRate;

        if (decreaseValue > 5.0f)
        {
            decreaseValue = 5.0f;
        }

        currentProgress -= decreaseValue;

        if (hackerGui != null)
        {
            hackerGui.UpdateProgressBar(currentProgress, maxProgress, progressBarUpdateSpeed);
        }
    }

    public void PumpProgress(int _addValue)
    {
        // Added value is not checked for sign, and only the upper bound is enforced.
        currentProgress += _addValue;

		if (currentProgress > maxProgress)
		{
			currentProgress = maxProgress;
		}

        if (hackerGui != null)
        {
            hackerGui.UpdateProgressBar(currentProgress, maxProgress, progressBarUpdateSpeed);
        }
    }

    public void ResetTimer() 
	{
		networkView.RPC("RPCResetTimer", RPCMode.Server);
	}

    [RPC] 
	private void RPCResetTimer()
	{
        timerTime = 0.0f;
	}
	
	/// <summary>
	/// Applied on this copy at once, then sent to every other copy so all of them hold the same
	/// state.
	/// </summary>
	public void SetState(HackerStateEnum _stateEnum)
	{
        RPCSetState((int)_stateEnum);
		networkView.RPC("RPCSetState", RPCMode.Others, (int)_stateEnum);
	}
	
    public bool IsLoggedOutOrBooted()
    {
        return GetState() == HackerStateEnum.LoggedOut || GetState() == HackerStateEnum.Booted;
    }

	[RPC]
	private void RPCSetState(int  _castedStateEnum)
	{
		// Every state change, on each copy, asks the server to zero its timerTime.
		ResetTimer();

        // An int outside the enum falls to the default branch, which only prints and keeps the
        // previous state.
        HackerStateEnum _stateEnum = (HackerStateEnum) (int) Enum.ToObject(typeof(HackerStateEnum), _castedStateEnum);

		switch (_stateEnum)
		{
			case HackerStateEnum.Harvesting:
				state = harvesting;
				SetNodeCamera();
				break;
			
			case HackerStateEnum.LoggedOut:
				state = loggedOut;
				SetWorldCamera();
				break;
	
			case HackerStateEnum.UnderFire:
				state = underFire;
				break;
	
			case HackerStateEnum.LockedIn:
				state = lockedIn;
				break;
	
			case HackerStateEnum.HFighting:
				state = hFighting;
				break;
	
			// Every copy runs this case, but only the one where localPlayer is true records the
			// death.
			case HackerStateEnum.Booted:
				state = booted;
				if (localPlayer)
				{
					playerNode.AddDeath();
				}
				
				SetWorldCamera();
				break;
    
			case HackerStateEnum.Leveling:
				state = leveling;
				break;

			default:
				print("ERROR: Invalid HackerStateEnum");
				break;
		}
	}

	/*
	Pass in true if you want to expand the minimap.  Pass in false if you want to leave or turn it back off.
	*/
	public void SetMinimapExpand(bool toExpand)
	{

		if (toExpand == true)
		{
			transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().SetState(true);
			isMinimapExpanded = true;
		}
		else //implied false
		{
			transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().SetState(false);
			isMinimapExpanded = false;
		}
	}

	/// <summary>
	/// Mirrors only the last value passed to SetMinimapExpand.
	/// </summary>
	public bool GetIsMinimapExpanded()
	{
		return isMinimapExpanded;
	}

	private void SetNodeCamera()
    {
        // The minimap is inactive on remote copies, so there these camera changes are skipped.
        if (transform.Find("Minimap").gameObject.active)
		{
			// While on a node, the minimap fills a right-hand viewport at a fixed zoom of 50,
			// collapsed.
			transform.Find("Minimap").gameObject.camera.rect = new Rect(0.4f, 0.0f, 0.59f, 0.8f);
			transform.Find("Minimap").gameObject.camera.orthographicSize = 50.0f;
			transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().PopulatePlayerObjects();
			transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().SetState(false);
		}
    }

    private void SetWorldCamera()
    {
        if (transform.Find("Minimap").gameObject.active)
		{		
			transform.Find("Minimap").gameObject.camera.rect = new Rect(0.0f, 0.0f, 0.99f, 0.8f);
			// Off node, the minimap copies WorldCamera's zoom, position and rotation, fills the
			// viewport width and is expanded.
			transform.Find("Minimap").gameObject.camera.orthographicSize = GameObject.Find("WorldCamera").camera.orthographicSize;
			transform.Find("Minimap").position = GameObject.Find("WorldCamera").transform.position;
			transform.Find("Minimap").rotation = GameObject.Find("WorldCamera").transform.rotation;
			transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().PopulatePlayerObjects();
			transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().SetState(true);
		}
    }

    public void TakeDamage(float _damage, NetworkPlayer damageDealer) {	
		networkView.RPC("RPCTakeDamage", RPCMode.Server, _damage, damageDealer);
	}

	/// <summary>
	/// Run on the other copies when this player is booted, so each records the death with the
	/// attacker looked up from the NetworkPlayer.
	/// </summary>
	[RPC] 
	private void RPC_OnBooted(float damage, NetworkPlayer damageDealer)
	{
		NetworkPlayerNode attacker = gameSetupScript.GetNetworkPlayerNode(damageDealer);
		print("puzzle player booted");

		
		OnDeath(new DamageReceiverComponent.DamageInfo(damage, attacker));
	}

    [RPC]
    private void RPCTakeDamage(float _damage, NetworkPlayer damageDealer) {
        // Stopped time makes the player immune to damage.
        if (timeStopped)
            return;

        currentProgress -= _damage;
        if (currentProgress < 0.0f)
            currentProgress = 0.0f;

        if (hackerGui != null)
        {
            hackerGui.OnBeingShot();
            hackerGui.UpdateProgressBar(currentProgress, maxProgress, progressBarUpdateSpeed);
        }

		// Only the local copy decides the outcome, and a player already logged out or booted takes
		// no further state change.
		if (localPlayer && !IsLoggedOutOrBooted())
        {
            // Progress 10 hit for 15 clamps to 0 and boots the player.
            if (GetProgress() <= 0.0)
            {
                NetworkPlayerNode attacker = gameSetupScript.GetNetworkPlayerNode(damageDealer);
                OnDeath(new DamageReceiverComponent.DamageInfo(_damage, attacker));
                networkView.RPC("RPC_OnBooted", RPCMode.Others, _damage, damageDealer);

                // The board is wiped, progress goes back to half of maxProgress, the node is
                // locked out for LockoutLength and the player logs out before Booted is set.
                WipeBejeweled();
                ResetProgress();
                ResetLockoutCounter(LockoutLength);
                Logout();
                SetState(HackerStateEnum.Booted);

                // With BootedLevelDrop 2, level 5 drops to 3, while level 2 or 1 goes to 1.
                if (GetLevel() <= BootedLevelDrop)
                {
                    SetLevel(1);
                }
                else
                {
                    SetLevel(GetLevel() - BootedLevelDrop);
                }
            }
            else if (graceTimer >= BreakoutGracePeriod)
            {
                // The key jewel is placed only on entering LockedIn, so repeated hits while locked
                // in add no more keys.
                if (GetState() != HackerStateEnum.LockedIn)
                {
                    bejeweled.SetAKey();
                }
                SetState(HackerStateEnum.LockedIn);
            }
            else
            {
                // Inside the grace window after BreakOut, a hit only gives UnderFire.
                SetState(HackerStateEnum.UnderFire);
            }
        }
    }

    public void SubmitHFightScore(int count)
    {
        // The node's bonus for this team is added before the total reaches the server.
        int bonus = currentNode.GetComponent<NetworkHackerNodeScript>().GetHackerFightBonus(GetTeam());
        int finalCount = count + bonus;
        networkView.RPC("RPCSubmitHFightScore", RPCMode.Server, finalCount);
    }

    [RPC]
    private void RPCSubmitHFightScore(int _score)
    {
        currentNodeScript.UpdateHackerFightScore(_score, GetTeam());
    }

    /// <summary>
    /// The server moves the player onto the current node and tells the node; the sound plays only
    /// on the local copy.
    /// </summary>
    public void Login()
    {
		networkView.RPC("RPCLoginToCurrentNode", RPCMode.Server);
		transform.Find("Minimap").gameObject.GetComponent<MinimapGui>().StopCheckingPlayerObjects();

		if (isLocalPlayer)
		{
			AudioSource.PlayClipAtPoint(loginSound, transform.position);
		}
	}
	
    [RPC]
    private void RPCLoginToCurrentNode()
    {
        if (currentNode == null)
        {
            Debug.LogError("trying to log into current node but it is null!");
        }

        transform.position = currentNode.transform.position;

        currentNode.GetComponent<NetworkHackerNodeScript>().OnReceivedLogin(this);
    }

    public void Logout()
    {
        networkView.RPC("RPCLogout", RPCMode.Server);
		
		if (isLocalPlayer)
		{
			AudioSource.PlayClipAtPoint(logoutSound, transform.position);
		}
    }

    [RPC]
    private void RPCLogout()
    {
        // The node is told first, and then the references are cleared and the player is parked at
        // (0, 200, 0).
        currentNodeScript.OnReceivedLogout(this);
        currentNode = null;
        currentNodeScript = null;
        transform.position = new Vector3(0, 200, 0);
    }

    public void LockCurrentNode()
    {
        networkView.RPC("RPCLockCurrentNode", RPCMode.Server);
    }

    [RPC]
    private void RPCLockCurrentNode()
    {
        currentNodeScript.isLocked = true;
    }

    public void SetLevel(int _level)
    {
        networkView.RPC("RPCSetLevel", RPCMode.Server, _level);
    }

    [RPC]
    private void RPCSetLevel(int _level)
    {
		// TrackLevel gets the new level and the change, so 5 to 3 reports -2.
		int prevLevel = level;
		
        level = _level;

		if (playerNode != null)
		{
			playerNode.TrackLevel(_level, _level - prevLevel);
		}

        if (currentNodeScript != null)
            currentNodeScript.OnLoggedInHackerLevelChanged();
    }

    public void SetCurrentNode(GameObject _hackerNode)
    {
        NetworkHackerNodeScript script = _hackerNode.GetComponent<NetworkHackerNodeScript>();
        Team reservedTeam = script.GetReservedTeam();
        // A node reserved for the other team is ignored with no message.
        if (reservedTeam == Team.None || reservedTeam == GetTeam())
        {
            int nodeId = script.NodeId;
            networkView.RPC("RPCSetCurrentNodeWithId", RPCMode.Server, nodeId);
        }
        else
        {
            return;
        }
    }

    [RPC]
    private void RPCSetCurrentNodeWithId(int _nodeId)
    {
		// The node list is refreshed first so nodes spawned since the last scan can be matched;
		// the last node with the id wins.
		PopulateHackerNodes();
		
        foreach (GameObject node in hackerNodes)
        {
            if (node.GetComponent<NetworkHackerNodeScript>().NodeId == _nodeId)
            {
                currentNode = node;
                currentNodeScript = node.GetComponent<NetworkHackerNodeScript>();
            }           
        }

        if (currentNode == null)
        {
            print("ERROR: RPC cannot sync hacker's current node");
        }
    }
	
    public int GetLevel()
    {
        return level;
    }

    public void ResetProgress()
    {
        networkView.RPC("RPCResetProgress", RPCMode.Server);
    }

    [RPC]
    private void RPCResetProgress()
    {
        // Half the current cap, using the maxProgress computed when it was last set.
        currentProgress = maxProgress / 2.0f;

        if (hackerGui != null)
        {
            hackerGui.UpdateProgressBar(currentProgress, maxProgress, progressBarUpdateSpeed);
        }
    }

    public void ResetHackerFightScore()
    {
        networkView.RPC("RPCResetHackerFightScore", RPCMode.Server);
    }

    [RPC]
    private void RPCResetHackerFightScore()
    {
        hackerFightScore = 0;
    }

    public void AddHackerFightScore(int _amount)
    {
        networkView.RPC("RPCAddHackerFightScore", RPCMode.Server, _amount);
    }

    [RPC]
    private void RPCAddHackerFightScore(int _amount)
    {
        hackerFightScore += _amount;
    }

    public float GetProgress()
    {
        return currentProgress;
    }

    public float GetMaxProgress()
    {
        return maxProgress;
    }

    public int GetHackerFightScore()
    {
        return hackerFightScore;
    }

    public bool GetIsAtBase()
    {
		return currentNodeScript.GetBaseTeam() == GetTeam();
    }

    public bool GetIsAtEnemyBase()
    {
        // Any team other than Red is treated as Blue's opponent, so Team.None checks against Red.
        if (GetTeam() == Team.Red)
        {
            return currentNodeScript.GetBaseTeam() == Team.Blue;
        }
        else
        {
            return currentNodeScript.GetBaseTeam() == Team.Red;
        }
    }

    public bool GetIsAtUnlockable()
    {
        return currentNodeScript.IsUnlockable;
    }

    public double GetTimerTime()
    {
        return timerTime;
    }
	
    public GameObject GetCurrentNode()
    {
        return currentNode;
    }

    public NetworkHackerNodeScript GetCurrentNodeScript()
    {
        return currentNodeScript;
    }

    public void SetIsFromHackerFight(bool fromHackerFight)
    {
        networkView.RPC ("RPCSetIsFromHackerFight", RPCMode.Server, fromHackerFight);
    }

    [RPC]
    private void RPCSetIsFromHackerFight(bool fromHackerFight)
    {
        isFromHackerFight = fromHackerFight;
    }

    // this cannot be use as Remote Procedure Call
    public bool GetIsFromHackerFight()
    {
        return isFromHackerFight;
    }

	public void SetBejeweledEnable() {
		
		isBejeweledEnabled = true;
		
	}
	
	public void SetBejeweledDisable() {	

		isBejeweledEnabled = false;
	
	}
	
	public bool GetBejeweledEnabled() 
    {
		return isBejeweledEnabled;
		
	}
    public void RestartBejeweled()
    {
        networkView.RPC("RPCRestartBejeweled", RPCMode.Server);
    }

    [RPC]
    private void RPCRestartBejeweled()
    {
        // Runs only where bejeweled was cached, which is the copy that ran
        // SetLocalPlayerForComponents.
        if (bejeweled != null)
            StartCoroutine(bejeweled.OnStart(this));
    }

    public void LeaveBejeweled()
    {
        networkView.RPC("RPCLeaveBejeweled", RPCMode.Server);
    }

    [RPC]
    private void RPCLeaveBejeweled()
    {
        if (bejeweled != null)
            StartCoroutine(bejeweled.OnLeave());
    }

    public void WipeBejeweled()
    {
        networkView.RPC("RPCWipeBejeweled", RPCMode.Server);
    }

    [RPC]
    private void RPCWipeBejeweled()
    {
        if (bejeweled != null)
        	StartCoroutine(bejeweled.OnKicked());
    }

    public void ApplyLevelUpItem(int numExtraLevels)
    {
		// Reaching the cap sets LevelCap with no leveling pause: cap 10 with level 8 plus 3 gives
		// 10. Level 5 plus 2 gives 7, and, if the player is on a node, time stops for
		// LevelingLength in the Leveling state.
		if ((level + numExtraLevels) >= LevelCap)
		{
			SetLevel(LevelCap);
		}
		else
		{
			SetLevel(level + numExtraLevels);
			
			if (!IsLoggedOutOrBooted())
            {
				ApplyStopTimeItem((float)LevelingLength);  //stop time to level for a fixed amount of time
				ResetTimer();
				SetState(HackerStateEnum.Leveling);
            }
		}
    }

    public void ApplyTurretItem(float healthMultiplier, float damageMultiplier)
    {
		// Unlocks the next turret; only if none is left are all turrets upgraded.
		if (currentNodeScript != null)
        {
			if (!currentNodeScript.UnlockAndActivateNextTurret())
			{
				currentNodeScript.UpgradeAllTurrets(healthMultiplier, damageMultiplier);
			}
        }
    }

    /// <summary>
    /// Needs a current node. The node's shield count lets overlapping items share one shield until
    /// the last one ends.
    /// </summary>
    public void ApplyStopTimeItem(float duration)
    {
		timeStopped = true;

        currentNodeScript.ActivateShield();
		currentNodeScript.IncreaseShieldCount();

        StartCoroutine(RestartTimeHelper(currentNodeScript, duration));
    }

    /// <summary>
    /// The node is passed in so the right node's shield is released even if the player has moved
    /// since.
    /// </summary>
    private IEnumerator RestartTimeHelper(NetworkHackerNodeScript node, float duration)
    {
        yield return new WaitForSeconds(duration);
        timeStopped = false;
		
        node.DecreaseShieldCount();
		if (node.GetShieldCount() == 0)
		{
		    node.DeactivateShield();
		}
    }

    public override string GetPlayerNamePlateData()
    {
        return level.ToString();
    }

    /// <summary>
    /// Any enemy type adds a kill; other types are ignored.
    /// </summary>
    public override void OnKilledObject(KillableObjectType type)
    {
        switch(type)
        {
            case KillableObjectType.EnemyFPS: playerNode.AddKill(); break;
            case KillableObjectType.EnemyRacer: playerNode.AddKill(); break;
            case KillableObjectType.EnemyPuzzle: playerNode.AddKill(); break;
        }
    }

    public override string GetKilledMessage()
    {
        return "booted";
    }
}
