// The soldier prefab: the on-foot player with its scripts, HUD skin and camera, and the four weapon
// prefabs NetworkFPSPlayerScript puts under PlayerCamera/Weapons (pistol, assault rifle, rocket
// launcher, sniper, in the order of NetworkFPSPlayerScript.Weapon). The soldier faces +z.
using UnityEngine;

public static class SoldierPrefab
{
    public static GameObject Build()
    {
        GameObject soldier = new GameObject("Soldier");
        // Marked as a prefab before any component is added.
        Host.MakePrefab(soldier);
        soldier.AddComponent<CharacterController>();
        soldier.AddComponent<NetworkView>();
        // Kept so the turret target, camera and weapon list can be set on it below.
        NetworkFPSPlayerScript player = soldier.AddComponent<NetworkFPSPlayerScript>();
        // Called after the NetworkView is added, so Need finds that one and does not add a second;
        // it still adds health, respawn and the name plate.
        PlayerParts.Add(soldier, "GameModePlayer");
        soldier.AddComponent<FPS_Walker_CS>();
        // The body turns with Mouse X, the camera with Mouse Y; [ and ] step both from 3.
        MouseLook bodyLook = soldier.AddComponent<MouseLook>();
        // This look turns only the body, though both sensitivities are set.
        bodyLook.axes = MouseLook.RotationAxes.MouseX;
        bodyLook.sensitivityX = 3f;
        bodyLook.sensitivityY = 3f;
        soldier.AddComponent<LockCursorScript>();
        soldier.AddComponent<Animation>();
        soldier.AddComponent<FPSAnimationControllerScript>();
        soldier.AddComponent<Network_FPSRigidbody>();
        SetPlayerModelColorScript color = soldier.AddComponent<SetPlayerModelColorScript>();
        color.redTex = Art.Texture("SoldierBodyRed");
        color.blueTex = Art.Texture("SoldierBodyBlue");
        // Its aim point is set below to the same chest child the turrets use.
        Racer_Missile_Target target = soldier.AddComponent<Racer_Missile_Target>();
        soldier.AddComponent<HealingReceiver>();
        HealingSender healer = soldier.AddComponent<HealingSender>();
        // Heals 20 within 10 units.
        healer.maxRange = 10f;
        healer.amount = 20f;
        MiniMapElement element = soldier.AddComponent<MiniMapElement>();
        element.miniMapDisplayType = MiniMap2D.MiniMapDisplayType.Soldier;
        element.displayOrientation = true;
        Soldier_GUIScript gui = soldier.AddComponent<Soldier_GUIScript>();
        // Six styles per team, the same six for red and blue.
        gui.soldierGUISkin = Art.Skin(
            "SoldierLevel_Red", "SoldierHealth_Red", "SoldierAmmo_Red", "SoldierWeapon_Red", "SoldierChargeOn_Red", "SoldierChargeOff_Red",
            "SoldierLevel_Blue", "SoldierHealth_Blue", "SoldierAmmo_Blue", "SoldierWeapon_Blue", "SoldierChargeOn_Blue", "SoldierChargeOff_Blue");

        GameObject model = Scenes.Child(soldier, "Model", Vector3.zero);
        Scenes.Child(model, "Body", Vector3.zero).AddComponent<MeshRenderer>();
        // At the soldier's origin; turrets and missiles aim at this one transform.
        GameObject chest = Scenes.Child(soldier, "TurretTarget", Vector3.zero);
        player.turretTargetTransform = chest.transform;
        target.targetLocation = chest.transform;
        // Half a unit up and 0.4 behind, since the soldier faces +z.
        Scenes.Child(soldier, "Backpack", new Vector3(0f, 0.5f, -0.4f));

        GameObject camera = Scenes.Child(soldier, "PlayerCamera", new Vector3(0f, 0.8f, 0f));
        // The MainCamera tag makes this camera Camera.main, which the console's look command uses
        // for screen positions.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<FPSCameraController>();
        MouseLook cameraLook = camera.AddComponent<MouseLook>();
        cameraLook.axes = MouseLook.RotationAxes.MouseY;
        cameraLook.sensitivityX = 3f;
        cameraLook.sensitivityY = 3f;
        player.cameraLocation = camera.transform;
        Scenes.Child(camera, "Weapons", Vector3.zero);
        Scenes.Child(camera, "FPS_Crosshair", Vector3.zero).AddComponent<FPS_Crosshair>().crosshairTexture = Art.Texture("Crosshair");

        // The soldier boards a car when this trigger meets the car's PickUp_Collider.
        GameObject pickMeUp = Scenes.Child(soldier, "PickMeUp_Collider", Vector3.zero);
        // Layer 2 so shots pass through the pickup sphere.
        pickMeUp.layer = 2;
        SphereCollider pickMeUpCollider = pickMeUp.AddComponent<SphereCollider>();
        pickMeUpCollider.isTrigger = true;
        pickMeUpCollider.radius = 1f;
        pickMeUp.AddComponent<FPS_PickMeUpScript>();

        // The pistol has 0 ammo but infinite set; only the sniper has zoom set.
        player.weaponPrefabs = new GameObject[]
        {
            Weapon("Pistol", 10f, 10f, 0.3f, 100f, 0, 0, true, false),
            Weapon("AssaultRifle", 8f, 12f, 0.1f, 200f, 60, 120, false, false),
            Weapon("RocketLauncher", 40f, 60f, 1f, 150f, 5, 10, false, false),
            Weapon("Sniper", 50f, 80f, 1.2f, 300f, 8, 16, false, true)
        };
        player.switchWeaponSound = Art.Clip("SwitchWeapon");
        player.endDamageBoostSound = Art.Clip("EndDamageBoost");
        return soldier;
    }

