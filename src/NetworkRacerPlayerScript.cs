/*
 * Controls a networked racing car for both its owning client and its remote copies. The owner's
 * copy gets car control, a weapon reference, the minimap marker, the lap counter and item hotkeys,
 * while remote copies only get a weapon and a lap counter reference. Update registers the team
 * once, then does nothing until all players are ready; after that it polls the suicide key and the
 * item hotkeys each frame. Passenger state (passengerList, isCarFull, turret, passenger gun
 * animation) is changed only through RPCs sent to all peers, so every copy stays in step. On death
 * the owner clears boosts, kills each passenger, broadcasts their removal, records the death and
 * loses laps before the base handler runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkRacerPlayerScript : NetworkPlayerScript, ICanBeTurretTargeted {

	/// <summary>
	/// Assigned only in DisableRemoteComponents or SetLocalPlayerForComponents, so GetCurrentSpeed,
	/// GetMaxSpeed and TopSpeed need one of those to have run first.
	/// </summary>
	private CSharpCarScript carScript;
	private DamageReceiver damageReceiver;

	public Transform turretTargetTransform;
	public float speedRatioForPremium = 0.33f;

	public GameObject racerMissileLauncherPrefab;
	private Racer_MissileLauncher missileLauncher;

	/// <summary>
	/// Filled by RPC_AddPassenger on every peer and emptied by either removal RPC; only the owner's
	/// copy reads it, in OnDeath.
	/// </summary>
	private List<NetworkPlayerNode> passengerList = new List<NetworkPlayerNode>();
	/// <summary>
	/// The owner moves this to the car's starting pose in Start; GetMyRespawnTransform hands it
	/// out.
	/// </summary>
	public GameObject myRespawnGameObject;

	public int smokingCarHealth = 30;
	/// <summary>
	/// Passed to LoseLapsOnDeath; because GetLevel is laps + 1, losing laps also lowers the level
	/// shown on the nameplate.
	/// </summary>
	public int levelsLostOnDeath = 3;
	
	/// <summary>
	/// Seconds used both for the invincibility and for the delayed hiding of the shield graphic.
	/// </summary>
	public float respawnShieldDuration = 5f;
	public bool isCarFull;

	private Racer_LapCounter lapCounter;
	/// <summary>
	/// Lets OnRespawnComplete run exactly once, in the first Update after all players are ready.
	/// </summary>
	private bool wasGameStarted = false;
	/// <summary>
	/// Turned off while chat is open so typing K in a message does not kill the car.
	/// </summary>
	private bool allowSuicide = true;

	private LockCursorScript cursorLockScript;
	public Transform shield;

	private RacerAnimationControllerScript racerAnimScript;

	private Network_ItemManager itemManager;
	/// <summary>
	/// Item IDs passed to UseItemIfExists when the local player presses Q, E or Space.
	/// </summary>
	public int itemIDMappedToQ = 29231;
	public int itemIDMappedToE = 7651;
	public int itemIDMappedToSpace = 31802;
	
	
	public void Start(){
		// Only the owner records the spawn pose, so the respawn point is where this car first
		// appeared.
		if(networkView.isMine){
			myRespawnGameObject.transform.position = gameObject.transform.position;
			myRespawnGameObject.transform.rotation = gameObject.transform.rotation;
		}
		
		// Hidden until RPC_EnableShieldGraphic shows it.
		shield.renderer.enabled = false;

		racerAnimScript = gameObject.GetComponentInChildren<RacerAnimationControllerScript>();
	}


	
	public Transform GetMyRespawnTransform(){
		return myRespawnGameObject.transform;
	}
	
	public void Update() {
		// Registers with the TeamTracker once, and only after a team has been assigned.
		if(!teamRegistered && this.team != Team.None){
			print ("I want to register");
			GameObject.Find( "Generalscripts" ).GetComponent<TeamTracker>().RegisterMe(gameObject);
			teamRegistered = true;
		}

		//wait for game to start
		if(!NetworkMainGameStart.isAllPlayersReady){
			return;
		}
		
		//do once when the game starts
		if(!wasGameStarted){
			OnRespawnComplete();
			wasGameStarted = true;
		}



		// Suicide and hotkeys are checked only after the ready gate above, so they do nothing in
		// the lobby.
		CheckForSuicide();
		CheckForItemHotkeys();
	}
	
	public Transform TurretTargetTransform() {
		return turretTargetTransform;
	}
	
	public Team TurretTargetTeam() {
		return GetTeam();
	}
	
	/// <summary>
	/// Every copy of the car gets a missile launcher under its "Weapons" child, but only the local
	/// copy keeps the reference, so ShootMissile does nothing on remote copies.
	/// </summary>
	private void AddWeapons(bool islocalPlayer) {
		GameObject weaponsObj = transform.Find("Weapons").gameObject;
		if(weaponsObj == null){
			print ("noo weapons parent for racer");
		}
		
		GameObject missileLauncher = Instantiate(racerMissileLauncherPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		missileLauncher.transform.parent = weaponsObj.transform;
		
		Racer_MissileLauncher ml = missileLauncher.GetComponent<Racer_MissileLauncher>();
		if(islocalPlayer) {
			ml.localPlayer = islocalPlayer;
			ml.SetNetworkPlayerNode(playerNode);
			this.missileLauncher = ml;
		}
		
		//add ignoreCollider for missile collider
		Transform collider_topT = transform.Find("Collider_Top");
		Transform collider_bottomT = transform.Find("Collider_Bottom");
		ml.ignoreColliderList.Add(collider_topT.gameObject.collider);
		ml.ignoreColliderList.Add(collider_bottomT.gameObject.collider);
		
		// The launcher was created at the world origin; resetting its local transform after
		// parenting puts it exactly at the Weapons origin with unit scale.
		missileLauncher.transform.localPosition = Vector3.zero;
		missileLauncher.transform.localRotation = Quaternion.identity;
		missileLauncher.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Remote copies lose their camera and car control but keep a lap counter reference, so
	/// GetLevel and the nameplate still work for them.
	/// </summary>
	public override void DisableRemoteComponents() {
		transform.Find("Main_Camera").gameObject.active = false;
		carScript = GetComponent<CSharpCarScript>();
		carScript.enabled = false;
		
		AddWeapons(false);
		
		lapCounter = GetComponent<Racer_LapCounter>();
	}
	
	public override void SetLocalPlayerForComponents() {
		Racer_DamageGiver myDamageGiver = GetComponent<Racer_DamageGiver>();
		myDamageGiver.SetNetworkPlayerNode(playerNode);
		
		carScript = GetComponent<CSharpCarScript>();
		carScript.enabled = true;
		
		// Unlike remote copies, the local launcher is marked local and bound to this player's
		// node.
		AddWeapons(true);
		
		MiniMapElement minimapElement = gameObject.GetComponent<MiniMapElement>();
		if(minimapElement != null ){
			minimapElement.team = GetTeam();
			minimapElement.SetAsLocalPlayer();
		}
		
		cursorLockScript = GetComponent<LockCursorScript>();
		
		lapCounter = GetComponent<Racer_LapCounter>();
		lapCounter.isLocalCounter = true;
		lapCounter.playerNode = this.playerNode; //super lame
		
		// Only set here, so CheckForItemHotkeys stays inert on remote copies.
		itemManager = HelperFunctions.FindObjectOfType<Network_ItemManager>();
	}
	
	public override void PlayerScriptStartup(){
		damageReceiver = GetComponent<DamageReceiver>();
		
		// Registers this car as killable, with friendly and enemy racer types.
		SetKillableObjectType(KillableObjectType.FriendlyRacer, KillableObjectType.EnemyRacer);
		
		Racer_Missile_Target myRacerMissileTarget = gameObject.GetComponent<Racer_Missile_Target>();
		// Gives the missile target component this car's team.
		myRacerMissileTarget.targetTeam = GetTeam();
	}
	
	/// <summary>
	/// Only the owning copy applies the boost; calls on remote copies are ignored.
	/// </summary>
	public void ApplyBoost(float force, float duration) {
		if(localPlayer) {
			carScript.UseBoostItem(force,duration);
		}
	}

	/// <summary>
	/// Can be called from any peer holding this object; the RPC reaches every copy, and only the
	/// owning copy acts on it.
	/// </summary>
	public void ApplyPassengerBoost(float force, float duration) {
		networkView.RPC("RPC_ApplyPassengerBoost", RPCMode.All, force, duration);
	}

	[RPC]
	void RPC_ApplyPassengerBoost(float force, float duration) {
		if(localPlayer) {
			carScript.UseBoostItem(force,duration);
		}
	}


	/// <summary>
	/// Invincibility is applied only on the owner, while the graphic is broadcast so every peer
	/// shows it.
	/// </summary>
	public void ApplyShield(float duration) {
		if(localPlayer) {
			damageReceiver.ApplyInvincibilityShield(duration);
			networkView.RPC("RPC_EnableShieldGraphic", RPCMode.All, duration);
		}
	}
	
	[RPC]
	public void RPC_EnableShieldGraphic(float duration){
		shield.renderer.enabled = true;
		// Hides the graphic again after the same duration as the invincibility.
		Invoke("DisableShieldGraphic",duration);
	}
	
	public void DisableShieldGraphic(){
		shield.renderer.enabled = false;
	}
	
	public void ShootMissile() {
		if(missileLauncher != null) {
			missileLauncher.FireRacerMissile();
		}
	}			
	
	public float GetCurrentSpeed() {
		return carScript.GetCurrentSpeed();
	}
	
	public float GetMaxSpeed() {
		return carScript.topSpeed;
	}
	
	public void CheckForSuicide(){
		// Holding K does nothing; only the frame the key goes down counts.
		if(localPlayer && allowSuicide && Input.GetKeyDown(KeyCode.K)){
			DamageReceiver myDamageReceiver = gameObject.GetComponent<DamageReceiver>();
			if(myDamageReceiver){
				DamageReceiverComponent.DamageInfo di = new DamageReceiverComponent.DamageInfo();
				// Setting health to 0 with a default-constructed DamageInfo is how the car kills
				// itself.
				myDamageReceiver.SetHealth(0, di);
			}
		}
	}
	
	/// <summary>
	/// Each key is checked separately, so pressing several in one frame uses several items.
	/// </summary>
	public void CheckForItemHotkeys(){
		if(localPlayer && itemManager != null){
			if(Input.GetKeyDown(KeyCode.Q)){
				itemManager.UseItemIfExists(itemIDMappedToQ);
			}
			
			if(Input.GetKeyDown(KeyCode.E)){
				itemManager.UseItemIfExists(itemIDMappedToE);
			}
			
			if(Input.GetKeyDown(KeyCode.Space)){
				itemManager.UseItemIfExists(itemIDMappedToSpace);
			}
		}
	}

	public override void OnKilledObject(KillableObjectType type){
		// All three enemy kinds add a kill; any other type, including friendly ones, falls through
		// uncounted.
		switch(type) {
		case KillableObjectType.EnemyFPS:
			playerNode.AddKill();
			break;
		case KillableObjectType.EnemyRacer:
			playerNode.AddKill();
			break;
		case KillableObjectType.EnemyPuzzle:
			playerNode.AddKill();
			break;
		}
	}

	void OnRespawnComplete(){
	}
	
	public override void OnDeath(DamageReceiverComponent.DamageInfo damageInfo) {
		// Runs on every copy, but ApplyShield acts only on the owner.
		ApplyShield(respawnShieldDuration);

		if(localPlayer){
			carScript.ClearBoosts();
			// Zeroing the velocity stops the car at the moment of death.
			rigidbody.velocity = new Vector3(0,0,0);
			
			NetworkFPSPlayerScript fpsPlayer = null;
			print ("Racer's OnDeath. We has " +passengerList.Count);
			// Passengers are killed before RemoveAllPassengers is called, while the list still
			// holds them; a passenger whose script is not an FPS player is only logged.
			foreach(NetworkPlayerNode passenger in passengerList){
				print("Passenger is: " + passenger);
				print("Passenger name is: " + passenger.playerName);
				print("Passenger Script is: " + passenger.playerScript);
				
				fpsPlayer = passenger.playerScript as NetworkFPSPlayerScript;
				if(fpsPlayer != null){
					print("Killing passenger " + fpsPlayer.gameObject.name);
					fpsPlayer.DeathFromCar();
				}else{
					print("passenger FPSPlayer script is null!!!");
				}
			}
			
			RemoveAllPassengers();

			playerNode.AddDeath();

			if(lapCounter){
				lapCounter.LoseLapsOnDeath(levelsLostOnDeath);
			}
		}
		// The base handler always runs last, after the owner-only cleanup.
		base.OnDeath(damageInfo);
	}
	
	
	public void AddPassenger(NetworkPlayerNode fpsPlayer){
		// Sends the passenger's NetworkPlayer, and each peer looks the node up again in
		// RPC_AddPassenger.
		networkView.RPC("RPC_AddPassenger", RPCMode.All, fpsPlayer.networkPlayer);
	}
	
	public void RemoveAllPassengers(){
		networkView.RPC("RPC_RemoveAllPassengers", RPCMode.All);
	}
	
	[RPC]
	void RPC_AddPassenger(NetworkPlayer fpsPlayer){
		NetworkPlayerConnectionInfo playerInfoScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
		NetworkPlayerNode fpsNode = playerInfoScript.GetNetworkPlayerNode(fpsPlayer);
		
		passengerList.Add (fpsNode);
		print ("Adding passenger " + fpsNode.playerName);
		
		isCarFull = true;
		
		racerAnimScript.PlayPassengerGun(true);
		
		PassengerTurretControlScript passengerTurretControlScript = gameObject.GetComponentInChildren<PassengerTurretControlScript>();
		passengerTurretControlScript.enabled = true;
		
		Transform fpsTransform = fpsNode.playerScript.GetTransform();
		Transform cameraTransform = fpsTransform.Find("PlayerCamera");
		
		passengerTurretControlScript.SetFPSplayer(fpsTransform, cameraTransform);
	}
	
	[RPC]
	void RPC_RemoveAllPassengers(){
		passengerList.Clear();
		
		//could do other things here if we are actually parenting the FPS players to the car
		print("Removing all passengers");
		
		isCarFull = false;
		
		racerAnimScript.PlayPassengerGun(false);
		
		PassengerTurretControlScript passengerTurretControlScript = gameObject.GetComponentInChildren<PassengerTurretControlScript>();
		// The turret rotation is reset before it is disabled, so it does not keep the last
		// passenger's aim.
		passengerTurretControlScript.ResetTurretRotation();
		passengerTurretControlScript.enabled = false;
	}
	
	public void ClearIsCarFull(){
		networkView.RPC("RPC_ClearIsCarFull", RPCMode.All);
	}
	
	[RPC]
	void RPC_ClearIsCarFull(){
		print("clearing car " + gameObject.name);
		isCarFull = false;
		passengerList.Clear();
		
		//could do other things here if we are actually parenting the FPS players to the car
		print("Removing all passengers");
		
		racerAnimScript.PlayPassengerGun(false);
		
		PassengerTurretControlScript passengerTurretControlScript = gameObject.GetComponentInChildren<PassengerTurretControlScript>();
		passengerTurretControlScript.ResetTurretRotation();
		passengerTurretControlScript.enabled = false;
	}
	
	/// <summary>
	/// Gives laps + 1, for example 0 laps gives level 1 and 2 laps gives level 3; with no lap
	/// counter the level is 1.
	/// </summary>
	public int GetLevel(){
		if(lapCounter != null){
			return lapCounter.GetNumLaps()+1;
		}else{
			return 1;
		}
	}
	
	public override string GetPlayerNamePlateData(){
		if(lapCounter != null){
			return GetLevel().ToString();
		}else{
			return base.GetPlayerNamePlateData();
		}
	}
	
	#region chat functions
	/// <summary>
	/// While chatting, the cursor is shown, car control stops and suicide is blocked;
	/// OnNotUsingChat reverses all three.
	/// </summary>
	public override void OnUsingChat() {
		base.OnUsingChat();
		
		if(cursorLockScript != null){
			cursorLockScript.ShowCursorForChat();
		}
		
		if(carScript != null){
			carScript.enabled = false;
		}
		allowSuicide = false;
	}
	
	public override void OnNotUsingChat() {
		base.OnNotUsingChat();
		
		if(cursorLockScript != null){
			cursorLockScript.HideCursorForChat();
		}
		
		if(carScript != null){
			carScript.enabled = true;
		}
		allowSuicide = true;
	}
	
	#endregion chat functions
	
	#region speed stuff
	public float Speed {
		get {
			// Taken from the rigidbody, unlike GetCurrentSpeed, which asks the car script.
			return rigidbody.velocity.magnitude;
		}
	}
	
	public float TopSpeed {
		get {
			return carScript.topSpeed;
		}
	}
	
	public float Throttle {
		get {
			return 0.8f;
		}
	}
	#endregion speed stuff
}
