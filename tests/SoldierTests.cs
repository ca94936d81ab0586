// The soldier (S1-S10): played as the host from the lobby (Play.StartGame) or the tutorial, with keys,
// axes and the mouse, then the rules the jobs rest on: damage falling off with range, no friendly
// fire, no shot at 0 ammo, the level's bounds, a boost running out.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoldierTests : IDisposable
{
    public void Dispose()
    {
        // Every test hosts a server, so the session is ended after each one.
        Network.Disconnect();
    }

    static NetworkFPSPlayerScript Soldier()
    {
        // Returns the object tagged GameModePlayer; with more than one such object, which one is
        // found is not specified.
        return GameObject.FindWithTag("GameModePlayer").GetComponent<NetworkFPSPlayerScript>();
    }

    // The weapon the soldier holds: the only one of its weapons that is active.
    static Network_Weapon Weapon(NetworkFPSPlayerScript soldier)
    {
        // Single throws unless exactly one of the soldier's weapons is active, so a weapon switch
        // still in progress fails here.
        return soldier.GetComponentsInChildren<Network_Weapon>().Single(w => w.gameObject.activeInHierarchy);
    }

    static NetworkPlayerNode Me()
    {
        return Find<NetworkPlayerConnectionInfo>().currentPlayerNode;
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    static void Hold(string axis, float value, float seconds)
    {
        // The axis stays at that value for the whole run.
        Host.SetAxis(axis, value, seconds);
        Host.Run(seconds);
    }

    // One click of the left button, then time for the weapon to be ready again.
    static void Shoot()
    {
        Host.PressKey("mouse 0", 0f);
        Host.Run(1.5f);
    }

    // A player of that team standing `distance` ahead of the soldier's camera, with room for many hits.
    // The soldier faces -z, where nothing else stands in the way.
    static DamageReceiver Target(Team team, float distance)
    {
        GameObject target = new GameObject("Target");
        Soldier().transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        Transform camera = Soldier().transform.Find("PlayerCamera");
        // A default BoxCollider is a unit cube centred on the object. Placing the centre 0.5
        // further away puts its near face exactly `distance` from the camera.
        target.transform.position = camera.position + camera.forward * (distance + 0.5f);
        target.AddComponent<BoxCollider>();
        target.AddComponent<NetworkView>();
        target.AddComponent<NetworkFPSPlayerScript>().team = team;
        // The DamageReceiver is read after the player script is added, and its health is raised to
        // 1000 so one shot leaves it alive.
        DamageReceiver hp = target.GetComponent<DamageReceiver>();
        hp.UpgradeHealth(1000, 1000);
        return hp;
    }

    static void UseItem(int id, bool premium)
    {
        // The item goes to the soldier's own team and node. Pressing "1" one frame later uses it.
        Find<Network_ItemManager>().AddItem(Soldier().GetTeam(), id, premium, Me());
        Host.Frame();
        Host.PressKey("1", 0f);
        Host.Frame();
    }

    static void Switch(NetworkFPSPlayerScript.Weapon weapon)
    {
        Soldier().SwitchToWeapon(weapon);
        // 1.1 s is allowed so the switch is finished before the next step fires or reads the
        // weapon.
        Host.Run(1.1f);
    }

    static bool Near(Vector3 a, Vector3 b)
    {
        // 1.1 units of slack absorb small differences in physics and step timing.
        return Vector3.Distance(a, b) < 1.1f;
    }

    [Fact]
    public void S1_WalksLooksAndSetsSensitivityChatStopsBothEscapeUnlocks()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29101);
        NetworkFPSPlayerScript soldier = Soldier();
        Hold("Vertical", 1f, 1f);
        // One second forward from the red spawn moves the soldier about 6 units along +x. The same
        // 6 units per second shows up in S3, as 3 units in half a second.
        Assert.True(Near(GameLevel.RedSpawn + new Vector3(6f, 0f, 0f), soldier.transform.position), soldier.transform.position.ToString());
        Host.SetAxis("Mouse X", 5f, 0f);
        Host.Frame();
        Assert.Equal(105f, soldier.transform.eulerAngles.y, 1);
        Host.PressKey("]", 0f);
        Host.Frame();
        Assert.Equal(3.5f, soldier.GetComponent<MouseLook>().sensitivityX);
        // Eight presses of "[" leave the vertical sensitivity at 1, so it is expected not to go
        // lower.
        for (int i = 0; i < 8; i++)
        {
            Host.PressKey("[", 0f);
            Host.Frame();
        }
        Assert.Equal(1f, soldier.transform.Find("PlayerCamera").GetComponent<MouseLook>().sensitivityY);

        // With the chat open, movement and looking are both expected to stop: the position and the
        // 105° heading stay as before. A second return closes the chat and walking works again.
        Host.PressKey("return", 0f);
        Host.Frame();
        Vector3 before = soldier.transform.position;
        Hold("Vertical", 1f, 0.5f);
        Host.SetAxis("Mouse X", 5f, 0f);
        Host.Frame();
        Assert.Equal(before, soldier.transform.position);
        Assert.Equal(105f, soldier.transform.eulerAngles.y, 1);
        Host.PressKey("return", 0f);
        Host.Frame();
        Hold("Vertical", 1f, 0.5f);
        Assert.NotEqual(before, soldier.transform.position);

        // Escape frees the cursor, and a left click locks it again.
        Host.PressKey("escape", 0f);
        Host.Frame();
        Assert.False(Screen.lockCursor);
        Host.PressKey("mouse 0", 0f);
        Host.Frame();
        Assert.True(Screen.lockCursor);
    }

    [Fact]
    public void S2_ShotsHitAtTheRateSpendAmmoWithTracerAndSoundAndTheSniperZooms()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29102);
        Switch(NetworkFPSPlayerScript.Weapon.AssaultRifle);
        DamageReceiver enemy = Target(Team.Blue, 20f);
        Host.Log.Clear();
        Host.PressKey("mouse 0", 0.5f);
        Host.Run(0.5f);
        Host.Frame();
        // 0.1 s apart: 5 shots of 8 in half a second.
        Assert.Equal(960f, enemy.GetHealth());
        Assert.Equal(55, Soldier().GetAmmoCount());
        Assert.True(Play.Shows("55"), GUIRecorder.Describe());
        Assert.Equal(5, Host.Log.Count(l => l == "sound: AssaultRifleShot"));
        Assert.Contains(Host.SceneObjects(), o => o.name.StartsWith("AssaultRifleTracer"));

        Switch(NetworkFPSPlayerScript.Weapon.Sniper);
        Camera camera = Soldier().transform.Find("PlayerCamera").GetComponent<Camera>();
        // The right button switches between zoomed and normal view: field of view 20, then back to
        // 60.
        Host.PressKey("mouse 1", 0f);
        Host.Frame();
        Assert.Equal(20f, camera.fieldOfView);
        Host.PressKey("mouse 1", 0f);
        Host.Frame();
        Assert.Equal(60f, camera.fieldOfView);
    }

    [Fact]
    public void DamageFallsFromFullAt50ToItsMinimumAt100AndNotOnFriends()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29103);
        Switch(NetworkFPSPlayerScript.Weapon.AssaultRifle);
        // The expected values fit a linear fall between 50 and 100. At 40 a hit does the full 8.
        // At 75, halfway, it does 8 − 0.5 × 4 = 6. At 150 it stays at the minimum of 4.
        float[] expected = { 8f, 6f, 4f };
        float[] distances = { 40f, 75f, 150f };
        for (int i = 0; i < 3; i++)
        {
            DamageReceiver enemy = Target(Team.Blue, distances[i]);
            Shoot();
            Assert.Equal(1000f - expected[i], enemy.GetHealth(), 3);
            // Each target is destroyed before the next is placed, so later shots cannot hit an
            // earlier one.
            UnityEngine.Object.Destroy(enemy.gameObject);
            Host.Frame();
        }
        DamageReceiver friend = Target(Team.Red, 10f);
        Shoot();
        // A red target in front of a red soldier takes no damage.
        Assert.Equal(1000f, friend.GetHealth());
    }

    [Fact]
    public void AWeaponAtZeroAmmoDoesNotFire()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29104);
        Switch(NetworkFPSPlayerScript.Weapon.RocketLauncher);
        DamageReceiver enemy = Target(Team.Blue, 10f);
        // The button is held for 6 s, long enough to use up the ammo. The health check expects
        // exactly five hits of 40, so no shot is fired once the ammo reaches 0.
        Host.PressKey("mouse 0", 6f);
        Host.Run(6f);
        Assert.Equal(0, Soldier().GetAmmoCount());
        Assert.Equal(1000f - 5 * 40f, enemy.GetHealth());
    }

    [Fact]
    public void S3_WeaponChangeDamageAndSpeedBoostsThenARespawnClearsThem()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29105);
        NetworkFPSPlayerScript soldier = Soldier();
        // A damage boost running when a weapon is first picked up keeps on.
        UseItem(1001, false);
        // The test expects the soldier to still hold the pistol right after the premium item is
        // used. 1.1 s later, another weapon is held with premium ammo and double the premium
        // damage.
        UseItem(1003, true);
        Assert.Equal(NetworkFPSPlayerScript.Weapon.Pistol, soldier.GetCurrentWeaponEnum());
        Host.Run(1.1f);
        Network_Weapon gun = Weapon(soldier);
        Assert.NotEqual(NetworkFPSPlayerScript.Weapon.Pistol, soldier.GetCurrentWeaponEnum());
        Assert.True(gun.IsPremium());
        Assert.Equal(gun.totalAmmoPremium, soldier.GetAmmoCount());
        Assert.Equal(gun.damagePremium * 2f, gun.GetDamagePerShot());

        UseItem(1002, false);
        Vector3 before = soldier.transform.position;
        Hold("Vertical", 1f, 0.5f);
        // With the second item running, half a second forward covers about 6 units, twice the 3
        // measured after respawning.
        Assert.Equal(6f, Vector3.Distance(before, soldier.transform.position), 1);

        // Setting health to 0 kills the soldier. The respawn is expected to give back the pistol,
        // a damage multiplier of 1 and normal speed.
        soldier.GetComponent<DamageReceiver>().SetHealth(0, new DamageReceiverComponent.DamageInfo());
        Host.Run(soldier.GetComponent<Network_RespawnableObject>().respawnDelay + 0.1f);
        Assert.Equal(NetworkFPSPlayerScript.Weapon.Pistol, soldier.GetCurrentWeaponEnum());
        Assert.Equal(1f, Weapon(soldier).GetDamageMultiplier());
        before = soldier.transform.position;
        Hold("Vertical", 1f, 0.5f);
        Assert.Equal(3f, Vector3.Distance(before, soldier.transform.position), 1);
    }

    [Fact]
    public void BoostsRunOut()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29106);
        NetworkFPSPlayerScript soldier = Soldier();
        Network_Weapon pistol = Weapon(soldier);
        UseItem(1001, false);
        UseItem(1002, false);
        Host.Log.Clear();
        // After 20.1 s both boosts are over. The pistol is back to its base damage, the end sound
        // has played, and sideways speed is back to 3 units in half a second.
        Host.Run(20.1f);
        Assert.Equal(pistol.damage, pistol.GetDamagePerShot());
        Assert.Contains("sound: EndDamageBoost", Host.Log);
        Vector3 before = soldier.transform.position;
        Hold("Horizontal", 1f, 0.5f);
        Assert.Equal(3f, Vector3.Distance(before, soldier.transform.position), 1);
    }

    [Fact]
    public void ASecondDamageBoostRunsItsFullTime()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29113);
        Network_Weapon pistol = Weapon(Soldier());
        UseItem(1001, false);
        Host.Run(10f);
        // A second boost used 10 s into the first still doubles the damage 10 s later, when the
        // first alone would have ended. The end sound has not played yet.
        UseItem(1001, false);
        Host.Log.Clear();
        Host.Run(10f);
        Assert.Equal(pistol.damage * 2f, pistol.GetDamagePerShot());
        Assert.DoesNotContain("sound: EndDamageBoost", Host.Log);
    }

    [Fact]
    public void S4_LevelRisesWithKillsFallsOnRespawnWithin1To10OnPlateAndHUD()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29107);
        NetworkFPSPlayerScript soldier = Soldier();
        // Three kills, one of them friendly, take the level from 1 to 4. The level is also shown
        // on the name plate and the HUD.
        soldier.OnKilledObject(KillableObjectType.EnemyTurret);
        soldier.OnKilledObject(KillableObjectType.EnemyFPS);
        soldier.OnKilledObject(KillableObjectType.FriendlyFPS);
        Host.Frame();
        Assert.Equal(4, soldier.GetLevel());
        Assert.Equal("4", soldier.GetPlayerNamePlateData());
        Assert.True(Play.Shows("4"), GUIRecorder.Describe());
        for (int i = 0; i < 5; i++)
            soldier.OnKilledObject(KillableObjectType.EnemyRacer);
        // Five more kills would take the level beyond 10, but it is expected to stop at 10.
        Assert.Equal(10, soldier.GetLevel());
        soldier.GetComponent<DamageReceiver>().SetHealth(0, new DamageReceiverComponent.DamageInfo());
        Host.Run(soldier.GetComponent<Network_RespawnableObject>().respawnDelay + 0.1f);
        // Each respawn takes 3 levels: 10 to 7, then 4, then 1. The third respawn still leaves the
        // level at 1.
        Assert.Equal(7, soldier.GetLevel());
        for (int i = 0; i < 3; i++)
        {
            soldier.GetComponent<DamageReceiver>().SetHealth(0, new DamageReceiverComponent.DamageInfo());
            Host.Run(soldier.GetComponent<Network_RespawnableObject>().respawnDelay + 0.1f);
        }
        Assert.Equal(1, soldier.GetLevel());
    }

    [Fact]
    public void S5_S8_AChargeFromTheChargePointScoresAtTheEnemyGeneratorShownOnTheHUD()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29108);
        NetworkFPSPlayerScript soldier = Soldier();
        Assert.True(Play.Shows("100") && Play.Shows("Pistol") && Play.Shows("SoldierChargeOff_Red") && Play.Shows("SoldierRadar") && !Play.Shows("MiniMapBlue"), GUIRecorder.Describe());
        // About 1.4 s to the right brings the soldier to the charge point. The HUD's charge icon
        // and the blue marker on the minimap change one frame later.
        Hold("Horizontal", 1f, 1.4f);
        Assert.True(soldier.HasCharge());
        Host.Frame();
        Assert.True(Play.Shows("SoldierChargeOn_Red") && Play.Shows("MiniMapBlue"), GUIRecorder.Describe());
        // The own generator takes no charge.
        soldier.transform.position = new Vector3(-60f, 1f, 0f);
        Host.Frame();
        Assert.True(soldier.HasCharge());
        // From x 50, walking forward 1.2 s reaches the enemy generator. The charge is spent there,
        // with sound and lightning expected.
        soldier.transform.position = new Vector3(50f, 1f, 0f);
        Host.Log.Clear();
        Hold("Vertical", 1f, 1.2f);
        Assert.False(soldier.HasCharge());
        Host.Run(0.5f);
        Assert.Equal(575f / 500f, GameObject.Find("Generalscripts").GetComponent<NetworkScoreBoard>().GetTeamPercentage(Team.Red), 3);
        Assert.Contains("sound: SoldierLightning", Host.Log);
        Assert.Contains(Host.SceneObjects(), o => o.name.StartsWith("LightningRed"));
    }

    [Fact]
    public void S6_TheJumpPadFliesTheSoldierAndThePlatformRisesWhileItStandsOnTheTrigger()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29109);
        NetworkFPSPlayerScript soldier = Soldier();
        // Walking left onto the jump pad and waiting 2 s lands the soldier within 1.1 units of the
        // pad's end point.
        Hold("Horizontal", -1f, 1.4f);
        Host.Run(2f);
        Assert.True(Near(SoldierLevel.JumpPadEnd, soldier.transform.position), soldier.transform.position.ToString());

        soldier.transform.position = GameLevel.RedSpawn;
        Transform platform = GameObject.Find("MovingPlatform").transform;
        // While the soldier stands on the trigger, the platform rises to its end position. After
        // the soldier walks off, it is back at the start 2.1 s later.
        Hold("Vertical", -1f, 1.4f);
        Host.Run(2f);
        Assert.True(Near(SoldierLevel.PlatformEnd, platform.position), platform.position.ToString());
        Hold("Vertical", 1f, 1f);
        Host.Run(2.1f);
        Assert.True(Near(SoldierLevel.PlatformStart, platform.position), platform.position.ToString());
    }

    [Fact]
    public void S10_AnActiveTurretShootsTheNearestVisibleEnemyAndCreditsItsKiller()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29110);
        NetworkFPSPlayerScript soldier = Soldier();
        Network_SentryGunAI turret = GameObject.Find("HackerNode_BlueBase").GetComponentInChildren<Network_SentryGunAI>();
        // The turret is set to blue and activated at level 1. The red soldier, placed 20 units
        // south of it, must lose health within 8 s.
        turret.SetTeam(Team.Blue);
        turret.UnlockAndActivateForTeam(Team.Blue);
        turret.RecalculateTurretStats(1, null);
        soldier.transform.position = turret.transform.position + new Vector3(0f, 1f, -20f);
        soldier.transform.rotation = Quaternion.identity;
        Host.Run(8f);
        Assert.True(soldier.hp.GetHealth() < 100f, "the turret did not shoot: " + soldier.hp.GetHealth());

        // Damage sent with the soldier's own node as its source switches the turret off and raises
        // the soldier from level 1 to 2.
        turret.hp.SendMessage("ReceiveDamage", new DamageReceiverComponent.DamageInfo(1000f, Me()));
        Host.Frame();
        Assert.False(turret.IsActive());
        Assert.Equal(2, soldier.GetLevel());
    }

    [Fact]
    public void S7_TheSoldierBoardsAFriendlyCarHiddenAndGetsOffWhenTheCarDies()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29111);
        NetworkFPSPlayerScript soldier = Soldier();
        GameObject prefab = GameObject.Find("Generalscripts").GetComponent<NetworkMainGameStart>().pilotPrefab;
        // The car is placed 5 units east of the spawn and one lower, in the soldier's path when it
        // walks forward.
        GameObject car = (GameObject)UnityEngine.Object.Instantiate(prefab, GameLevel.RedSpawn + new Vector3(5f, -1f, 0f), Quaternion.identity);
        car.GetComponent<NetworkRacerPlayerScript>().team = Team.Red;
        Host.Frame();
        Hold("Vertical", 1f, 1f);
        Assert.True(soldier.isPassenger);
        Assert.Same(car.transform, soldier.transform.root);
        Assert.True(car.GetComponent<NetworkRacerPlayerScript>().isCarFull);
        Assert.True(car.GetComponentInChildren<PassengerTurretControlScript>().enabled);
        // On board, the soldier's model renderers are off, the car is marked full and its
        // passenger turret is enabled.
        Assert.All(soldier.transform.Find("Model").GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
        car.transform.position += new Vector3(10f, 0f, 0f);
        Hold("Vertical", 1f, 0.5f);
        // After the car is moved 10 units, the soldier is expected about 1 unit above it. Holding
        // forward meanwhile does not take it off the car.
        Assert.True(Near(car.transform.position + new Vector3(0f, 1f, 0f), soldier.transform.position), soldier.transform.position.ToString());

        // The soldier is expected to leave the car with no parent and to walk again.
        soldier.DeathFromCar();
        Host.Frame();
        Assert.False(soldier.isPassenger);
        Assert.Null(soldier.transform.parent);
        Vector3 before = soldier.transform.position;
        Hold("Horizontal", 1f, 0.5f);
        Assert.NotEqual(before, soldier.transform.position);
    }

    [Fact]
    public void S9_TheTutorialStartsAtStep0WithTheHUDsOffAndItsTriggersStepInOrder()
    {
        Host.Reset();
        Scenes.RegisterAll();
        PlayerPrefs.SetString("playerName", "Alice");
        Network.InitializeServer(1, 29112, false);
        Host.LoadScene("Tutorial_Soldier_Lobby");
        // Two frames are run before the tutorial's state is read.
        Host.Frame();
        Host.Frame();
        TutorialManager tutorial = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
        Assert.Equal(0, tutorial._state);
        Assert.Equal("Use A S W D to move around.", tutorial._instructions.text);
        Assert.True(Near(Tutorial_Soldier_Lobby.Spawn, Soldier().transform.position));
        Assert.False(Play.Shows("Pistol") || Play.Shows("SoldierRadar") || Play.Shows("ItemBarRed"), GUIRecorder.Describe());

        // Walking left alone does not advance step 0. Right and then forward take it to step 1
        // with the next instruction.
        Hold("Horizontal", -1f, 1f);
        Assert.Equal(0, tutorial._state);
        Hold("Horizontal", 1f, 1f);
        Hold("Vertical", 1f, 1f);
        Assert.Equal(1, tutorial._state);
        Assert.Equal("Use your mouse to look around.", tutorial._instructions.text);
    }
}
