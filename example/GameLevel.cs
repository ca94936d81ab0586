// Level-Gauntlet and Level-Gorge: the level's scripts, spawn points, generators, item boxes, cameras
// and minimap, and the player prefabs; the soldier's, pilot's and hacker's content comes from
// SoldierLevel, PilotTrack and HackerWorld.
// Layout (seen from above, +x to the right): the red side at the left, the blue side at the right.
// Red spawns at (-20, 1, 0) facing +x, blue at (20, 1, 0) facing -x; the soldier's item box lies 6
// units ahead of the red spawn, the pilot's box 12; the generators stand at x = -60 and x = 60.
using UnityEngine;

public static class GameLevel
{
    public static readonly Vector3 RedSpawn = new Vector3(-20f, 1f, 0f);
    public static readonly Vector3 BlueSpawn = new Vector3(20f, 1f, 0f);

    public static void Build()
    {
        Light redLight = Generator(Team.Red, new Vector3(-60f, 0f, 0f));
        Light blueLight = Generator(Team.Blue, new Vector3(60f, 0f, 0f));

        GameObject general = Generalscripts(redLight, blueLight);
        NetworkMainGameStart start = general.AddComponent<NetworkMainGameStart>();
        start.soldierPrefab = SoldierPrefab.Build();
        start.pilotPrefab = PilotPrefab.Build();
        start.hackerPrefab = HackerPrefab.Build();

        SpawnPoint(Team.Red, RedSpawn, 90f);
        SpawnPoint(Team.Blue, BlueSpawn, -90f);

        GameObject hidden = new GameObject("Hidden_Racer_Charges");
        hidden.tag = "Hidden_Racer_Charges";
        hidden.transform.position = new Vector3(0f, -100f, 0f);

        Itemscripts();
        ItemBoxes();

        GameObject levelCamera = new GameObject("LevelCamera");
        levelCamera.tag = "MainCamera";
        levelCamera.transform.position = new Vector3(0f, 40f, -60f);
        levelCamera.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
        levelCamera.AddComponent<Camera>();

        GameObject world = new GameObject("WorldCamera");
        world.transform.position = new Vector3(0f, 100f, 0f);
        world.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera worldCamera = world.AddComponent<Camera>();
        worldCamera.orthographic = true;
        worldCamera.orthographicSize = 100f;
        worldCamera.enabled = false;

        MiniMap();

        SoldierLevel.Build();
        PilotTrack.Build();
        HackerWorld.Build();
    }

    // The level's scripts object: team lists, fly-up texts, the score board (whose generator lights
    // follow the score) and the name plates; the tutorial uses it too. NetworkMainGameStart is added
    // by the caller.
    public static GameObject Generalscripts(Light redLight, Light blueLight)
    {
        GameObject general = new GameObject("Generalscripts");
        general.AddComponent<NetworkView>();
        general.AddComponent<TeamTracker>();
        NetworkFlyUpText flyUp = general.AddComponent<NetworkFlyUpText>();
        flyUp.flyUpTextStyle = new GUIStyle();
        flyUp.messageBoardGUIStyle = new GUIStyle();
        flyUp.centerMessageBoardGUIStyle = new GUIStyle();
        general.AddComponent<GUIText>();
        NetworkScoreBoard score = general.AddComponent<NetworkScoreBoard>();
        score.skin = Art.Skin();
        score.winTexture = Art.Texture("Win");
        score.loseTexture = Art.Texture("Lose");
        score.redTeamEnergyBarTexture = Art.Texture("RedEnergyBar");
        score.blueTeamEnergyBarTexture = Art.Texture("BlueEnergyBar");
        score.redEnergyBarPos = new Vector2(40f, 10f);
        score.blueEnergyBarPos = new Vector2(40f, 10f);
        score.energyBarHeight = 20;
        score.redGuiStyle = Art.Style("RedEnergyBar");
        score.blueGuiStyle = Art.Style("BlueEnergyBar");
        score.selfScoreEarnedTextStyle = new GUIStyle();
        score.redGeneratorLight = redLight;
        score.blueGeneratorLight = blueLight;
        score.redLightColor = Color.red;
        score.blueLightColor = Color.blue;
        general.AddComponent<NetworkNamePlateDisplay>();
        return general;
    }

