/*
 * Runs the soldier player: its weapon set, whether it carries a charge, its level, its damage and
 * speed boosts, mouse sensitivity, input while chatting, visibility as a car passenger, and the
 * CharacterController across respawns. Most changes are applied on this peer and then mirrored to
 * other peers with networkView RPCs. Some pairs share one method for both paths, such as
 * SetHasCharge with RPC_SetHasCharge through NoRPC_SetHasCharge. The owner is set up by
 * SetLocalPlayerForComponents and remote copies by DisableRemoteComponents. fps_walker, which
 * OnRespawn needs, is assigned only by those two methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkFPSPlayerScript : NetworkPlayerScript, ICanBeTurretTargeted
{
	public enum Weapon
	{
		Pistol,
		AssaultRifle,
		RocketLauncher,
		Sniper		
	}
	
	/// <summary>
	/// The order must match the Weapon enum, because AddAllWeapons tags prefab i as weapon
	/// (Weapon)i and SwitchWeaponInternal looks weapons up by that index.
	/// </summary>
	public GameObject[] weaponPrefabs;
	/// <summary>
	/// Filled only on the owning peer. On remote copies it stays empty, so SwitchWeaponInternal
	/// activates nothing there.
	/// </summary>
	private List<GameObject> weapons = new List<GameObject>();
	private Weapon currentWeapon;
	public float weaponSwitchDelay = 1.0f;
	public Transform turretTargetTransform;
	/// <summary>
	/// True while the delay coroutine waits, so overlapping switch requests play the switch sound
	/// only once.
	/// </summary>
	bool switchingWeapons;
	FPS_PickMeUpScript pickMeUpScript;
	FPS_Walker_CS fps_walker;
	Network_Weapon currentNetworkWeapon;
	public bool onElevator;
	
	public int ratingRequiredForPremium = 6;
	public float levelGainedForKillingEnemyFPS = 2.0f;
	public float levelGainedForKillingEnemyRacer = 2.0f;
	public float levelGainedForKillingEnemyPuzzle = 2.0f;
	public float levelGainedForKillingEnemyTurret = 1.0f;
	public float levelLossOnDeath = 3.0f;
	/// <summary>
	/// Kills and deaths change the level in fractions; GetLevel truncates it. LevelLossOnDeath
	/// keeps it at 1 or above and IncrementRating keeps it at levelCap or below.
	/// </summary>
	public float levelInFloat = 1.0f;
	public float levelCap = 10.0f;

	/// <summary>
	/// Kept here so SwitchWeaponInternal can apply the current boost to whichever weapon it
	/// activates next.
	/// </summary>
	public float damageMultiplier = 1.0f;
	
	public bool hasCharge = false;
	
	private Transform racerTunnelTransform;
	private DamageReceiver damageReceiver;
	
	private float currentSensitivity = 3.0f;
	
	public bool isPassenger = false;
	
	public float passengerSpeedBoostForce = 1.5f;
	public float passengerSpeedBoostDuration = 1.5f;
	
	private MouseLook[] mouseLookScripts;
	LockCursorScript cursorLockScript;
	
	public AudioClip switchWeaponSound;
	
	public AudioClip endDamageBoostSound;
	
	JumpPadScript jumpPad;
	FPSAnimationControllerScript myAnimScript;
	
	public bool destroyedController = false;
	/// <summary>
	/// The saved* fields hold the controller settings between DestroyCollider and ReattachCollider.
	/// </summary>
	private float savedHeight;
	private float savedRadius;
	private float savedSlopeLimit;
	private float savedStepOffset;
	private Vector3 savedCenter;
	
	public struct FPSDamageBoost
	{
		public FPSDamageBoost(float p, float d) { power = p; duration = d; }
		public float power;
		public float duration;
	}
	
	public List<FPSDamageBoost> boostList = new List<FPSDamageBoost>();
	
	/// <summary>
	/// Truncates rather than rounds. For example, 3.9 gives level 3.
	/// </summary>
	public int GetLevel()
	{
		return (int)levelInFloat;
	}
	
	public bool HasCharge()
	{
		return hasCharge;
	}
	
	/// <summary>
	/// Applies the state here first, then sends it to the other peers as 1 or 0.
	/// </summary>
	public void SetHasCharge(bool myCharge)
	{		
		NoRPC_SetHasCharge(myCharge);
		if(myCharge == true)
			networkView.RPC("RPC_SetHasCharge", RPCMode.Others, 1);
		else
			networkView.RPC("RPC_SetHasCharge", RPCMode.Others, 0);
	}
	
	[RPC]
	void RPC_SetHasCharge(int myChargeInt)
	{		
		bool myCharge;
		
		if(myChargeInt == 0)		
			myCharge = false;
		else
			myCharge = true;
		
		NoRPC_SetHasCharge(myCharge);
	}
	
	/// <summary>
	/// Shared by both paths. It recolours the player model and turns glow on or off for every
	/// weapon view model under PlayerCamera/Weapons.
	/// </summary>
	void NoRPC_SetHasCharge(bool myCharge)
	{
		hasCharge = myCharge;
		if(myCharge == true)
		{
			Transform myTransform = gameObject.transform.Find("Model");		
			SetPlayerModelColorScript myScript = gameObject.GetComponent<SetPlayerModelColorScript>();
			myScript.SetPlayerModelColor(GetTeam(), myTransform, true);
			//////////////////////////////////////////////////////////////////////
			WeaponModelGraphicsScript[] myScripts = transform.Find("PlayerCamera/Weapons").GetComponentsInChildren<WeaponModelGraphicsScript>();			
			foreach(WeaponModelGraphicsScript myS in myScripts)
			{
				myS.EnableGlow();
			}
			//////////////////////////////////////////////////////////////////////
		}
		else
		{
			Transform myTransform = gameObject.transform.Find("Model");		
			SetPlayerModelColorScript myScript = gameObject.GetComponent<SetPlayerModelColorScript>();
			myScript.SetPlayerModelColor(GetTeam(), myTransform, false);
			//////////////////////////////////////////////////////////////////////
			WeaponModelGraphicsScript[] myScripts = transform.Find("PlayerCamera/Weapons").GetComponentsInChildren<WeaponModelGraphicsScript>();			
			foreach(WeaponModelGraphicsScript myS in myScripts)
			{
				myS.DisableGlow();
			}
			//////////////////////////////////////////////////////////////////////
		}
	}
	
	public Weapon GetCurrentWeaponEnum()
	{
		return currentWeapon;	
	}
	
	/// <summary>
	/// Returns -1 as the marker for infinite ammo. It needs currentNetworkWeapon, which
	/// SwitchWeaponInternal sets.
	/// </summary>
	public int GetAmmoCount()
	{		
		if(currentNetworkWeapon.isInfiniteAmmo)
			return -1;
		
		return currentNetworkWeapon.GetBulletsLeft();
	}
	
	public void OnElevator(bool isOn)
	{		
		onElevator = isOn;
		networkView.RPC("RPCOnElevator", RPCMode.Others, onElevator);
	}
	
	/// <summary>
	/// Remote copies also pass the flag to Network_FPSRigidbody; the local call only stores it.
	/// </summary>
	[RPC]
	void RPCOnElevator(bool isOn)
	{
		Network_FPSRigidbody mScript = gameObject.GetComponent<Network_FPSRigidbody>();
		mScript.onElevator = isOn;
		onElevator = isOn;
	}
	
	public Transform TurretTargetTransform()
	{
		return turretTargetTransform;
	}
	
	public Team TurretTargetTeam()
	{
		return GetTeam();
	}
	
	/// <summary>
	/// A new boost replaces the old one rather than stacking. CancelInvoke restarts the timer, so a
	/// 3 s boost at t=0 followed by a 5 s boost at t=1 ends at t=6, using the second multiplier.
	/// </summary>
	public void ApplyDamageBoost(float damageMultiplier, float duration)
	{		
		this.damageMultiplier = damageMultiplier;
		if(currentNetworkWeapon != null)
		{
			currentNetworkWeapon.SetDamageMultiplier(damageMultiplier);
		}
		
		CancelInvoke("ResetDamageBoost");
		Invoke ("ResetDamageBoost", duration);
	}
	
	/// <summary>
	/// The end-of-boost sound plays only when a weapon exists and the reset is not part of a
	/// respawn.
	/// </summary>
	private void ResetDamageBoost(bool onRespawn)
	{
		damageMultiplier = 1.0f;
		if(currentNetworkWeapon != null)
		{
			currentNetworkWeapon.ResetDamageMultiplier();
			
			if(!onRespawn)
			{					
				AudioSource.PlayClipAtPoint(endDamageBoostSound, transform.position);
			}
		}
	}
	
	// invoke version of ResetBoost, since Invoke can only do a function with no args
	private void ResetDamageBoost()
	{
		ResetDamageBoost(false);
	}
	
	/// <summary>
	/// A passenger's boost goes to the racer instead, using this script's passenger force and
	/// duration rather than the arguments passed in.
	/// </summary>
	public void ApplySpeedBoost(float speedMultiplier, float duration)
	{
		if(isPassenger == false)
		{		
			fps_walker.AddBoost(speedMultiplier, duration);
		}
		else
		{
			print ("Racer Speed Boost instead of FPS speed boost!");
			NetworkRacerPlayerScript myRacerScript = transform.root.gameObject.GetComponentInChildren<NetworkRacerPlayerScript>();
			myRacerScript.ApplyPassengerBoost(passengerSpeedBoostForce, passengerSpeedBoostDuration);
		}
	}
	
	/// <summary>
	/// Weapon objects are created only when islocalPlayer is true. The final switch equips
	/// currentWeapon, which is Pistol by default because it is the enum's first value.
	/// </summary>
	void AddAllWeapons(bool islocalPlayer)
	{			
		// all weapons get added to a gameobject labelled "Weapons"
		GameObject weaponHandler = transform.Find ("PlayerCamera/Weapons").gameObject;
		if(weaponHandler == null)
			print ("noo!");
		
		for(int i = 0; i < weaponPrefabs.Length; ++i) 
		{
			if(islocalPlayer)
			{
				GameObject newNetworkWeapon = Instantiate(weaponPrefabs[i], Vector3.zero, Quaternion.identity) as GameObject;
				newNetworkWeapon.transform.parent = weaponHandler.transform;
				Network_Weapon w = newNetworkWeapon.GetComponent<Network_Weapon>();				
				w.localPlayer = islocalPlayer;
				
				w.SetNetworkPlayerNode(playerNode);
				newNetworkWeapon.GetComponent<Network_Weapon>().SetMeAsCamera(GameObject.Find("PlayerCamera"));
				newNetworkWeapon.GetComponent<Network_Weapon>().SetMouseLook(gameObject.GetComponent<MouseLook>());
				newNetworkWeapon.GetComponent<Network_Weapon>().SetFPSWeaponType((Weapon)i);
				
				// reset the position of the weapon to the [0,0,0] of the Weapons hierarchy
				newNetworkWeapon.transform.localPosition = Vector3.zero;
				newNetworkWeapon.transform.localRotation = Quaternion.identity;
				newNetworkWeapon.transform.localScale = Vector3.one;
				
				// set the texture of the ViewModel weapon
				newNetworkWeapon.GetComponentInChildren<WeaponModelGraphicsScript>().SetTexture(GetTeam());
				
				weapons.Add(newNetworkWeapon);				
			}
		}
		
		SwitchWeaponInternal(currentWeapon, false);
	}
	
	/// <summary>
	/// Remote copies get no camera, crosshair, walking or mouse input of their own; their movement
	/// comes over the network.
	/// </summary>
	override public void DisableRemoteComponents()
	{			
		transform.Find("PlayerCamera").gameObject.active = false; // disables camera
		transform.Find("PlayerCamera/FPS_Crosshair").GetComponent<FPS_Crosshair>().enabled = false; // disables crosshair		
		
		// pause the walker and mouselook
		fps_walker = GetComponent<FPS_Walker_CS>();
		fps_walker.enabled = false;
		MouseLook myMouseLook = GetComponent<MouseLook>();
		myMouseLook.enabled = false;
		
		AddAllWeapons(false);		
	}
	
	override public void SetLocalPlayerForComponents()
	{	
		// Weapons are built first, so the final SwitchWeaponInternal in AddAllWeapons has a full
		// list to work with.
		AddAllWeapons(true);

		//// get pickmeup script (so we can kick ourselves off when we get hit by missles, etc)
		pickMeUpScript = transform.Find("PickMeUp_Collider").gameObject.GetComponent<FPS_PickMeUpScript>();
		
		// rigidbody movement
		fps_walker = GetComponent<FPS_Walker_CS>();
		
		MiniMapElement mapR = gameObject.GetComponent<MiniMapElement>();
		if(mapR != null)
		{
			mapR.team = GetTeam();
			mapR.SetAsLocalPlayer();
		}
		
		mouseLookScripts = GetComponentsInChildren<MouseLook>();
		foreach(MouseLook ml in mouseLookScripts)
		{			
			// Takes the last script whose sensitivityX is positive. If none is, the default of 3
			// stays.
			if(ml.sensitivityX > 0)
				currentSensitivity = ml.sensitivityX;
		}
		
		cursorLockScript = GetComponent<LockCursorScript>();
	}
	
	void Start()
	{
		// ignore racer tunnel
		MakeIgnoreRacerTunnelCollider();
	}
	
	/// <summary>
	/// Copies the controller settings before destroying it so that ReattachCollider can rebuild an
	/// identical one. The flag is set even when no controller was found.
	/// </summary>
	public void DestroyCollider()
	{
		CharacterController controller = gameObject.GetComponent<CharacterController>();
		
		print ("destroying character controller for " + gameObject.name);
		if(controller)
		{
			savedHeight = controller.height;
			savedRadius = controller.radius;
			savedSlopeLimit = controller.slopeLimit;
			savedStepOffset = controller.stepOffset;
			savedCenter = controller.center;
			
			Destroy(controller);
		}
		
		destroyedController = true;
	}
	
	private void OnRespawnComplete()
	{
		// The collider is restored before movement is turned back on.
		ReattachCollider();
		
		if(localPlayer == true)
		{
			gameObject.GetComponent<FPS_Walker_CS>().enabled = true; // renable walker after we have left racer
			gameObject.GetComponent<FPS_Walker_CS>().SetAllowMovement(true);
			
			OnNotUsingChat();
			
			myAnimScript = gameObject.GetComponent<FPSAnimationControllerScript>();			
			myAnimScript.SetWeapon(GetWeaponIndexFromWeapon(Weapon.Pistol));	

			// The owner's own body is hidden so it does not block the first-person camera.
			print ("OnRespawn: hiding local FPS body");
			Transform modelTransform = transform.Find("Model");
			Renderer[] renderers = modelTransform.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in renderers)
			{
				r.enabled = false;
			}
		}
	}
	
	private void OnRespawnStarted()
	{
		DestroyCollider();
	}
	
	/// <summary>
	/// Acts only after DestroyCollider. The rebuilt controller is a new collider, so the tunnel
	/// collisions must be ignored again.
	/// </summary>
	public void ReattachCollider()
	{
		if(destroyedController == true)
		{
			print ("adding a character controller for " + gameObject.name);
			gameObject.AddComponent<CharacterController>();
	
			CharacterController controller = gameObject.GetComponent<CharacterController>();
			controller.height = savedHeight;
			controller.radius = savedRadius;
			controller.slopeLimit = savedSlopeLimit;
			controller.stepOffset = savedStepOffset;
			controller.center = savedCenter;
			
			destroyedController = false;
			
			MakeIgnoreRacerTunnelCollider();
		}
	}
	
	protected void MakeIgnoreRacerTunnelCollider()
	{
		// Each collider tagged RacerTunnel is ignored, so soldiers can pass through the tunnels.
		GameObject[] racerTunnelArr = GameObject.FindGameObjectsWithTag("RacerTunnel");
		
		foreach(GameObject racerTunnel in racerTunnelArr)
		{			
			Physics.IgnoreCollision(racerTunnel.transform.collider, collider);
		}
	}
	
	override public void PlayerScriptStartup()
	{
		// OnRespawn dereferences fps_walker, so one of the setup methods must already have run.
		OnRespawn();
		
		SetKillableObjectType( KillableObjectType.FriendlyFPS, KillableObjectType.EnemyFPS );
		
		// set racer missle target's team
		Racer_Missile_Target myR = gameObject.GetComponent<Racer_Missile_Target>();
		myR.targetTeam = GetTeam();
		
		damageReceiver = GetComponent<DamageReceiver>();
	}
	
	public void OnRespawn()
	{		
		// Do the level loss pentalty, if we need to
		if(localPlayer == true)
			LevelLossOnDeath();
		
		// clear speed boosts and damage boosts
		fps_walker.ClearBoosts();
		// true suppresses the end-of-boost sound during a respawn.
		ResetDamageBoost(true);
		// reset to pistol
		SwitchWeaponInternal(Weapon.Pistol, false);
	}
	
	/// <summary>
	/// Example: at 3.5 with a loss of 3, the level drops to 0.5 and is clamped to 1. That tracks a
	/// change of 1 - 3 = -2.
	/// </summary>
	private void LevelLossOnDeath()
	{
		int levelBefore = GetLevel();
				
		levelInFloat -= levelLossOnDeath;
		if(levelInFloat <= 1)
			levelInFloat = 1;	

		// Other peers get the fractional value, so their GetLevel matches this one.
		networkView.RPC("RPCUpdateLevel", RPCMode.Others, levelInFloat);
		
		if(localPlayer == true)
			playerNode.TrackLevel(GetLevel(), GetLevel() - levelBefore);
	}	
	
	/// <summary>
	/// Turret kills raise the level but do not count as kills. Any other object type changes
	/// nothing.
	/// </summary>
	override public void OnKilledObject(KillableObjectType type)
	{
		switch(type)
		{
			case KillableObjectType.EnemyFPS:	
				IncrementRating(levelGainedForKillingEnemyFPS);
				playerNode.AddKill();
				break;
			case KillableObjectType.EnemyRacer: 
				IncrementRating(levelGainedForKillingEnemyRacer);
				playerNode.AddKill();
				break;
			case KillableObjectType.EnemyPuzzle: 
				IncrementRating(levelGainedForKillingEnemyPuzzle);	
				playerNode.AddKill();
				break;
			case KillableObjectType.EnemyTurret: 
				IncrementRating(levelGainedForKillingEnemyTurret);
				break;
		}
	}
	
	/// <summary>
	/// Example: at 9.0 with +2, the level becomes 11, is capped at 10, and tracks a change of +1.
	/// </summary>
	public void IncrementRating(float numToIncr)
	{
		int levelBefore = GetLevel();
		
		levelInFloat += numToIncr;
		
		if(levelInFloat > levelCap)
		{
			levelInFloat = levelCap;
		}
		
		networkView.RPC("RPCUpdateLevel", RPCMode.Others, levelInFloat);
		
		if(localPlayer == true)
			playerNode.TrackLevel(GetLevel(), GetLevel() - levelBefore);
	}
	
	[RPC]
	void RPCUpdateLevel(float newLevel)
	{
		levelInFloat = newLevel;
	}
	
	void Update()
	{
		// Do the team stuff (previously in Start) now in Update since it can be overwritten in Awake
		if(teamRegistered == false && team != Team.None)
		{
			GameObject generalScripts = GameObject.Find("Generalscripts");
			TeamTracker myTeamTracker = generalScripts.GetComponent<TeamTracker>();
			myTeamTracker.RegisterMe(gameObject);
			teamRegistered = true;
		}
		
		if(localPlayer == true)
		{
			if (Input.GetKeyDown (KeyCode.LeftBracket))
			{
			    SetSensitivity(currentSensitivity - 0.5f);
			}
			if (Input.GetKeyDown (KeyCode.RightBracket))
			{			    
				SetSensitivity(currentSensitivity + 0.5f);
			}
		}
	}	
	
	/// <summary>
	/// Clamped to the range 1 to 10; for example, 1.2 - 0.5 = 0.7 becomes 1.0. It needs
	/// mouseLookScripts, which only the owner sets.
	/// </summary>
	void SetSensitivity(float sens)
	{
		currentSensitivity = sens;
		if(currentSensitivity < 1.0f)
			currentSensitivity = 1.0f;
		if(currentSensitivity > 10.0f)
			currentSensitivity = 10.0f;

		foreach(MouseLook ml in mouseLookScripts)
		{
			ml.sensitivityX = currentSensitivity;
			ml.sensitivityY = currentSensitivity;
		}
	}

	/// <summary>
	/// The switch waits weaponSwitchDelay seconds in a coroutine. Requests made during that wait
	/// each run their own coroutine, and the last one to finish wins.
	/// </summary>
	public void SwitchToWeapon(Weapon weaponToSwitchTo, bool makePremium)
	{
		StartCoroutine(SwitchWeaponWithDelay(weaponToSwitchTo, makePremium));
	}
	public void SwitchToWeapon(Weapon weaponToSwitchTo)
	{		
		SwitchToWeapon(weaponToSwitchTo, false);
	}
	
	IEnumerator SwitchWeaponWithDelay(Weapon weapon, bool makePremium)
	{
		if(!switchingWeapons)
			AudioSource.PlayClipAtPoint(switchWeaponSound, transform.position);
		
		switchingWeapons = true;
		yield return new WaitForSeconds(weaponSwitchDelay);
		print ("switching weapon");
		SwitchWeaponInternal(weapon, makePremium);
		switchingWeapons = false;
	}
	
	/// <summary>
	/// Matches the enum order. Any unmatched value falls back to 0, the pistol.
	/// </summary>
	int GetWeaponIndexFromWeapon(Weapon weapon)
	{
		switch(weapon)
		{
			case Weapon.Pistol: return 0;
			case Weapon.AssaultRifle: return 1;
			case Weapon.RocketLauncher: return 2;
			case Weapon.Sniper: return 3;
		}
		
		return 0;
	}
	
	// returns true if the weapon switched
	bool SwitchWeaponInternal(Weapon weapon, bool makePremium)
	{		
		int weaponIndex = GetWeaponIndexFromWeapon(weapon);
		
		bool retBool = false;
		for(int i = 0; i < weapons.Count; ++i)
		{
			if(i == weaponIndex)
			{
				weapons[i].SetActiveRecursively(true);
				Network_Weapon netWeapon = weapons[i].GetComponent<Network_Weapon>();
				netWeapon.Reset(makePremium); // reset charges in weapon
				netWeapon.SetDamageMultiplier(damageMultiplier); // apply to active weapon
				currentNetworkWeapon = netWeapon;
				currentNetworkWeapon.Unzoom();
				retBool = true;
				
				WeaponModelGraphicsScript myWeaponModel = weapons[i].GetComponentInChildren<WeaponModelGraphicsScript>();				
				if(HasCharge() == true)
				{
					myWeaponModel.EnableGlow();
				}
				else
				{
					myWeaponModel.DisableGlow();
				}
				
				if(isPassenger == true)
				{
					myWeaponModel.HideMyself();
				}
				else
				{
					myWeaponModel.ShowMyself();
				}
			}
			else
			{
				weapons[i].SetActiveRecursively(false);		
			}
		}
		
		if(retBool)
		{
			currentWeapon = weapon;
		}
		
		if(localPlayer == true)
		{
			myAnimScript = gameObject.GetComponent<FPSAnimationControllerScript>();			
			myAnimScript.SetWeapon(GetWeaponIndexFromWeapon(weapon));	
		
			// hide our body
			Transform modelTransform = transform.Find("Model");
			Renderer[] renderers = modelTransform.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in renderers)
			{
				r.enabled = false;
			}		
			
			// Sends a hide to other peers while still a passenger, since the switch would
			// otherwise leave their copies showing this body.
			if(isPassenger == true)
			{
				HideOrShowPassenger(false);
			}
		}
		
		return retBool;
	}
	
	override public void OnDeath(DamageReceiverComponent.DamageInfo damageInfo)
	{
		base.OnDeath(damageInfo);
		
		// A dead soldier loses its charge, and SetHasCharge passes that on to other peers.
		if(HasCharge() == true)
		{
			SetHasCharge(false);
		}
		
		if(localPlayer == true)
		{
			playerNode.AddDeath();
			
			// The jump pad set through SetOnJumpPad is told about the death.
			if(jumpPad != null)
			{
				jumpPad.PlayerDiedWhileOnJumpPad();
			}			
		}
	}
	
	public override string GetPlayerNamePlateData()
	{
		// The level is shown only once PlayerScriptStartup has found a DamageReceiver.
		if(damageReceiver != null)
		{
			 return GetLevel().ToString();
		}
		return base.GetPlayerNamePlateData();
	}
	
	public void DeathFromCar()
	{
		// RPCMode.All includes the sender, so every copy, the owner's included, gets off the car.
		networkView.RPC("RPC_DeathFromCar", RPCMode.All);
	}
	
	[RPC]
	void RPC_DeathFromCar()
	{
		print ("DeathFromCar in NetworkFPSPlayerScript");
		pickMeUpScript = transform.Find("PickMeUp_Collider").gameObject.GetComponent<FPS_PickMeUpScript>();
		if(pickMeUpScript != null)
		{
			print ("FPS player getting off car");
			pickMeUpScript.GetOffCar();			
		}
	}
	
	////// new functions for chat messaging ////////////
	public override void OnUsingChat()
	{
		// Stops walking, looking and firing while typing. Each reference is checked, because
		// remote copies never set some of them.
		base.OnUsingChat();
		
		if(cursorLockScript != null)
			cursorLockScript.ShowCursorForChat();
		if(fps_walker != null)
			fps_walker.enabled = false;
		if(mouseLookScripts != null)
		{
			foreach(MouseLook ml in mouseLookScripts)
			{
				ml.enabled = false;
			}
		}
		if(currentNetworkWeapon != null)
			currentNetworkWeapon.enabled = false;
	}
	/// <summary>
	/// The reverse of OnUsingChat. OnRespawnComplete also calls it to restore input for the owner.
	/// </summary>
	public override void OnNotUsingChat()
	{
		base.OnNotUsingChat();
		
		if(cursorLockScript != null)
			cursorLockScript.HideCursorForChat();
		if(fps_walker != null)
			fps_walker.enabled = true;
		if(mouseLookScripts != null)
		{
			foreach(MouseLook ml in mouseLookScripts)
			{
				ml.enabled = true;
			}
		}
		if(currentNetworkWeapon != null)
			currentNetworkWeapon.enabled = true;
	}

	
	/////////// new functions for when the penguin gets on the car ////////
	public void HideOrShowPassenger(bool isVisible)
	{
		// Changes this copy and then the copies on other peers.
		if(isVisible)
		{
			ShowPassenger();
			networkView.RPC("RPC_ShowPassenger", RPCMode.Others);
		}
		else
		{
			HidePassenger();
			networkView.RPC("RPC_HidePassenger", RPCMode.Others);
		}
	}
	/// <summary>
	/// Hides the model and every weapon view model, and marks the player as a passenger.
	/// </summary>
	public void HidePassenger()
	{
		isPassenger = true;
		Renderer[] renderers = transform.Find("Model").GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers)
		{
			r.enabled = false;
		}
		WeaponModelGraphicsScript[] myScripts = transform.Find("PlayerCamera/Weapons").GetComponentsInChildren<WeaponModelGraphicsScript>();			
		foreach(WeaponModelGraphicsScript myS in myScripts)
		{
			myS.HideMyself();
		}
	}
	public void ShowPassenger()
	{
		isPassenger = false;

		// On the owner the body stays hidden even after leaving the car; only the animation is set
		// back to the current weapon.
		if(localPlayer == true)
		{
			myAnimScript = gameObject.GetComponent<FPSAnimationControllerScript>();			
			myAnimScript.SetWeapon(GetWeaponIndexFromWeapon(currentWeapon));	

			print ("Getting off car: hiding local FPS body");
			Transform modelTransform = transform.Find("Model");
			Renderer[] renderers = modelTransform.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in renderers)
			{
				r.enabled = false;
			}		
		}
		
		WeaponModelGraphicsScript[] myScripts = transform.Find("PlayerCamera/Weapons").GetComponentsInChildren<WeaponModelGraphicsScript>();			
		foreach(WeaponModelGraphicsScript myS in myScripts)
		{
			myS.ShowMyself();
		}
	}
	[RPC]
	void RPC_HidePassenger()
	{
		HidePassenger();
	}
	[RPC]
	void RPC_ShowPassenger()
	{
		ShowPassenger();
	}
	/// <summary>
	/// The reference is kept so that OnDeath can tell the pad that the player died on it.
	/// </summary>
	public void SetOnJumpPad(JumpPadScript jumpScript)
	{
		jumpPad = jumpScript;
	}
	public void SetOffJumpPad()
	{
		jumpPad = null;
	}
}
