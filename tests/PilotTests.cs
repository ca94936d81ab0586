// The pilot (P1-P6, the pilot's side of G4 and G5), played as a red pilot hosting Level-Gauntlet:
// keys drive the car over PilotTrack's course, its checkpoints, charge, speed pad and missile target.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PilotTests : IDisposable
{
    // Above everything on the level: a car put here touches no trigger.
    static readonly Vector3 Away = new Vector3(0f, 60f, -80f);

    public void Dispose()
    {
        // Every test hosts a game through Car, so the session is ended after each one.
        Network.Disconnect();
    }

    static NetworkRacerPlayerScript Car(int port)
    {
        Play.StartGame(Team.Red, GameMode.Racer, port);
        // Single throws unless exactly one racer is the local player, so a missing or doubled
        // spawn fails here.
        return ((NetworkRacerPlayerScript[])UnityEngine.Object.FindObjectsOfType(typeof(NetworkRacerPlayerScript))).Single(r => r.localPlayer);
    }

    static void Hold(string key, float seconds)
    {
        // The key is held for the whole time that is run, so the car acts on it every frame of
        // that span.
        Host.PressKey(key, seconds);
        Host.Run(seconds);
    }

    static void Press(string key)
    {
        Host.PressKey(key, 0f);
        Host.Frame();
    }

    // The text of the HUD label drawn at that point (the prefab's Racer_GUIScript positions).
    static string Hud(float x, float y)
    {
        // Labels are matched by exact position, so a HUD drawn even slightly elsewhere gives null
        // rather than a wrong text.
        GUIRecorder.Control label = GUIRecorder.Controls.FirstOrDefault(c => c.Rect.x == x && c.Rect.y == y);
        return label == null ? null : label.Text;
    }

    static string Speed { get { return Hud(40, 800); } }
    static string Health { get { return Hud(40, 700); } }
    static string Charges { get { return Hud(40, 600); } }
    static string Level { get { return Hud(120, 600); } }

    // Drives the car through these checkpoints, one a frame, leaving each before the next.
    static void Cross(NetworkRacerPlayerScript car, params int[] checkpoints)
    {
        foreach (int n in checkpoints)
        {
            // One frame on the checkpoint and one frame at Away make each checkpoint an entry
            // followed by an exit. Repeating a checkpoint therefore counts as a new crossing.
            car.transform.position = GameObject.Find("Checkpoint" + n).transform.position;
            Host.Frame();
            car.transform.position = Away;
            Host.Frame();
        }
    }

    // Puts the car, without throttle, just before a trigger on the course and lets it coast through
    // at about that speed.
    static void CoastThrough(NetworkRacerPlayerScript car, Vector3 at, float speed)
    {
        // The car starts 2.5 units short of the trigger on the x axis, turned 90° to face +x. At
        // speed 10, the 0.4 s run covers about 4 units, which carries it past the trigger.
        car.transform.position = at - new Vector3(2.5f, 0f, 0f);
        car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        car.rigidbody.velocity = new Vector3(speed, 0f, 0f);
        Host.Run(0.4f);
    }

    static Network_ItemManager Items()
    {
        return (Network_ItemManager)UnityEngine.Object.FindObjectOfType(typeof(Network_ItemManager));
    }

    [Fact]
    public void P1_HoldingWDrivesAndTheHudShowsMph_ADSteer()
    {
        NetworkRacerPlayerScript car = Car(29210);
        // A car that has just spawned reads 0 mph.
        Assert.Equal("0", Speed);

        Hold("w", 1f);
        // The car spawns west of x -15, so passing that line shows it moved.
        Assert.True(car.transform.position.x > -15f, "the car did not move: " + car.transform.position);
        Assert.True(int.Parse(Speed) > 40, "mph " + Speed);

        Hold("a", 0.5f);
        // The car starts facing about 90°. Half a second on "a" turns it about 45° left, and half
        // a second on "d" turns it back.
        Assert.InRange(car.transform.eulerAngles.y, 40f, 50f);
        Hold("d", 0.5f);
        Assert.InRange(car.transform.eulerAngles.y, 85f, 95f);
    }

    [Fact]
    public void P2_ADrivenLapRaisesTheLevel_DrivingBackWarns()
    {
        NetworkRacerPlayerScript car = Car(29211);
        // The level starts at 1 and is expected to rise by one for each lap driven in order.
        Assert.Equal("1", Level);

        // East past both start lines, north, west, south and east over the red start line again.
        Hold("w", 2.6f);
        Hold("a", 1f);
        Hold("w", 0.5f);
        Hold("a", 1f);
        Hold("w", 3f);
        Hold("a", 1f);
        Hold("w", 0.5f);
        Hold("a", 1f);
        Hold("w", 2f);
        Assert.Equal(2, car.GetLevel());
        Assert.Equal("2", Level);
        Assert.False(Play.Shows("PilotWrongway"));

        // A U-turn to the south, where no checkpoint lies, leaves the red start line's heading.
        Hold("d", 2f);
        Assert.True(Play.Shows("PilotWrongway"), GUIRecorder.Describe());
    }

    [Fact]
    public void Laps_CountOnlyCheckpointsInOrder_AndStopAtLevel10()
    {
        NetworkRacerPlayerScript car = Car(29212);

        // Checkpoint 3 is skipped here, so this loop does not raise the level.
        Cross(car, 2, 4, 5, 6, 1, 2);
        Assert.Equal(1, car.GetLevel());
        // Here checkpoint 3 is passed before 4, 5, 6 and 1, so crossing 2 closes a lap and the
        // level becomes 2.
        Cross(car, 3, 4, 5, 6, 1, 2);
        Assert.Equal(2, car.GetLevel());
        // The blue start line is only a checkpoint for a red car.
        Cross(car, 3, 4, 5, 6, 1, 3);
        Assert.Equal(2, car.GetLevel());

        // Ten more ordered laps would take the level from 2 to 12, but it is expected to stay at
        // 10.
        for (int lap = 0; lap < 10; lap++)
            Cross(car, 4, 5, 6, 1, 2, 3);
        Assert.Equal(10, car.GetLevel());
        Assert.Equal("10", Level);
    }

    [Fact]
    public void P3_AChargeDrivenThroughScoresAtTheEnemyGenerator()
    {
        NetworkRacerPlayerScript car = Car(29213);
        NetworkScoreBoard score = (NetworkScoreBoard)UnityEngine.Object.FindObjectOfType(typeof(NetworkScoreBoard));

        Hold("w", 1.8f);
        // About 1.8 s of driving east picks up one charge without scoring yet.
        Assert.Equal("1", Charges);
        Assert.Contains("sound: ChargeCollect", Host.Log);
        Assert.Equal(0, score.totalScoreEarned);

        Hold("w", 1.5f);
        // Driving on into the enemy generator scores 10 for one charge at level 1. That matches
        // the formula used below: 1 × (10 + 1.2 × 0).
        Assert.Equal(10, score.totalScoreEarned);
        Assert.Equal("0", Charges);
        Assert.Contains("sound: PilotLightning", Host.Log);
    }

    [Fact]
    public void Charges_StopAt10_AndScoreCeilOfChargesTimesLevelMultiplier()
    {
        NetworkRacerPlayerScript car = Car(29214);
        Racer_ChargeCounter counter = car.GetComponent<Racer_ChargeCounter>();
        NetworkScoreBoard score = (NetworkScoreBoard)UnityEngine.Object.FindObjectOfType(typeof(NetworkScoreBoard));

        // Eleven pickups leave 10 charges, so the count is capped.
        for (int i = 0; i < 11; i++)
            counter.PickupCharge();
        Assert.Equal(10, counter.GetNumCharges());

        counter.ResetChargeCounter();
        for (int i = 0; i < 3; i++)
            counter.PickupCharge();
        Cross(car, 3, 4, 5, 6, 1, 2);
        Assert.Equal(2, car.GetLevel());
        // Moving the car straight onto the enemy generator delivers the three charges at level 2.
        car.transform.position = GameObject.Find("BlueGenerator").transform.position;
        Host.Frame();
        // 3 x (10 + 1.2 x 1) = 33.6
        Assert.Equal(34, score.totalScoreEarned);

        // The own generator takes nothing.
        counter.PickupCharge();
        car.transform.position = GameObject.Find("RedGenerator").transform.position;
        Host.Frame();
        // The charge picked up just before is still held after touching the red generator.
        Assert.Equal(1, counter.GetNumCharges());
    }

    [Fact]
    public void P4_QFiresAMissileAtTheTarget_EShields_SpaceAndThePadBoost()
    {
        NetworkRacerPlayerScript car = Car(29215);
        Network_ItemManager items = Items();
        NetworkPlayerNode node = car.GetPlayerNode();
        DamageReceiver target = GameObject.Find("MissileTarget").GetComponent<DamageReceiver>();
        // The launcher lists its targets 5 s after the car appears.
        Host.Run(5f);
        Press("q");
        // With no item held, q only plays the failure sound.
        Assert.Contains("sound: ItemUseFail", Host.Log);

        items.AddItem(Team.Red, 29231, false, node);
        Press("q");
        Host.Run(2f);
        // One missile takes the target to 40. The second missile, fired below, brings it to 0.
        Assert.Equal(40f, target.GetHealth());
        Assert.Contains("Alice used Item Missile", GUIRecorder.Controls.Select(c => c.Text));

        DamageReceiver health = car.GetComponent<DamageReceiver>();
        items.AddItem(Team.Red, 7651, false, node);
        // The shield item makes the car invincible and shows its shield for less than 5 s.
        Press("e");
        Assert.True(health.IsInvincible());
        Assert.True(car.shield.renderer.enabled);
        Host.Run(5f);
        Assert.False(health.IsInvincible());
        Assert.False(car.shield.renderer.enabled);

        // Driving away at top speed, the car fires through itself at the target behind it.
        car.transform.position = target.transform.position - new Vector3(0f, 0f, 30f);
        car.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        // The car is placed 30 units south of the target, facing south at top speed, so the target
        // lies behind it. The health check expects the car to take no damage from its own missile.
        car.rigidbody.velocity = car.transform.forward * car.GetMaxSpeed();
        items.AddItem(Team.Red, 29231, false, node);
        Press("q");
        Hold("w", 2f);
        Assert.Equal(100f, health.GetHealth());
        Assert.Equal(0f, target.GetHealth());

        items.AddItem(Team.Red, 31802, false, node);
        Hold("w", 3f);
        Press("space");
        Hold("w", 0.5f);
        // After the space press, the car is expected to exceed its normal top speed.
        Assert.True(car.GetCurrentSpeed() > car.GetMaxSpeed(), "speed " + car.GetCurrentSpeed());

        Host.Run(2f);
        // The car enters the pad at 10 and must leave faster than that.
        CoastThrough(car, GameObject.Find("SpeedBoostPad").transform.position, 10f);
        Assert.True(car.GetCurrentSpeed() > 10f, "speed " + car.GetCurrentSpeed());
    }

    [Fact]
    public void PilotItemBox_GivesPremiumFromAThirdOfTopSpeed()
    {
        NetworkRacerPlayerScript car = Car(29216);
        Network_ItemManager items = Items();
        Vector3 box = GameObject.Find("RacerItemBox").transform.position;

        // A third of 40 is 13.3.
        CoastThrough(car, box, 12.5f);
        Assert.False(items.redTeamItems[0].isPremium);
        // 10 s pass before the second pass. The new item lands at index 1, so the first item stays
        // where it was.
        Host.Run(10f);
        CoastThrough(car, box, 14f);
        Assert.True(items.redTeamItems[1].isPremium);
        // A lone pilot gets a pilot's item from the box for hackers.
        Assert.Contains(items.redTeamItems[1].itemID, new[] { 29231, 7651, 31802 });
    }

    [Fact]
    public void P5_KDestroysTheCar_ItRespawnsShieldedWith3LapsFewerAndNoCharges()
    {
        NetworkRacerPlayerScript car = Car(29217);
        Racer_ChargeCounter counter = car.GetComponent<Racer_ChargeCounter>();
        // Four ordered laps take the level from 1 to 5.
        for (int lap = 0; lap < 4; lap++)
            Cross(car, 3, 4, 5, 6, 1, 2);
        counter.PickupCharge();
        counter.PickupCharge();
        Assert.Equal(5, car.GetLevel());

        Press("k");
        Vector3 wreck = car.transform.position;
        Hold("w", 1f);
        // The wreck is expected to stay in place even while w is held.
        Assert.Equal(wreck, car.transform.position);
        Assert.Equal("0", Health);
        // Destruction takes 3 levels (5 to 2), clears every charge and adds a death to the stats.
        Assert.Equal(2, car.GetLevel());
        Assert.Equal(0, counter.GetNumCharges());
        Assert.Contains("Deaths:1;", car.GetPlayerNode().DEBUG_GetStats());
        Host.Run(3.1f);
        // After 3.1 s the car is back at the red spawn with full health and invincible.
        Assert.Equal(GameLevel.RedSpawn, car.transform.position);
        Assert.Equal("100", Health);
        Assert.True(car.GetComponent<DamageReceiver>().IsInvincible());

        // Fewer laps than 3 leave none.
        Cross(car, 3, 4, 5, 6, 1, 2);
        Host.Run(2f);
        Press("k");
        // One lap after respawning raises the level from 2 to 3. A second destruction is expected
        // to leave it at 1, not 0.
        Assert.Equal(1, car.GetLevel());
    }

    [Fact]
    public void P5_RammingAnEnemySoldierDamagesItBySpeed()
    {
        NetworkRacerPlayerScript car = Car(29219);
        NetworkMainGameStart start = (NetworkMainGameStart)UnityEngine.Object.FindObjectOfType(typeof(NetworkMainGameStart));
        Vector3 at = new Vector3(0f, 1f, -20f);
        GameObject soldier = (GameObject)UnityEngine.Object.Instantiate(start.soldierPrefab, at, Quaternion.identity);
        // The soldier is set to blue so it counts as an enemy of the red car.
        soldier.GetComponent<NetworkFPSPlayerScript>().team = Team.Blue;
        Host.Frame();

        CoastThrough(car, at, 20f);
        // After a hit at speed 20, the soldier's health is expected to be about 80.
        Assert.InRange(soldier.GetComponent<DamageReceiver>().GetHealth(), 79f, 81f);
    }

    [Fact]
    public void CarGun_PlayedBackwardsRetractsFromWhereItStands()
    {
        RacerAnimationControllerScript anim = Car(29220).GetComponentInChildren<RacerAnimationControllerScript>();
        // Half out, the gun goes back from there, not from the clip's start (where it would end at once).
        anim.animation["carGun"].time = 0.5f;
        anim.PlayCarGun(false);
        Assert.Equal(0.5f, anim.animation["carGun"].time);
        // Playing the clip backwards keeps the time at 0.5 and sets the speed to -2 instead of
        // restarting the clip.
        Assert.Equal(-2f, anim.animation["carGun"].speed);
    }

    [Fact]
    public void P6_HudShowsLevelChargesHealthSpeedMinimap_AndADamageOverlay()
    {
        NetworkRacerPlayerScript car = Car(29218);
        Assert.Equal("1", Level);
        Assert.Equal("0", Charges);
        Assert.Equal("100", Health);
        Assert.Equal("0", Speed);
        Assert.True(Play.Shows("MiniMap") && Play.Shows("PilotIconLocal"), GUIRecorder.Describe());

        car.SendMessage("ReceiveDamage", new DamageReceiverComponent.DamageInfo(20f, null));
        Host.Frame();
        // 20 damage takes health from 100 to 80 and shows the overlay. The overlay is expected to
        // be gone 1.1 s later.
        Assert.Equal("80", Health);
        Assert.True(Play.Shows("LargeDamageOverlayStyle"), GUIRecorder.Describe());
        Host.Run(1.1f);
        Assert.False(Play.Shows("LargeDamageOverlayStyle"));
    }

    [Fact]
    public void P6_TheMinimapDropsAFlagThatIsDestroyed()
    {
        Car(29221);
        GameObject flag = new GameObject("Flag");
        flag.AddComponent<MiniMapElement>().justAFlag = true;
        Host.Frame();
        // A new flag appears on the minimap within one frame. The test then expects it to be gone
        // one frame after the flag is destroyed.
        Assert.True(Play.Shows("MiniMapFlag"), GUIRecorder.Describe());

        UnityEngine.Object.DestroyImmediate(flag);
        Host.Frame();
        Assert.False(Play.Shows("MiniMapFlag"), GUIRecorder.Describe());
    }
}