    // A hit-scan weapon: its model (glow and team texture), muzzle flash, hit sparks and tracer.
    static GameObject Weapon(string name, float damage, float damagePremium, float fireRate, float range, int ammo, int ammoPremium, bool infinite, bool zoom)
    {
        GameObject weapon = new GameObject(name);
        Host.MakePrefab(weapon);
        weapon.AddComponent<NetworkView>();
        Network_Weapon gun = weapon.AddComponent<Network_Weapon>();
        gun.damage = damage;
        gun.damagePremium = damagePremium;
        // Every weapon made here has a premium mode.
        gun.hasPremium = true;
        gun.fireRate = fireRate;
        gun.range = range;
        gun.totalAmmo = ammo;
        gun.totalAmmoPremium = ammoPremium;
        gun.isInfiniteAmmo = infinite;
        // Half the base damage: the pistol falls to 5 at full range, the sniper to 25.
        gun.minDamageAtMaxRange = damage / 2f;
        gun.zoom = zoom;
        // Set on every weapon, though only one with zoom set uses it.
        gun.zoomValue = 20;
        gun.zoomSensitivityModifier = 0.3f;
        // Asset names come from the weapon's name, such as "PistolShot", "PistolRed" and
        // "PistolBlue".
        gun.weaponSound = Art.Clip(name + "Shot");
        gun.muzzleFlash = Scenes.Child(weapon, "MuzzleFlash", new Vector3(0f, 0f, 1f)).AddComponent<MeshRenderer>();
        Scenes.Child(weapon, "Sparks", Vector3.zero).AddComponent<ParticleEmitter>();
        GameObject model = Scenes.Child(weapon, "WeaponModel", Vector3.zero);
        model.AddComponent<MeshRenderer>();
        WeaponModelGraphicsScript graphics = model.AddComponent<WeaponModelGraphicsScript>();
        graphics.redWeaponTex = Art.Texture(name + "Red");
        graphics.blueWeaponTex = Art.Texture(name + "Blue");

        // The tracer is a prefab of its own, which the weapon holds as tracerFirePrefab.
        GameObject tracer = new GameObject(name + "Tracer");
        Host.MakePrefab(tracer);
        tracer.AddComponent<TracerFire_BulletScript>();
        gun.tracerFirePrefab = tracer;
        return weapon;
    }
}