    // A team's generator: the soldier's charge trigger (FPSCharges) and the pilot's (RacerCollider,
    // hit by the car's Collider_Top), each with its lightning and explosion prefabs, and the team
    // light that follows the score. Returns the light.
    static Light Generator(Team team, Vector3 position)
    {
        GameObject root = new GameObject(team + "Generator");
        root.transform.position = position;
        Generator generator = root.AddComponent<Generator>();
        generator.team = team;
        MiniMapElement element = root.AddComponent<MiniMapElement>();
        element.miniMapDisplayType = MiniMap2D.MiniMapDisplayType.Base;
        element.team = team;

        GameObject charges = Scenes.Child(root, "FPSCharges");
        Trigger(charges, new Vector3(8f, 8f, 8f));
        charges.AddComponent<NetworkView>();
        GeneratorFPSChargesScript fps = charges.AddComponent<GeneratorFPSChargesScript>();
        fps.LightningRedPrefab = Lightning("LightningRed");
        fps.LightningBluePrefab = Lightning("LightningBlue");
        fps.explosionPrefab_Fire = Explosion("ExplosionFire");
        fps.explosionPrefab_Smoke = Explosion("ExplosionSmoke");
        fps.fpsLightningSound = Art.Clip("SoldierLightning");

        GameObject racer = Scenes.Child(root, "RacerCollider");
        Trigger(racer, new Vector3(12f, 8f, 12f));
        racer.AddComponent<NetworkView>();
        GeneratorRacerColliderScript car = racer.AddComponent<GeneratorRacerColliderScript>();
        car.myTeam = team;
        car.myGenerator = generator;
        car.LightningRedPrefab = fps.LightningRedPrefab;
        car.LightningBluePrefab = fps.LightningBluePrefab;
        car.explosionPrefab_Fire = fps.explosionPrefab_Fire;
        car.explosionPrefab_Smoke = fps.explosionPrefab_Smoke;
        car.pilotLightningSound = Art.Clip("PilotLightning");

        GameObject lamp = Scenes.Child(root, "GeneratorLight");
        lamp.transform.localPosition = new Vector3(0f, 10f, 0f);
        Light light = lamp.AddComponent<Light>();
        DynamicLightScript dynamic = lamp.AddComponent<DynamicLightScript>();
        dynamic.team = team;
        dynamic.normalIntensity = 1f;
        dynamic.normalRange = 40f;
        return light;
    }

    static void SpawnPoint(Team team, Vector3 position, float yaw)
    {
        GameObject point = new GameObject("SpawnPoint_" + team);
        point.tag = Network_RespawnableObject.spawnPointTagPrefix + team;
        point.transform.position = position;
        point.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
    }

    // The team inventories with their GUI, the debug item panel (off, as shipped) and the item
    // definitions: one child of ItemList per Item subclass. The pilot's Q, E and space use the
    // missile, shield and boost by their IDs 29231, 7651 and 31802.
    public static void Itemscripts()
    {
        GameObject scripts = new GameObject("Itemscripts");
        scripts.AddComponent<NetworkView>();
        Network_ItemManager manager = scripts.AddComponent<Network_ItemManager>();
        manager.itemBackgroundImageRed = Art.Texture("ItemBarRed");
        manager.itemBackgroundImageBlue = Art.Texture("ItemBarBlue");
        manager.itemBackgroundPosition = new Vector2(128f, 875f);
        manager.itemIconLeftMostPos = new Vector2(150f, 900f);
        manager.itemIconSize = new Vector2(80f, 80f);
        manager.itemIconSpacing = new Vector2(98f, 0f);
        manager.itemUseFailSound = Art.Clip("ItemUseFail");
        // The debug item panel is an inspector switch: on when the example is started with DEBUG_ITEMS set.
        scripts.AddComponent<Network_DEBUGItemFunctions>().showDEBUGUI = System.Environment.GetEnvironmentVariable("DEBUG_ITEMS") != null;

        GameObject list = Scenes.Child(scripts, "ItemList");
        scripts.GetComponent<StaticItemList>().itemListParent = list.transform;
        Item<FPSItem_DamageBoost>(list, 1001, "Damage Boost").damageBoostSound = Art.Clip("DamageBoost");
        Item<FPSItem_SpeedBoost>(list, 1002, "Speed Boost");
        Item<FPSItem_WeaponChange>(list, 1003, "Weapon Change").weaponsToChooseFrom = new NetworkFPSPlayerScript.Weapon[]
        {
            NetworkFPSPlayerScript.Weapon.AssaultRifle, NetworkFPSPlayerScript.Weapon.RocketLauncher, NetworkFPSPlayerScript.Weapon.Sniper
        };
        Item<FPSItem_Shield>(list, 1004, "Soldier Shield").duration = 10f;
        // A weapon lying in the level, not an inventory item (its use is unimplemented): boxes never give it.
        Item<FPSWeaponItem>(list, 1005, "Weapon").weightedProbability = 0f;
        Item<RacerItem_Missile>(list, 29231, "Missile");
        RacerItem_Shield shield = Item<RacerItem_Shield>(list, 7651, "Pilot Shield");
        shield.shieldSound = Art.Clip("PilotShield");
        shield.shieldSoundPremium = Art.Clip("PilotShieldPremium");
        RacerItem_SpeedBoost boost = Item<RacerItem_SpeedBoost>(list, 31802, "Boost");
        boost.boostSound = Art.Clip("PilotBoost");
        boost.boostSoundPremium = Art.Clip("PilotBoostPremium");
        Item<PuzzleItem_LevelUp>(list, 3001, "Level Up");
        Item<PuzzleItem_StopTime>(list, 3002, "Stop Time");
        Item<PuzzleItem_Turret>(list, 3003, "Turret");
        Item<PuzzleItem_Shield>(list, 3004, "Hacker Shield");
    }

