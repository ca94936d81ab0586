/*
 * Paces, fires and shares hit-scan shots for one weapon. Fire checks the cadence held in
 * nextFireTime and calls FireOnShotHelper, which runs TryFireOneShot, spends ammo and records the
 * shot frame. TryFireOneShot raycasts forward, plays the shot here and on other peers through
 * RPCs, and sends distance-scaled damage to whatever was hit. Reset picks the normal or premium
 * ammo and damage and restores the multiplier, which RPCs keep in step on other peers. LateUpdate
 * reads the recorded shot frame to drive the muzzle flash and looping audio. Zooming needs
 * SetMeAsCamera and SetMouseLook to have been called first. FixedUpdate fires (Fire1) and zooms
 * (Fire2) a local soldier's weapon.
 */
using UnityEngine;

public class Network_Weapon : MonoBehaviour {
	public bool canDamageFriends = false;
	public bool isInfiniteAmmo = false;
	public bool burstFire = false;
	
	public bool hasPremium = false;
	
	public bool zoom = false;
	public int zoomValue = 0;
	public bool zooming = false;
	private FPSCameraController FPScameraScript;
	private MouseLook mouseLookScript;
	private bool isPremium = false;
	
	public float range = 100.0f;
	public float fireRate = 0.2f;
	public float force = 10.0f;
	public float damage = 5.0f;
	public float damagePremium = 5.0f;
	public int totalAmmo = 100;
	public int totalAmmoPremium = 100;
	private int defaultZoom = 60;
	public float zoomSensitivityModifier = 1.0f;
	
	public float reloadTime = 0.5f;
	
	protected ParticleEmitter hitParticles;
	
	public GameObject tracerFirePrefab;
	public int maxNumTracerBullets = 3;
	/// <summary>
	/// Counts tracers spawned in roughly the last 0.1 seconds, capped by maxNumTracerBullets.
	/// </summary>
	private int numTracerBulletsFired = 0;
	
	public Renderer muzzleFlash;
	public bool displayGUI = true;
	
	public bool localPlayer = false;
	public string localPlayerName = string.Empty;
	
	private int bulletsLeft = 0;
	/// <summary>
	/// Time at which the next shot is allowed; FireOnShotHelper advances it by fireRate per shot.
	/// </summary>
	private float nextFireTime = 0.0f;
	private bool wasReset = false;
	
	/// <summary>
	/// Frame of the latest shot, set both by local firing and by the shot RPC, so remote copies
	/// also show firing effects.
	/// </summary>
	protected int m_LastFrameShot = -1;
	
	protected NetworkPlayerNode playerNode;
	
	private float damageMultiplier = 1.0f;
	
	public Transform mytrans;
	
	public AudioClip weaponSound;
	/// <summary>
	/// Base damage per shot, chosen by Reset from damage or damagePremium.
	/// </summary>
	private float actualDamage = 0.5f;
	public float minDamageAtMaxRange = 5f;
	public float distanceWhenDamageFallOffStarts = 50f;
	public float distanceWhenDamageFallOffLevelsOff = 100f;
	
	public NetworkFPSPlayerScript.Weapon FPStype;
	
	public void SetNetworkPlayerNode(NetworkPlayerNode node)
	{
		playerNode = node;
		
		OnAttachedToNetworkPlayerNode(node);
	}
	
	protected virtual void OnAttachedToNetworkPlayerNode(NetworkPlayerNode node)
	{
		
	}
	
	public float GetDamageMultiplier()
	{
		return damageMultiplier;
	}
	
	public void SetDamageMultiplier(float multiplier)
	{
		damageMultiplier = multiplier;
		// Other peers store the same value, so their copy of this weapon reports the same damage.
		networkView.RPC("RPC_SetDamageMultiplier", RPCMode.Others, damageMultiplier);
	}
	
	public void ResetDamageMultiplier()
	{
		damageMultiplier = 1.0f;
		networkView.RPC("RPC_SetDamageMultiplier", RPCMode.Others, damageMultiplier);
	}
	
	[RPC]
	private void RPC_SetDamageMultiplier(float multiplier)
	{
		damageMultiplier = multiplier;
	}
	
	//checks if the gun is the premium version
	public bool IsPremium()
	{
		return isPremium;
	}
	
