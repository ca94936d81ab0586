// The game level (G1-G8): played as the host from the lobby (Play.StartGame), then the rules the jobs
// rest on: the zero-sum score and its end, the stat tracker, the inventory, damage and death.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the game level and of the rules under it. Most tests start a hosted game with
/// Play.StartGame, each with its own team, mode and port. They then drive time with Host.Frame or
/// Host.Run and read the result from the scene, the component state, Host.Log, or the GUI through
/// GUIRecorder and Play.Shows. The helpers find the local player, its connection node and the
/// scoreboard, and Hit delivers damage and then advances one frame. A few tests build a
/// NetworkStatTracker directly or load a level with no network. Dispose disconnects after every
/// test, so each game starts from no connection.
/// </summary>
public class GameLevelTests : IDisposable
{
    public void Dispose()
    {
        // xUnit disposes the test-class instance after each test, so this runs after every test,
        // including ones that never connected.
        Network.Disconnect();
    }

    static GameObject Player()
    {
        // The GameModePlayer tag is tried first and the PuzzlePlayer tag second. If neither object
        // exists, the result is null and callers fail on their first member access.
        return GameObject.FindWithTag("GameModePlayer") ?? GameObject.FindWithTag("PuzzlePlayer");
    }

    static NetworkPlayerNode Me()
    {
        // This is the node of the local connection; tests read its stats string and the player
        // script it points at.
        return Find<NetworkPlayerConnectionInfo>().currentPlayerNode;
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        // This returns the first loaded object of type T, or null when there is none, which the
        // cast passes through.
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    static NetworkScoreBoard Score()
    {
        // GameObject.Find returns null when no object has this name, so GetComponent would then
        // throw.
        return GameObject.Find("Generalscripts").GetComponent<NetworkScoreBoard>();
    }

    static void Hit(GameObject target, float damage, NetworkPlayerNode dealer)
    {
        // SendMessage calls ReceiveDamage on each component of the target that defines it. A null
        // dealer is damage with no known source.
        target.SendMessage("ReceiveDamage", new DamageReceiverComponent.DamageInfo(damage, dealer));
        // One frame lets death, kill texts and GUI changes appear before the caller asserts.
        Host.Frame();
    }

    static bool Near(Vector3 a, Vector3 b)
    {
        // A half-unit tolerance, since the player may settle slightly off the spawn point.
        return Vector3.Distance(a, b) < 0.5f;
    }

    // A teammate beside the player: a copy of the level's soldier prefab that this process does not own.
    static NetworkPlayerScript Teammate(string name, Vector3 offset)
    {
        GameObject prefab = GameObject.Find("Generalscripts").GetComponent<NetworkMainGameStart>().soldierPrefab;
        // The offset sets the teammate's distance from the player; the healing test uses 2 units.
        GameObject mate = (GameObject)UnityEngine.Object.Instantiate(prefab, Player().transform.position + offset, Quaternion.identity);
        NetworkPlayerScript script = mate.GetComponent<NetworkPlayerScript>();
        // The team is always Red, so every caller starts as Red.
        script.team = Team.Red;
        script.thisName = name;
        // One frame lets the new object's Start and first Update run before the caller uses it.
        Host.Frame();
        return script;
    }

    [Fact]
    public void G1_PlayerSpawnsAtItsTeamsSpawnPointAndPlayStarts()
    {
        Play.StartGame(Team.Blue, GameMode.FPS, 29001);
        GameObject player = Player();
        Assert.NotNull(player.GetComponent<NetworkFPSPlayerScript>());
        Assert.True(Near(GameLevel.BlueSpawn, player.transform.position), player.transform.position.ToString());
        Assert.Equal(Team.Blue, player.GetComponent<NetworkPlayerScript>().team);
        Assert.True(player.GetComponent<NetworkPlayerScript>().localPlayer);
        // Once a local player exists, the level's own camera object is gone.
        Assert.Null(GameObject.Find("LevelCamera"));
        // Same checks reference identity: the node must point at this exact script instance.
        Assert.Same(player.GetComponent<NetworkPlayerScript>(), Me().playerScript);
    }

    [Fact]
    public void G2_PointsMoveFromOneTeamToTheOtherWithBarTextAndLights()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29002);
        // The score is zero-sum: 100 earned by Red moves the scores from 500/500 to 600/400. The
        // shares are score/500, so 1.2 and 0.8.
        Score().EarnTeamPoints(Team.Red, 100);
        Host.Run(0.5f);
        Assert.Equal(1.2f, Score().GetTeamPercentage(Team.Red), 3);
        Assert.Equal(0.8f, Score().GetTeamPercentage(Team.Blue), 3);
        Assert.True(Play.Shows("+100 Alice"), GUIRecorder.Describe());
        // The bar width and the lights are checked only after 12 s of frames.
        Host.Run(12f);
        Assert.Equal(720f, GUIRecorder.Controls.Single(c => c.Text == "RedEnergyBar").Rect.width, 0);
        Assert.Equal(1.2f, GameObject.Find("RedGenerator").GetComponentInChildren<Light>().intensity, 3);
        Assert.Equal(0.8f, GameObject.Find("BlueGenerator").GetComponentInChildren<Light>().intensity, 3);
    }

    // Another peer's score message moves the team shares that the generator lights follow.
    [Fact]
    public void G2_AScoreMessageFromAnotherPeerMovesTheTeamShares()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29013);
        // RPCMode.All also runs the call on this peer, so the host applies 600/400 as another
        // peer's message would.
        Score().networkView.RPC("RPCUpdatePointScore", RPCMode.All, 600, 400);
        Host.Frame();
        Assert.Equal(1.2f, Score().GetTeamPercentage(Team.Red), 3);
        Assert.Equal(0.8f, GameObject.Find("BlueGenerator").GetComponentInChildren<Light>().intensity, 3);
    }

    [Fact]
    public void G3_TeamAtZeroLosesTheBoardShowsStatsAndWinnerThenTheLobby()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29003);
        Score().EarnTeamPoints(Team.Blue, 499);
        // 499 leaves Red at 1 point, so the game is not over yet; the next point brings Red to
        // zero.
        Assert.False(Score().IsGameOver());
        Score().EarnTeamPoints(Team.Blue, 1);
        Assert.True(Score().IsGameOver());
        Score().EarnTeamPoints(Team.Red, 100);
        // After the game ends, points no longer move: Blue keeps its 2.0 share (1000/500) despite
        // Red's 100.
        Assert.Equal(2f, Score().GetTeamPercentage(Team.Blue), 3);
        Host.Run(1.5f);
        Assert.True(Play.Shows("Blue team wins!"), GUIRecorder.Describe());
        // The end board lists a Points stat row.
        Assert.True(Play.Shows("Points") && Play.Shows("500 *"), GUIRecorder.Describe());
        Play.Click("Back to Lobby");
        Host.Run(0.1f);
        Assert.Equal("Scene2_TeamModeSelect", Host.Scene);
        // Back in the lobby, the local node's stats read only Deaths:0, since no death happened in
        // this game.
        Assert.Equal("Deaths:0;", Me().DEBUG_GetStats());
    }

    [Fact]
    public void G4_DeathCountsAndRespawnsAtTheTeamSpawnWithFullHealth()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29004);
        GameObject player = Player();
        DamageReceiver hp = player.GetComponent<DamageReceiver>();
        // 30 damage with no dealer takes health from 100 to 70 without a death.
        Hit(player, 30, null);
        Assert.Equal(70f, hp.GetHealth());
        // Moving away from the spawn makes the later position check show a real respawn.
        player.transform.position = new Vector3(0f, 1f, 40f);
        // The lethal hit has the local node as dealer, so the kill message is shown to this
        // player.
        Hit(player, 100, Me());
        Assert.Equal(0f, hp.GetHealth());
        Assert.Contains("Deaths:1;", Me().DEBUG_GetStats());
        Assert.True(Play.Shows("You killed Alice"), GUIRecorder.Describe());
        // The wait is the respawn delay plus 0.1 s, after which health is full again.
        Host.Run(player.GetComponent<Network_RespawnableObject>().respawnDelay + 0.1f);
        Assert.Equal(100f, hp.GetHealth());
        Assert.True(Near(GameLevel.RedSpawn, player.transform.position), player.transform.position.ToString());
    }

    [Fact]
    public void G5_ItemFromABoxFillsTheInventoryAndItsKeyUsesIt()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29005);
        Network_ItemManager items = Find<Network_ItemManager>();
        GameObject box = GameObject.Find("RacerItemBox");
        Vector3 boxAt = box.transform.position;
        // Forward input is held for 3 s, and the loop gives up after 300 frames if slot 0 never
        // fills.
        Host.SetAxis("Vertical", 1f, 3f);
        for (int i = 0; i < 300 && items.redTeamItems[0] == null; i++)
            Host.Frame();
        Assert.NotNull(items.redTeamItems[0]);
        string name = Find<StaticItemList>().GetItemByID(items.redTeamItems[0].itemID).itemName;
        Assert.True(Play.Shows("Alice collected Item " + name), GUIRecorder.Describe());
        // A picked-up box moves away from its place and, as checked below, returns after 10 s.
        Assert.NotEqual(boxAt, box.transform.position);
        // Key 1 uses slot 0; two frames pass before the slot is checked.
        Host.PressKey("1", 0);
        Host.Frame();
        Host.Frame();
        Assert.Null(items.redTeamItems[0]);
        Assert.True(Play.Shows("Alice used Item " + name), GUIRecorder.Describe());
        Host.Run(10f);
        Assert.Equal(boxAt, box.transform.position);
    }

    [Fact]
    public void G6_ATeammateWithAHealingSenderHealsByDistance()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29006);
        DamageReceiver hp = Player().GetComponent<DamageReceiver>();
        Teammate("Bob", new Vector3(0f, 0f, 2f));
        // 50 damage leaves 50 HP. One second of healing at 16 a second gives 66, inside 64 to 67,
        // which allows for frame timing.
        Hit(Player(), 50, null);
        Host.Run(1f);
        // 20 HP a second less 2 per unit away: 16 a second at 2 units.
        Assert.InRange(hp.GetHealth(), 64f, 67f);
    }

    [Fact]
    public void G6_TheHackersTestKeyHealsTeammatesBy15()
    {
        Play.StartGame(Team.Red, GameMode.Puzzle, 29009);
        // At 50 units the distance falloff of the test above leaves no healing, so 50 + 15 = 65
        // comes from the key.
        NetworkPlayerScript bob = Teammate("Bob", new Vector3(0f, 0f, 50f));
        Hit(bob.gameObject, 50, null);
        Host.PressKey("t", 0);
        Host.Frame();
        Assert.Equal(65f, bob.hp.GetHealth());
    }

    [Fact]
    public void G7_NamePlatesAndTimedTextsShowAndExpire()
    {
        Play.StartGame(Team.Red, GameMode.FPS, 29007);
        NetworkPlayerScript bob = Teammate("Bob", new Vector3(0f, 0f, 10f));
        // Placed 10 units ahead and facing the same way, so the name plate is in the player's
        // view.
        bob.transform.rotation = Player().transform.rotation;
        bob.transform.position = Player().transform.position + Player().transform.forward * 10f;
        bob.DisableRemoteComponents(); // as a remote soldier starts up
        bob.PlayerScriptStartup();
        Host.Frame();
        Assert.True(Play.Shows("Bob (Level 1)"), GUIRecorder.Describe());
        NetworkFlyUpText texts = Find<NetworkFlyUpText>();
        texts.RequestFlyUpText("fly", Color.white, true);
        texts.RequestMessageBarText("bar", Color.white, NetworkFlyUpText.MessageType.ItemPickUpEvent, NetworkFlyUpText.FlyUpTextMode.Self);
        texts.RequestCenterMessageText("centre", Color.white, NetworkFlyUpText.MessageType.YouKilledSomeoneEvent, NetworkFlyUpText.FlyUpTextMode.Self);
        Host.Frame();
        Assert.True(Play.Shows("fly") && Play.Shows("bar") && Play.Shows("centre"), GUIRecorder.Describe());
        // After 4.1 s, all three kinds of timed text have expired.
        Host.Run(4.1f);
        Assert.False(Play.Shows("fly") || Play.Shows("bar") || Play.Shows("centre"), GUIRecorder.Describe());
    }

    [Fact]
    public void G8_DebugPanelAddsTheClickedItemToTheTeam()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29008);
        // The debug panel only draws when this flag is set, so one frame is run before clicking.
        Find<Network_DEBUGItemFunctions>().showDEBUGUI = true;
        Host.Frame();
        Play.Click("ItemMissile");
        // 29231 is the missile item; the inventory test below uses the same id.
        Assert.Equal(29231, Find<Network_ItemManager>().redTeamItems[0].itemID);
    }

    [Fact]
    public void StatTrackerAddsKeepsHigherOrLowerOrOverwrites()
    {
        NetworkStatTracker stats = new NetworkStatTracker();
        foreach (int v in new[] { 5, 3, 7 })
        {
            stats.TrackStat("Add", v, NetworkStatTracker.OverwriteCondition.AddToExisting);
            stats.TrackStat("High", v, NetworkStatTracker.OverwriteCondition.OverwriteIfHigher);
            stats.TrackStat("Low", -v, NetworkStatTracker.OverwriteCondition.OverwriteIfLower);
            stats.TrackStat("Last", v, NetworkStatTracker.OverwriteCondition.AlwaysOverwrite);
        }
        // Add sums 5+3+7 = 15. High keeps the max 7, Low keeps the min of -5, -3, -7, which is -7,
        // and Last keeps the final 7. The string lists stats in first-stored order.
        Assert.Equal("Add:15;High:7;Low:-7;Last:7;", stats.DEBUG_GetStats());
    }

    // A stat not yet stored takes the first value whatever the condition.
    [Fact]
    public void StatTrackerStoresTheFirstValueOfAStat()
    {
        NetworkStatTracker stats = new NetworkStatTracker();
        stats.TrackStat("Low", 5, NetworkStatTracker.OverwriteCondition.OverwriteIfLower);
        stats.TrackStat("High", -5, NetworkStatTracker.OverwriteCondition.OverwriteIfHigher);
        Assert.Equal("Low:5;High:-5;", stats.DEBUG_GetStats());
    }

    // Without a network there is no player node: the item bar draws nothing and throws nothing.
    [Fact]
    public void ItemBarInALevelWithoutANetworkThrowsNothing()
    {
        // Loaded without StartGame, so there is no connection and no player node.
        Play.Load("Level-Gauntlet");
        Host.Frame();
        // Passes when no log line mentions the item manager at all.
        Assert.DoesNotContain(Host.Log, l => l.Contains("Network_ItemManager"));
    }

    [Fact]
    public void FullInventoryReplacesItsOldestItem()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29010);
        Network_ItemManager items = Find<Network_ItemManager>();
        // Ten adds of item 7651 all succeed, so the team inventory holds ten items.
        for (int i = 0; i < 10; i++)
        {
            Assert.True(items.AddItem(Team.Red, 7651, false, Me()));
            Host.Frame();
        }
        // An eleventh add returns false yet still lands in slot 0 over the oldest item: nine 7651s
        // remain, and 11 collections are counted.
        Assert.False(items.AddItem(Team.Red, 29231, false, Me()));
        Assert.Equal(29231, items.redTeamItems[0].itemID);
        Assert.Equal(9, items.redTeamItems.Count(i => i.itemID == 7651));
        Assert.Contains("Items Collected:11;", Me().DEBUG_GetStats());
    }

    [Fact]
    public void AnItemForAnotherModeIsGreyAndFailsWithASound()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29011);
        Network_ItemManager items = Find<Network_ItemManager>();
        // Item 1001 is not usable in Racer mode; its icon is drawn grey.
        items.AddItem(Team.Red, 1001, false, Me());
        Host.Frame();
        Assert.True(Play.Shows("ItemDamageBoostGray"), GUIRecorder.Describe());
        Host.PressKey("1", 0);
        Host.Frame();
        Assert.Contains("sound: ItemUseFail", Host.Log);
        // A failed use leaves the item in slot 0.
        Assert.NotNull(items.redTeamItems[0]);
    }

    [Fact]
    public void DamageIsIgnoredWhileInvincibleAndOneDeathALife()
    {
        Play.StartGame(Team.Red, GameMode.Racer, 29012);
        GameObject player = Player();
        DamageReceiver hp = player.GetComponent<DamageReceiver>();
        // The 1 s shield makes the first 40 damage do nothing; after it expires, the same hit
        // takes health to 60.
        hp.ApplyInvincibilityShield(1f);
        Hit(player, 40, null);
        Assert.Equal(100f, hp.GetHealth());
        Host.Run(1f);
        Hit(player, 40, null);
        Assert.Equal(60f, hp.GetHealth());
        // The lethal message is sent with no frame in between, then the second one follows through
        // Hit, so two lethal hits arrive before any frame. The log shows one death, and one death
        // is counted.
        player.SendMessage("ReceiveDamage", new DamageReceiverComponent.DamageInfo(100, null));
        Hit(player, 100, null);
        Assert.Equal(1, Host.Log.Count(l => l == "NetworkPlayerScript OnDeath Called"));
        Assert.Contains("Deaths:1;", Me().DEBUG_GetStats());
    }
}