    // Each item sits on its own child of the list, named after it, with its four icons.
    static T Item<T>(GameObject list, int id, string name) where T : Item
    {
        GameObject child = Scenes.Child(list, name.Replace(" ", string.Empty));
        T item = child.AddComponent<T>();
        item.itemID = id;
        item.itemName = name;
        string art = "Item" + child.name;
        item.itemIcon = Art.Texture(art);
        item.itemIconPremium = Art.Texture(art + "Premium");
        item.itemIconGray = Art.Texture(art + "Gray");
        item.itemIconPremiumGray = Art.Texture(art + "PremiumGray");
        return item;
    }

    // The soldier's box, which cycles its mode, and a pilot's box for hacker items; each is a
    // trigger with the model child its script colours.
    static void ItemBoxes()
    {
        GameObject fpsBox = new GameObject("FPSItemBox");
        fpsBox.transform.position = RedSpawn + new Vector3(6f, 0f, 0f);
        Trigger(fpsBox, new Vector3(2f, 2f, 2f));
        Scenes.Child(fpsBox, "itemBoxModel").AddComponent<MeshRenderer>();
        FPSItemBox soldierBox = fpsBox.AddComponent<FPSItemBox>();
        soldierBox.fpsItemBoxTex = Art.Texture("ItemBoxSoldier");
        soldierBox.racerItemBoxTex = Art.Texture("ItemBoxPilot");
        soldierBox.puzzleItemBoxTex = Art.Texture("ItemBoxHacker");
        soldierBox.onCollectSound = Art.Clip("ItemBoxCollect");

        GameObject racerBox = new GameObject("RacerItemBox");
        racerBox.transform.position = RedSpawn + new Vector3(12f, 0f, 0f);
        Trigger(racerBox, new Vector3(4f, 4f, 4f));
        Scenes.Child(racerBox, "racerItemBox").AddComponent<MeshRenderer>();
        RacerItemBox pilotBox = racerBox.AddComponent<RacerItemBox>();
        pilotBox.modeItemIsFor = GameMode.Puzzle;
        pilotBox.fpsItemBoxTex = soldierBox.fpsItemBoxTex;
        pilotBox.racerItemBoxTex = soldierBox.racerItemBoxTex;
        pilotBox.puzzleItemBoxTex = soldierBox.puzzleItemBoxTex;
        pilotBox.onCollectSound = soldierBox.onCollectSound;
    }

    // The minimap the soldier's and pilot's HUDs draw, over the level's 200 x 200 square.
    public static void MiniMap()
    {
        GameObject map = new GameObject("MiniMap");
        MiniMap2D mini = map.AddComponent<MiniMap2D>();
        mini.miniMapGUIStyle = Art.Style("MiniMap");
        mini.miniMapSize = new Vector2(250f, 250f);
        mini.miniMapPosition = new Vector2(1010f, 740f);
        mini.topLeftCornerInWorld = Corner(map, "TopLeft", -100f, 100f);
        mini.topRightCornerInWorld = Corner(map, "TopRight", 100f, 100f);
        mini.bottomLeftCornerInWorld = Corner(map, "BottomLeft", -100f, -100f);
        mini.bottomRightCornerInWorld = Corner(map, "BottomRight", 100f, -100f);
        mini.flagIcon = Art.Texture("MiniMapFlag");
        mini.defaultRedIcon = Art.Texture("MiniMapRed");
        mini.defaultBlueIcon = Art.Texture("MiniMapBlue");
        mini.defaultNoIcon = Art.Texture("MiniMapNone");
        mini.soldierRadar = Art.Texture("SoldierRadar");
    }

    static Transform Corner(GameObject map, string name, float x, float z)
    {
        GameObject corner = Scenes.Child(map, name);
        corner.transform.position = new Vector3(x, 0f, z);
        return corner.transform;
    }

    // A trigger volume on layer 2, "Ignore Raycast", so shots pass through it as in Unity.
    static void Trigger(GameObject go, Vector3 size)
    {
        go.layer = 2;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
    }

    static GameObject Lightning(string name)
    {
        GameObject bolt = new GameObject(name);
        Host.MakePrefab(bolt);
        bolt.AddComponent<LightningBolt>();
        return bolt;
    }

    static GameObject Explosion(string name)
    {
        GameObject explosion = new GameObject(name);
        Host.MakePrefab(explosion);
        explosion.AddComponent<ParticleEmitter>();
        return explosion;
    }
}
