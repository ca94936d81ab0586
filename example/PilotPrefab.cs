// The pilot prefab: the car with its scripts, HUD skin, effects and the missile launcher and
// missile prefabs it fires. The car faces +z; its colliders are named as the track scripts ask.
using UnityEngine;

public static class PilotPrefab
{
    /// <summary>
    /// Builds one pilot prefab and returns the car root; GameLevel.Build stores it as pilotPrefab.
    /// Several component references are kept in locals (laps, gui, target, racer) and wired later,
    /// once the objects they point to exist.
    /// </summary>
    public static GameObject Build()
    {
        GameObject car = new GameObject("Pilot");
        Host.MakePrefab(car);
        // "GameModePlayer" is one of the two names that the missile launcher built below lists in
        // targetableTagNames.
        PlayerParts.Add(car, "GameModePlayer");
        car.AddComponent<Rigidbody>().useGravity = false;
        NetworkRacerPlayerScript racer = car.AddComponent<NetworkRacerPlayerScript>();
        car.AddComponent<CSharpCarScript>();
        car.AddComponent<Racer_DamageGiver>().damageMultiplier = 1f;
        Racer_LapCounter laps = car.AddComponent<Racer_LapCounter>();
        car.AddComponent<Racer_ChargeCounter>();
        Racer_GUIScript gui = car.AddComponent<Racer_GUIScript>();
        Racer_Missile_Target target = car.AddComponent<Racer_Missile_Target>();
        car.AddComponent<LockCursorScript>();
        // Light drag along the car, so w still reaches top speed against it.
        car.AddComponent<AerodynamicResistance>().coefficients = new Vector3(3f, 4f, 0.005f);
        MiniMapElement element = car.AddComponent<MiniMapElement>();
        element.miniMapDisplayType = MiniMap2D.MiniMapDisplayType.Pilot;
        // The pilot's minimap icon turns with the car. Its four textures cover red, blue, no team
        // and the local player.
        element.displayOrientation = true;
        element.redTeamTexture = Art.Texture("PilotIconRed");
        element.blueTeamTexture = Art.Texture("PilotIconBlue");
        element.noTeamTexture = Art.Texture("PilotIconNone");
        element.localPlayerTexture = Art.Texture("PilotIconLocal");
        SetPlayerModelColorScript color = car.AddComponent<SetPlayerModelColorScript>();
        color.redTex = Art.Texture("PilotBodyRed");
        color.blueTex = Art.Texture("PilotBodyBlue");

        // Nineteen custom styles: five shared ones, then the same seven per team in the same
        // order, first ending in _Red and then in _Blue. Art.Skin gives each style a placeholder
        // background with the style's name.
        gui.racerGUISkin = Art.Skin("PilotHealth_Damaged", "LargeDamageOverlayStyle", "MediumDamageOverlayStyle",
            "SmallDamageOverlayStyle", "PilotWrongway",
            "PilotHealth_Red", "PilotHealth_Shielded_Red", "PilotChargeOn_Red", "PilotChargeOff_Red",
            "PilotLevel_Red", "PilotSpeed_Red", "PilotSpeed_Premium_Red",
            "PilotHealth_Blue", "PilotHealth_Shielded_Blue", "PilotChargeOn_Blue", "PilotChargeOff_Blue",
            "PilotLevel_Blue", "PilotSpeed_Blue", "PilotSpeed_Premium_Blue");
        gui.chargeCounterTexture = Art.Texture("PilotChargeCounter");
        gui.healthTexture = Art.Texture("PilotHealth");
        gui.speedTexture = Art.Texture("PilotSpeed");
        gui.levelTexture = Art.Texture("PilotLevel");
        gui.wrongwayTexture = Art.Texture("PilotWrongway");
        // The level sits beside the charges instead of under them.
        gui.levelX = 120;
        // The lap counter is given the HUD script that sits on the same object.
        laps.myGUIscript = gui;

        // The chase camera sits 3 units up and 8 behind the car's origin and is pitched 10° down;
        // racer.cameraLocation is set to it.
        GameObject camera = Scenes.Child(car, "Main_Camera", new Vector3(0f, 3f, -8f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.localRotation = Quaternion.Euler(10f, 0f, 0f);
        racer.cameraLocation = camera.transform;
        // Weapons at z = 2.5 lies on the front edge of PickUp_Collider, the longest collider,
        // which spans z −2.5 to 2.5.
        Scenes.Child(car, "Weapons", new Vector3(0f, 1f, 2.5f));
        // Hits (shots, blasts) reach the DamageReceiver only through a collider on its own object:
        // this box, a little larger than the named ones the track scripts look for. It is a trigger,
        // and Collider_Top, which the car's own missiles ignore, is what other missiles and rams
        // strike; Collider_Bottom is a trigger, so that a ram is one collision, not one per collider.
        BoxCollider hull = car.AddComponent<BoxCollider>();
        // The hull spans x ±1.1, y 0 to 1.6 and z ±2.2. It encloses Collider_Top (x ±1, y 0.5 to
        // 1.5, z ±2) with 0.1 to spare at the sides and top and 0.2 at each end, and also covers
        // Collider_Bottom (y 0 to 0.5).
        hull.center = new Vector3(0f, 0.8f, 0f);
        hull.size = new Vector3(2.2f, 1.6f, 4.4f);
        hull.isTrigger = true;
        Box(car, "Collider_Top", new Vector3(0f, 1f, 0f), new Vector3(2f, 1f, 4f));
        Box(car, "Collider_Bottom", new Vector3(0f, 0.25f, 0f), new Vector3(2f, 0.5f, 4f)).isTrigger = true;
        // A friendly soldier entering this trigger boards the car (FPS_PickMeUpScript); shots pass it.
        BoxCollider seat = Box(car, "PickUp_Collider", new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 5f));
        seat.isTrigger = true;
        seat.gameObject.layer = 2;
        // CenterOfMass, half a unit up and half a unit forward, is the point given to both the
        // turret targeting and the missile targeting. dummy_backOfCar sits at the same spot as
        // TrailingCharges, z = −2.
        GameObject centre = Scenes.Child(car, "CenterOfMass", new Vector3(0f, 0.5f, 0.5f));
        Scenes.Child(car, "dummy_backOfCar", new Vector3(0f, 0.5f, -2f));
        racer.turretTargetTransform = centre.transform;
        target.targetLocation = centre.transform;
        racer.myRespawnGameObject = Scenes.Child(car, "RespawnPoint", Vector3.zero);

        // Model holds the Body renderer and the CarRig. Each joint is created at the rig's origin
        // and handed to the animation controller by field.
        GameObject model = Scenes.Child(car, "Model", Vector3.zero);
        Scenes.Child(model, "Body", Vector3.zero).AddComponent<MeshRenderer>();
        GameObject rig = Scenes.Child(model, "CarRig", Vector3.zero);
        rig.AddComponent<Animation>();
        RacerAnimationControllerScript anim = rig.AddComponent<RacerAnimationControllerScript>();
        anim.carGunJoint = Scenes.Child(rig, "carGunJoint", Vector3.zero).transform;
        anim.carGunCoverJoint = Scenes.Child(rig, "carGunCoverJoint", Vector3.zero).transform;
        anim.passengerGunJoint = Scenes.Child(rig, "passengerGunJoint", Vector3.zero).transform;
        anim.passengerGunCoverJoint = Scenes.Child(rig, "passengerGunCoverJoint", Vector3.zero).transform;
        anim.chargeJoint = Scenes.Child(rig, "chargeJoint", Vector3.zero).transform;
        anim.chargeCover1Joint = Scenes.Child(rig, "chargeCover1Joint", Vector3.zero).transform;
        anim.chargeCover2Joint = Scenes.Child(rig, "chargeCover2Joint", Vector3.zero).transform;
        anim.chargeCover3Joint = Scenes.Child(rig, "chargeCover3Joint", Vector3.zero).transform;
        anim.chargeCover4Joint = Scenes.Child(rig, "chargeCover4Joint", Vector3.zero).transform;
        rig.AddComponent<NetworkSyncAnimation_Racer>();
        // The passenger turret follows a passenger's camera; the car enables it when one boards.
        GameObject turret = Scenes.Child(anim.passengerGunJoint.gameObject, "PassengerTurret", Vector3.zero);
        turret.AddComponent<PassengerTurretControlScript>().enabled = false;

        // The bonnet charges sit above and ahead of the car (z = 1), the trailing ones behind it
        // at z = −2. Both scripts share the same two material instances.
        GameObject bonnet = Scenes.Child(car, "OnBonnetCharges", new Vector3(0f, 1.5f, 1f));
        bonnet.AddComponent<ParticleEmitter>();
        bonnet.AddComponent<ParticleRenderer>();
        OnBonnetScript onBonnet = bonnet.AddComponent<OnBonnetScript>();
        onBonnet.RedChargeMaterial = NamedMaterial("RedCharge");
        onBonnet.BlueChargeMaterial = NamedMaterial("BlueCharge");
        GameObject trail = Scenes.Child(car, "TrailingCharges", new Vector3(0f, 0.5f, -2f));
        trail.AddComponent<ParticleEmitter>();
        trail.AddComponent<ParticleRenderer>();
        TrailingScript trailing = trail.AddComponent<TrailingScript>();
        trailing.RedChargeMaterial = onBonnet.RedChargeMaterial;
        trailing.BlueChargeMaterial = onBonnet.BlueChargeMaterial;

        GameObject shield = Scenes.Child(car, "Shield", new Vector3(0f, 1f, 0f));
        shield.AddComponent<MeshRenderer>();
        // The shield's UV speed is 0.5; the hacker node Shield prefab uses 1.
        shield.AddComponent<ShieldUvAnimationScript>().iSpeed = 0.5f;
        racer.shield = shield.transform;
        // The blob shadow projector sits 8 units above the car's origin.
        GameObject shadow = Scenes.Child(car, "BlobShadow", new Vector3(0f, 8f, 0f));
        shadow.AddComponent<Projector>();
        shadow.AddComponent<BlobShadowController>();

        // The anti-roll bar gets the two front wheels, the left as wheel1 and the right as wheel2,
        // at x ±1 and z = 1.5.
        AntiRollBar rollBar = car.AddComponent<AntiRollBar>();
        rollBar.wheel1 = Scenes.Child(car, "WheelFrontLeft", new Vector3(-1f, 0f, 1.5f)).AddComponent<Wheel>();
        rollBar.wheel2 = Scenes.Child(car, "WheelFrontRight", new Vector3(1f, 0f, 1.5f)).AddComponent<Wheel>();

        // Each call to Build makes a new launcher prefab, and with it new missile and explosion
        // prefabs.
        racer.racerMissileLauncherPrefab = MissileLauncher();
        return car;
    }

    // The launcher the car puts under Weapons; it fires from launchPosition, ahead of the car's colliders.
    static GameObject MissileLauncher()
    {
        GameObject launcher = new GameObject("RacerMissileLauncher");
        Host.MakePrefab(launcher);
        launcher.AddComponent<NetworkView>();
        Racer_MissileLauncher weapon = launcher.AddComponent<Racer_MissileLauncher>();
        weapon.targetableTagNames = new string[] { "GameModePlayer", "MissileTarget" };
        weapon.damage = 60f;
        weapon.fireRate = 0.5f;
        // The projectile field holds the missile's Rigidbody, not its GameObject.
        weapon.projectile = Missile();
        weapon.weaponSound = Art.Clip("MissileLaunch");
        // launchPosition is 0.5 ahead of the launcher's origin. Placed at Weapons (z = 2.5), that
        // is z = 3.0 in car space, past PickUp_Collider's front at 2.5 and the hull's at 2.2.
        Scenes.Child(launcher, "launchPosition", new Vector3(0f, 0f, 0.5f));
        GameObject flash = Scenes.Child(launcher, "MuzzleFlash", Vector3.zero);
        weapon.muzzleFlash = flash.AddComponent<MeshRenderer>();
        return launcher;
    }

    /// <summary>
    /// Builds the missile prefab and returns its Rigidbody for the launcher's projectile field. The
    /// explosion is a separate prefab, while the smoke trail is a child of the missile.
    /// </summary>
    static Rigidbody Missile()
    {
        GameObject missile = new GameObject("RacerMissile");
        Host.MakePrefab(missile);
        Rigidbody body = missile.AddComponent<Rigidbody>();
        missile.AddComponent<NetworkView>();
        // The missile's own collider is a 0.3-radius sphere; the explosion radius is set
        // separately, at 5.
        missile.AddComponent<SphereCollider>().radius = 0.3f;
        Network_AreaEffectDamageDealer damage = missile.AddComponent<Network_AreaEffectDamageDealer>();
        damage.printVerboseInfo = true;
        damage.explosionRadius = 5f;
        GameObject explosion = new GameObject("MissileExplosion");
        Host.MakePrefab(explosion);
        explosion.AddComponent<ParticleEmitter>();
        damage.explosion = explosion;
        GameObject smoke = Scenes.Child(missile, "SmokeTrail", Vector3.zero);
        smoke.AddComponent<ParticleEmitter>();
        damage.smokeTrail = smoke.transform;
        return body;
    }

    /// <summary>
    /// Adds a BoxCollider on a new named child and returns it, so callers can make it a trigger or
    /// reach its GameObject, as the seat does.
    /// </summary>
    static BoxCollider Box(GameObject car, string name, Vector3 localPosition, Vector3 size)
    {
        BoxCollider box = Scenes.Child(car, name, localPosition).AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>
    /// A material that carries only a name, like Art's placeholder textures and clips.
    /// </summary>
    static Material NamedMaterial(string name)
    {
        Material material = new Material();
        material.name = name;
        return material;
    }
}