	//sets the fpsplayer script weapon type
	public void SetFPSWeaponType(NetworkFPSPlayerScript.Weapon type)
	{
		FPStype = type;
	}
	
	//resets the weapong to the premium or normal version, depending on what the player wants
	public void Reset(bool makePremium)
	{
		if (makePremium && hasPremium)
		{ //self explanatory
			isPremium = true;
			bulletsLeft = totalAmmoPremium;
			actualDamage = damagePremium;
		}
		else
		{
			isPremium = false;
			bulletsLeft = totalAmmo;
			actualDamage = damage;
		}
		
		// This also sends the multiplier RPC, so every Reset broadcasts to other peers.
		ResetDamageMultiplier();
		wasReset = true;
		GetBulletsLeft();
	}
	
	private void Awake()
	{
		
	}
	
	private void Start()
	{
		// Setup runs only in a networked session; otherwise ammo stays 0 and base damage stays at
		// its field default. A weapon that starts inactive first runs Start after the player script
		// has Reset it (premium) and set its multiplier, which must be kept.
		if (Network.isServer || Network.isClient)
		{
			mytrans = transform;
			localPlayerName = PlayerPrefs.GetString("playerName");
			
			if (transform.Find("Sparks")) {
				hitParticles = transform.Find("Sparks").GetComponent<ParticleEmitter>();
				if (hitParticles) {
					hitParticles.emit = false;
				}
			}
			
			if (!wasReset)
				Reset(false); //reset the gun to the normal version
		}
	}
	
	protected virtual void ProcessUserInput()
	{
		
	}
	
	void FixedUpdate()
	{
		if (!localPlayer)
			return;
		
		if (!NetworkMainGameStart.isAllPlayersReady)
			return;
		
		// Only a soldier's weapons get a camera (SetMeAsCamera); turret guns and missile launchers
		// are fired by their own scripts.
		if (FPScameraScript == null)
			return;
		
		if (Input.GetButton("Fire1") && (isInfiniteAmmo || bulletsLeft > 0))
			Fire();
		
		if (Input.GetButtonDown("Fire2"))
			ToggleZoom();
	}
	
	void Update()
	{
		ProcessUserInput();
	}
	
	void LateUpdate()
	{
		// A shot counts as ongoing for 3 frames: a shot on frame 100 keeps the flash and audio on
		// through frame 103.
		if (m_LastFrameShot >= Time.frameCount - 3)
		{
			if (!localPlayer)
			{
				// The muzzle flash is switched on only for remote copies, though the else branch
				// switches it off for every copy.
				muzzleFlash.enabled = true;
			}
			
			if (audio && !audio.isPlaying)
			{
				audio.Play();
				audio.loop = true;
			}
		}
		else
		{
			muzzleFlash.enabled = false;
			if (audio)
			{
				audio.loop = false;
			}
		}
	}
	
	//calling both on both client and server side
	protected void FireOneShot(Vector3 hitPoint, Vector3 hitNormal)
	{
		// The local call passes shotOwner true and the copy sent to others passes false; both use
		// this weapon's position as the tracer start.
		RPC_FireOneShot(true, hitPoint, hitNormal, transform.position);
		networkView.RPC("RPC_FireOneShot", RPCMode.Others, false, hitPoint, hitNormal, transform.position);
	}
	
	//called when the player misses something
	protected void HitNothingFireOneShot(Vector3 hitPoint)
	{
		RPC_HitNothingFireOneShot(hitPoint, transform.position);
		networkView.RPC("RPC_HitNothingFireOneShot", RPCMode.Others, hitPoint, transform.position);
	}
	
	public static bool GetClosestHit(RaycastHit[] hits, out RaycastHit closest)
	{
		bool foundPoint = false;
		closest = new RaycastHit();
		float closestDistance = 1000.0f;
		foreach (RaycastHit hit in hits)
		{
			float dis = hit.distance;
			// The first hit is always taken, so the 1000 start value never limits results; on a
			// tie the later hit wins, and an empty array returns false.
			if (!foundPoint || dis <= closestDistance)
			{
				foundPoint = true;
				closest = hit;
				closestDistance = dis;
				
				print("hit" + hit.collider.name + " distance = " + dis);
			}
		}
		
		return foundPoint;
	}
	
	public virtual float GetDamagePerShot()
	{
		return actualDamage * damageMultiplier;
	}
	
	public virtual float GetDamageAtMaxRange()
	{
		return minDamageAtMaxRange * damageMultiplier;
	}
	
	protected virtual void TryFireOneShot()
	{
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		
		RaycastHit hit;
		NetworkPlayerScript shooterPlayer = null;
		NetworkPlayerScript hitPlayer = null;
		
		if (playerNode != null)
		{
			shooterPlayer = playerNode.playerScript;
		}
		
		bool hitSomething = Physics.Raycast(transform.position, fwd, out hit, range);
		
		gameObject.SendMessageUpwards("FPSTryPlayShoot", SendMessageOptions.DontRequireReceiver);
		
		if (!hitSomething)
		{
			// A miss draws its tracer to a point 100 units ahead, whatever range is set to.
			HitNothingFireOneShot(transform.position + (100.0f * fwd));
		}
		else
		{
			FireOneShot(hit.point, hit.normal);
			
			float outputDamage = GetDamagePerShot();
			
			// With base damage 20, minimum 5, falloff from 50 to 100: at 75 the fraction is 0.5,
			// so 20 - (20 - 5) * 0.5 = 12.5. Beyond 100 the result is 5, and at 50 or closer it is
			// the full 20.
			if (hit.distance > distanceWhenDamageFallOffStarts)
			{
				if (hit.distance > distanceWhenDamageFallOffLevelsOff)
				{
					outputDamage = GetDamageAtMaxRange();
				}
				else
				{
					//we're between
					float distBetweenPoints = hit.distance - distanceWhenDamageFallOffStarts;
					float distanceBetweenPointsPercent = distBetweenPoints / (distanceWhenDamageFallOffLevelsOff - distanceWhenDamageFallOffStarts);
					float minusDamageAmount = (outputDamage - GetDamageAtMaxRange()) * distanceBetweenPointsPercent;
					outputDamage -= minusDamageAmount;
				}
			}
			
			DamageReceiverComponent.DamageInfo damageInfo;
			// Players are found on the hit object's root, first as a racer and then as an FPS
			// player.
			hitPlayer = hit.collider.gameObject.transform.root.GetComponent<NetworkRacerPlayerScript>() as NetworkPlayerScript;
			if ((hitPlayer || (hitPlayer = hit.collider.gameObject.transform.root.GetComponent<NetworkFPSPlayerScript>() as NetworkPlayerScript)) && !canDamageFriends)
			{
				// A player is hit only if the shooter is unknown or on another team; non-players,
				// or any target when canDamageFriends is set, always get the damage message.
				if (shooterPlayer == null || hitPlayer.GetTeam() != shooterPlayer.GetTeam())
				{
					damageInfo = new DamageReceiverComponent.DamageInfo(outputDamage, playerNode);
					print("Sending damage " + outputDamage);
					hit.collider.SendMessage("ReceiveDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				damageInfo = new DamageReceiverComponent.DamageInfo(outputDamage, playerNode);
				hit.collider.SendMessage("ReceiveDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	protected virtual void OnCurrentWeaponOutOfAmmo()
	{
		
	}
	
	protected void Fire()
	{
		// After an idle gap longer than fireRate, the schedule snaps to the start of this frame so
		// no backlog of shots builds up.
		if (Time.time - fireRate > nextFireTime)
		{
			nextFireTime = Time.time - Time.deltaTime;
		}
		
		if (Time.time <= nextFireTime)
			return; // Wait for fire rate
		
		if (burstFire)
		{
			// Fires every shot that fits in the elapsed time. Example: fireRate 0.05 and a 0.12 s
			// frame after a snap give shots at -0.12, -0.07 and -0.02 relative to now, so 3 shots.
			// Firing also stops when ammo reaches 0.
			while (nextFireTime < Time.time && (isInfiniteAmmo || bulletsLeft != 0))
			{
				FireOnShotHelper();
			}
		} 
		else 
		{
			// Without burst, at most one shot fires per call, however much time has passed.
			FireOnShotHelper();
		}
		
		if (!isInfiniteAmmo && bulletsLeft <= 0)
			OnCurrentWeaponOutOfAmmo();
	}
	
	void FireOnShotHelper()
	{
		TryFireOneShot();
			
		m_LastFrameShot = Time.frameCount;
		
		if (!isInfiniteAmmo)
			bulletsLeft--;
		
		// Adding fireRate to the scheduled time, instead of to now, keeps an even cadence across
		// frames.
		nextFireTime += fireRate;
	}
	
	//for getting the mouselook script (for zooming with scopes)
	public void SetMouseLook(MouseLook m)
	{
		mouseLookScript = m;
	}

	//for getting the FPS camera script
	public void SetMeAsCamera(GameObject sent)
	{
		FPScameraScript = (FPSCameraController)sent.GetComponent("FPSCameraController");
	}
	
	//toggles the zoom on/off
	public void ToggleZoom()
	{
		// Both the camera script and the mouse-look script must already be set, or this fails when
		// zoom is true.
		if (zoom == true) //if the gun can zoom
		{	if (zooming == true)
			{	//if playing zooming with the zoom button, zoom off
				zooming = false;
				FPScameraScript.ResetFOV();
				mouseLookScript.SetZoomOff();
			}
			else
			{	//else zoom it on
				zooming = true;
				FPScameraScript.SetFOV(zoomValue);
				mouseLookScript.SetZoomOn(zoomSensitivityModifier);
			}
		}
	}
	
	//unzooms if the player is zmooing (needs to be done so that the player doesnt get stuck zoomed if the weapon is selected away)
	public void Unzoom()
	{
			// Runs whatever the zoom flag or current state is, so it also resets the view for
			// weapons that can't zoom.
			zooming = false;
			FPScameraScript.ResetFOV();
			mouseLookScript.SetZoomOff();
	}
	
	[RPC]
	private void RPC_FireOneShot(bool shotOwner, Vector3 hitPoint, Vector3 hitNormal, Vector3 tracerStartPos)
	{
		if (hitParticles)
		{
			hitParticles.transform.position = hitPoint;
			// Turns the emitter so its up axis matches the surface normal at the hit.
			hitParticles.transform.rotation = Quaternion.FromToRotation(Vector3.up, hitNormal);
			hitParticles.Emit();
		}

		// Take care of frames when we shot many times this frame so we trace for all of them...
		m_LastFrameShot = Time.frameCount;
		
		if (weaponSound)
		{
			AudioSource.PlayClipAtPoint(weaponSound, transform.position);
		}
		// The tracer starts at the position sent with the shot, so every peer draws it from the
		// shooter's muzzle.
		TracerFire(hitPoint, tracerStartPos);
	}
	
	[RPC]
	private void RPC_HitNothingFireOneShot(Vector3 hitPoint, Vector3 tracerStartPos)
	{
		if (weaponSound)
		{
			AudioSource.PlayClipAtPoint(weaponSound, transform.position);
		}
		TracerFire(hitPoint, tracerStartPos);
	}
	
	//shooting the tracer bullet
	public void TracerFire(Vector3 hitPoint, Vector3 tracerStartPos)
	{
		if (tracerFirePrefab) //if there is a particle
		{
			Vector3 newTracerDir = (hitPoint - tracerStartPos);
			
			// Once the cap is reached, further shots spawn no tracer until a slot is freed.
			if (numTracerBulletsFired < maxNumTracerBullets) //only if the amounts of tracer particles instantiates is not exceeded
			{
				numTracerBulletsFired++; //first, increase the amount of tracers now instantiated
				//next, spawn the tracer
				GameObject newTracerBullet = (GameObject)Instantiate(tracerFirePrefab,
																	 tracerStartPos,
																	 Quaternion.FromToRotation(Vector3.forward, newTracerDir));
				
				//set the target of where the tracer is going
				TracerFire_BulletScript trScript = (TracerFire_BulletScript)newTracerBullet.GetComponent("TracerFire_BulletScript");
				trScript.SetTargetPos(hitPoint);
				// The slot is freed 0.1 seconds later, however long the tracer itself lasts.
				Invoke("DecreaseNumTracerBullets", 0.1f);
			}
		}
	}
	
	//frees up a tracer slot shortly after a tracer was spawned
	public void DecreaseNumTracerBullets()
	{
		numTracerBulletsFired--;
	}

	public int GetBulletsLeft()
	{
		return bulletsLeft;
	}
}
