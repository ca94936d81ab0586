// The hacker (H1-H9, the hacker's side of G4 and G5), played as the host through the hacker's GUI:
// the node legend, the jewel board and the HUD; then the rules the jobs rest on: each state's answer
// to the events, the run finder and the undone swap.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the hacker, who plays in Puzzle mode through an IMGUI screen. Hacker starts a game and
/// waits for the map. Legend finds a node's 32-pixel map control by projecting the node through the
/// minimap camera: a Button can be logged into and a Box cannot. Board reads the 8×8 jewel grid
/// back from button rectangles drawn from (60, 330) in 64-pixel cells. Swap and ClickJewels pick
/// and click a neighbour swap in that same layout. Later tests call the hacker script's event
/// methods directly, force states with SetState, and reach private members of NetworkScoreBoard and
/// Bejeweled by reflection. Dispose disconnects after every test.
/// </summary>
public class HackerTests : IDisposable
{
    public void Dispose()
    {
        Network.Disconnect();
    }

    static NetworkPuzzlePlayerScript Me()
    {
        // First throws when no PuzzlePlayer-tagged object is the local player.
        return GameObject.FindGameObjectsWithTag("PuzzlePlayer").Select(p => p.GetComponent<NetworkPuzzlePlayerScript>()).First(p => p.localPlayer);
    }

    static NetworkHackerNodeScript Node(int id)
    {
        // Node ids come from HackerWorld; First throws if no HackerNode object has the id.
        return GameObject.FindGameObjectsWithTag("HackerNode").Select(n => n.GetComponent<NetworkHackerNodeScript>()).First(n => n.NodeId == id);
    }

    // Starts a game as a hacker of that team and waits for the map.
    static NetworkPuzzlePlayerScript Hacker(Team team, int port)
    {
        Play.StartGame(team, GameMode.Puzzle, port);
        // Half a second lets the map and nodes appear before the hacker script is fetched.
        Host.Run(0.5f);
        return Me();
    }

    // The node's legend control on the hacker's map, which shows the world camera's view.
    static GUIRecorder.Control Legend(int id)
    {
        Camera map = Me().transform.Find("Minimap").camera;
        // The map camera must sit where the world camera is, so projected node positions match the
        // drawn map.
        Assert.True(Vector3.Distance(GameObject.Find("WorldCamera").transform.position, map.transform.position) < 0.01f);
        Vector3 p = map.WorldToScreenPoint(Node(id).transform.position);
        // Screen points count y from the bottom while GUI rects count from the top, so y is
        // flipped.
        Vector2 at = new Vector2(p.x, Screen.height - p.y);
        // Last picks the last recorded 32-wide Button or Box under the point; the Kind tells
        // whether the node can be entered.
        return GUIRecorder.Controls.Last(c => c.Rect.Contains(at) && (c.Kind == "Button" || c.Kind == "Box") && c.Rect.width == 32);
    }

    static void ClickAt(Rect r)
    {
        // The click lands at the rect's centre, and one frame lets the GUI react.
        GUIRecorder.ClickAt(r.center.x, r.center.y);
        Host.Frame();
    }

    // Logs into a node by its legend and waits for the board to deal.
    static void LogIn(int id, int seed = 7)
    {
        // Seeding Unity's random generator makes the dealt board the same for the same seed.
        UnityEngine.Random.seed = seed;
        ClickAt(Legend(id).Rect);
        // One second lets the board finish dealing.
        Host.Run(1f);
    }

    // Runs frames until the next one-second tick has lowered the progress.
    static void Tick(NetworkPuzzlePlayerScript me)
    {
        float progress = me.GetProgress();
        // The loop stops after 60 frames even if progress never drops, so a missing tick shows up
        // in the caller's assert.
        for (int i = 0; i < 60 && me.GetProgress() == progress; i++)
            Host.Frame();
    }

    static GUIRecorder.Control MainButton()
    {
        // The main button is found by its single-space label at x 600; Single throws if there is
        // none or more than one.
        return GUIRecorder.Controls.Single(c => c.Kind == "Button" && c.Text == " " && c.Rect.x == 600);
    }

    // The board as the GUI draws it: jewel names by column and row.
    static string[,] Board()
    {
        string[,] board = new string[8, 8];
        foreach (GUIRecorder.Control c in GUIRecorder.Controls.Where(c => c.Kind == "Button" && c.Text.StartsWith("Jewel")))
            board[((int)c.Rect.x - 60) / 64, ((int)c.Rect.y - 330) / 64] = c.Text;
        return board;
    }

    static bool HasRun(string[,] b)
    {
        // The board is indexed [column, row]. For each line i and start j from 0 to 5, the first
        // test is rows j to j+2 of column i, and the second is columns j to j+2 of row i.
        for (int i = 0; i < 8; i++)
            for (int j = 0; j < 6; j++)
                if ((b[i, j] == b[i, j + 1] && b[i, j] == b[i, j + 2]) || (b[j, i] == b[j + 1, i] && b[j, i] == b[j + 2, i]))
                    return true;
        return false;
    }

    // The first pair of neighbours whose swap does (or does not) make a run.
    static int[] Swap(string[,] board, bool makesRun)
    {
        for (int c = 0; c < 8; c++)
            for (int r = 0; r < 8; r++)
                for (int d = 0; d < 2; d++)
                {
                    // With d = 0 the partner is the right neighbour (c+1, r); with d = 1 it is the
                    // one below (c, r+1).
                    int c2 = c + 1 - d, r2 = r + d;
                    if (c2 > 7 || r2 > 7)
                        continue;
                    // Each trial swaps on a clone, so the board passed in stays as read.
                    string[,] b = (string[,])board.Clone();
                    b[c, r] = board[c2, r2];
                    b[c2, r2] = board[c, r];
                    if (HasRun(b) == makesRun)
                        return new[] { c, r, c2, r2 };
                }
        // This returns null when no swap matches.
        return null;
    }

    static void ClickJewels(int[] s)
    {
        // Each cell's rect is rebuilt from its indices with the same origin and 64-pixel size that
        // Board reads.
        ClickAt(new Rect(60 + s[0] * 64, 330 + s[1] * 64, 64, 64));
        ClickAt(new Rect(60 + s[2] * 64, 330 + s[3] * 64, 64, 64));
    }

    static NetworkPlayerNode MyNode()
    {
        // This is the node of this process's own NetworkPlayer.
        return HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>().GetNetworkPlayerNode(Network.player);
    }

    // Another player of that team, as the connection info lists it.
    static NetworkPlayerNode Other(string name, Team team)
    {
        // Play.Player(1) gives a second NetworkPlayer for the node.
        NetworkPlayer player = Play.Player(1);
        NetworkPlayerNode node = new NetworkPlayerNode(name, player);
        node.playerDecisionInfo.currentSelectedTeam = team;
        // Listing the node lets lookups by player find its name and team, as for a real
        // connection.
        HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>().playerList.Add(node);
        return node;
    }

    [Fact]
    public void H1_TheLegendLogsIntoOwnNodesOnly()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29300);
        // The middle node is open to log into, while the unlockable node starts as a Box.
        Assert.Equal("Button", Legend(HackerWorld.MiddleId).Kind);
        Assert.Equal("Box", Legend(HackerWorld.UnlockableId).Kind);

        LogIn(HackerWorld.RedBaseId);
        Assert.Equal(HackerStateEnum.Harvesting, me.GetState());
        // 64 jewel buttons mean the whole 8×8 board is drawn.
        Assert.Equal(64, GUIRecorder.Controls.Count(c => c.Kind == "Button" && c.Text.StartsWith("Jewel")));

        // The main button logs out; the node is then locked out for LogoutLength seconds.
        ClickAt(MainButton().Rect);
        Host.Run(0.1f);
        Assert.Equal(HackerStateEnum.LoggedOut, me.GetState());
        GUIRecorder.Control lockout = Legend(HackerWorld.RedBaseId);
        Assert.Equal("Box", lockout.Kind);
        // Clicking a locked-out legend leaves the hacker logged out.
        ClickAt(lockout.Rect);
        Assert.Equal(HackerStateEnum.LoggedOut, me.GetState());
        // One second past LogoutLength, the red base's legend is a Button again.
        Host.Run(me.LogoutLength + 1f);
        Assert.Equal("Button", Legend(HackerWorld.RedBaseId).Kind);
    }

    // Logging into another node keeps the lockout of the node just left.
    [Fact]
    public void H1_ALoginElsewhereKeepsTheLockout()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29322);
        LogIn(HackerWorld.RedBaseId);
        ClickAt(MainButton().Rect);
        // Logging into and out of the middle node happens while the red base is still locked out.
        LogIn(HackerWorld.MiddleId);
        ClickAt(MainButton().Rect);
        Assert.Equal("Box", Legend(HackerWorld.RedBaseId).Kind);
        Host.Run(me.LogoutLength + 1f);
        Assert.Equal("Button", Legend(HackerWorld.RedBaseId).Kind);
    }

    [Fact]
    public void H2_ANeighbourSwapThatMakesARunRemovesIt_OtherwiseNothingChanges()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29301);
        LogIn(HackerWorld.MiddleId);
        string[,] before = Board();

        // A swap that makes no run is undone, so after 0.5 s the board reads as before.
        ClickJewels(Swap(before, false));
        Host.Run(0.5f);
        Assert.Equal(before, Board());

        float progress = me.GetProgress();
        // A swap that makes a run clears at least 3 jewels. After 1.5 s the board has changed, has
        // no runs and no empty cells, and progress has risen by at least 3.
        ClickJewels(Swap(before, true));
        Host.Run(1.5f);
        string[,] after = Board();
        Assert.NotEqual(before, after);
        Assert.False(HasRun(after));
        Assert.DoesNotContain("JewelNull", after.Cast<string>());
        Assert.True(me.GetProgress() >= progress + 3);
    }

    [Fact]
    public void H3_RunsPumpTheBar_AFullBarLevelsUp_RunsAtTheEnemyBaseScore()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29302);
        LogIn(HackerWorld.MiddleId);
        float start = me.GetProgress();
        // A run of 3 adds 3 × the node's ProgressMultiplier; the middle node's multiplier is 2,
        // giving 6.
        me.OnJewelDestroyed(3, JewelType.Red);
        Assert.Equal(start + 3 * Node(HackerWorld.MiddleId).ProgressMultiplier, me.GetProgress());
        Tick(me);
        // One tick then takes ProgressDropRate off the 6 gained.
        Assert.Equal(start + 6 - me.ProgressDropRate, me.GetProgress());

        // The bar is checked when it has grown, so fill it just after a tick.
        Tick(me);
        // 1000 overfills any bar. Waiting one bar update lets the check see the growth and start
        // Leveling at level 2.
        me.PumpProgress(1000);
        Host.Run(me.progressBarUpdateSpeed + 0.1f);
        Assert.Equal(HackerStateEnum.Leveling, me.GetState());
        Assert.Equal(2, me.GetLevel());
        Host.Run((float)me.LevelingLength + 1.5f);
        Assert.Equal(HackerStateEnum.Harvesting, me.GetState());
        // After leveling, the maximum is BaseLevelPoint + LevelPointModifier, and progress is at
        // most half of it.
        Assert.Equal(me.BaseLevelPoint + me.LevelPointModifier, me.GetMaxProgress());
        Assert.True(me.GetProgress() <= me.GetMaxProgress() / 2);

        ClickAt(MainButton().Rect);
        // Logging out locks the node for LogoutLength, so the wait comes before logging into the
        // enemy base.
        Host.Run(me.LogoutLength + 1f);
        LogIn(HackerWorld.BlueBaseId);
        NetworkScoreBoard score = HelperFunctions.FindObjectOfType<NetworkScoreBoard>();
        // The team score is private, so it is read by reflection.
        FieldInfo red = typeof(NetworkScoreBoard).GetField("redTeamScore", BindingFlags.NonPublic | BindingFlags.Instance);
        int before = (int)red.GetValue(score);
        // A run of 4 scores level x 4 and gives an item (for the hacker: the team has no soldier), 5 a premium one.
        me.OnJewelDestroyed(4, JewelType.Orange);
        // At level 2, a run of 4 adds 2 × 4 = 8 to Red's score.
        Assert.Equal(before + 2 * 4, (int)red.GetValue(score));
        me.OnJewelDestroyed(5, JewelType.Purple);
        ItemInstance[] items = HelperFunctions.FindObjectOfType<Network_ItemManager>().redTeamItems;
        // The run of 4 gives a plain item and the run of 5 a premium one, in that order.
        Assert.Equal(new[] { false, true }, items.Where(i => i != null).Select(i => i.isPremium));
        Tick(me);
        me.PumpProgress(1000);
        Host.Run(me.progressBarUpdateSpeed + 0.1f);
        // At the enemy base a full bar does not start Leveling: the state stays Harvesting and the
        // level stays 2.
        Assert.Equal(HackerStateEnum.Harvesting, me.GetState());
        Assert.Equal(2, me.GetLevel());
    }

    [Fact]
    public void H4_AShotLocksTheHackerIn_AtZeroHeIsBooted()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29303);
        NetworkPlayerNode bob = Other("Bob", Team.Blue);
        LogIn(HackerWorld.MiddleId);
        // Level 3 makes the drop to level 1 on booting visible.
        me.SetLevel(3);
        float progress = me.GetProgress();
        // 10 damage to the node locks the hacker in, costs progress and shows the damage overlay.
        Node(HackerWorld.MiddleId).ReceiveDamage(new DamageReceiverComponent.DamageInfo(10, bob));
        Host.Frame();
        Assert.Equal(HackerStateEnum.LockedIn, me.GetState());
        Assert.True(me.GetProgress() < progress);
        Assert.True(Play.Shows("DamageOverlay"));

        // 100 more damage boots the hacker. The level falls to 1, the node is cleared, the boot
        // texts name the dealer, and the legend turns to a Box.
        Node(HackerWorld.MiddleId).ReceiveDamage(new DamageReceiverComponent.DamageInfo(100, bob));
        Host.Frame();
        Assert.Equal(HackerStateEnum.Booted, me.GetState());
        Assert.Equal(1, me.GetLevel());
        Assert.Null(me.GetCurrentNode());
        Assert.True(Play.Shows("HackerBooted"));
        Assert.True(Play.Shows("Bob booted you"));
        Assert.Equal("Box", Legend(HackerWorld.MiddleId).Kind);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("ERROR"));
    }

    // A shot whose dealer is not known hits the node's hackers as well.
    [Fact]
    public void H4_AShotWithoutADealerLocksTheHackerIn()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29321);
        LogIn(HackerWorld.MiddleId);
        float progress = me.GetProgress();
        // A null dealer still locks the hacker in and costs progress.
        Node(HackerWorld.MiddleId).ReceiveDamage(new DamageReceiverComponent.DamageInfo(10, null));
        Host.Frame();
        Assert.Equal(HackerStateEnum.LockedIn, me.GetState());
        Assert.True(me.GetProgress() < progress);
    }

    // A remote hacker of the other team, as the server keeps one.
    static NetworkPuzzlePlayerScript Enemy(string name)
    {
        // Listing Bob as Blue lets the game know the name and team of the new hacker.
        Other(name, Team.Blue);
        GameObject prefab = HelperFunctions.FindObjectOfType<NetworkMainGameStart>().hackerPrefab;
        NetworkPuzzlePlayerScript enemy = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<NetworkPuzzlePlayerScript>();
        enemy.team = Team.Blue;
        enemy.thisName = name;
        enemy.PlayerScriptStartup();
        // After startup, the remote components are disabled, so this hacker is handled like one on
        // another peer.
        enemy.DisableRemoteComponents();
        return enemy;
    }

    [Fact]
    public void H5_AnEnemyLoginStartsAFight_TheGoalScoreWinsTheNode()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29304);
        LogIn(HackerWorld.MiddleId);
        NetworkHackerNodeScript node = Node(HackerWorld.MiddleId);
        NetworkPuzzlePlayerScript bob = Enemy("Bob");
        // An enemy entering the node the local hacker is in starts a fight for both sides.
        bob.OnNodeLegendClicked(node.gameObject);
        Host.Frame();
        Assert.Equal(HackerStateEnum.HFighting, me.GetState());
        Assert.Equal(HackerStateEnum.HFighting, bob.GetState());
        Assert.True(Play.Shows("HackerCountDown2") && Play.Shows("Bob"));
        // 3.2 s outlasts the countdown, after which a full board is drawn.
        Host.Run(3.2f);
        Assert.Equal(64, GUIRecorder.Controls.Count(c => c.Kind == "Button" && c.Text.StartsWith("Jewel")));

        me.OnJewelDestroyed(3, JewelType.Red);
        Assert.Equal(3, node.GetRedHackerFightScore());
        // Reaching HackerFightGoalScore wins the fight: the hacker goes back to Harvesting at
        // level 2, and the node is Red.
        me.OnJewelDestroyed(node.HackerFightGoalScore, JewelType.Red);
        Host.Frame();
        Assert.Equal(HackerStateEnum.Harvesting, me.GetState());
        Assert.Equal(2, me.GetLevel());
        Assert.True(Play.Shows("HackerFightWin"));
        Assert.Equal(Team.Red, node.GetCurrentTeam());
    }

    // A second challenger joins the running fight (his own map does not know of it): the scores stay.
    [Fact]
    public void H5_AChallengerJoiningTheFightKeepsTheScores()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29323);
        LogIn(HackerWorld.MiddleId);
        NetworkHackerNodeScript node = Node(HackerWorld.MiddleId);
        Enemy("Bob").OnNodeLegendClicked(node.gameObject);
        Host.Run(3.2f);
        me.OnJewelDestroyed(3, JewelType.Red);
        NetworkPuzzlePlayerScript carl = Enemy("Carl");
        // The node is set directly and Login is called, bypassing the legend click; the running
        // fight's score of 3 must survive.
        carl.SetCurrentNode(node.gameObject);
        carl.Login();
        Assert.Equal(3, node.GetRedHackerFightScore());
    }

    [Fact]
    public void H6_TheFirstHackerCapturesTheNodeAndItsTurrets_TheLastToLeaveFreesIt()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29305);
        NetworkHackerNodeScript node = Node(HackerWorld.RedBaseId);
        Network_SentryGunAI turret = node.turretParentGameObject.GetComponentInChildren<Network_SentryGunAI>();
        // Before any login, the node's turret is inactive.
        Assert.False(turret.IsActive());
        // The first login takes the node for Red: its minimap team, red light beam, turret team
        // and turret icon all change.
        LogIn(HackerWorld.RedBaseId);
        Assert.Equal(Team.Red, node.GetCurrentTeam());
        Assert.Equal(Team.Red, node.GetComponent<MiniMapElement>().team);
        Assert.Contains(node.GetComponentsInChildren<Renderer>(), r => r.name.StartsWith("RedLightbeam") && r.enabled);
        Assert.True(turret.IsActive());
        Assert.Equal(Team.Red, turret.GetTeam());
        Assert.True(Play.Shows("HackerTurretIconRed"));
        float range = turret.attackRange;
        me.SetLevel(3);
        // From level 1 to 3, the range grows by two steps of attackRangeIncreasePerLevel.
        Assert.Equal(range + 2 * turret.attackRangeIncreasePerLevel, turret.attackRange);

        ClickAt(MainButton().Rect);
        // With the last hacker gone, the node has no team, the turret is off, and no red beam is
        // enabled.
        Assert.Equal(Team.None, node.GetCurrentTeam());
        Assert.False(turret.IsActive());
        Assert.DoesNotContain(node.GetComponentsInChildren<Renderer>(), r => r.name.StartsWith("RedLightbeam") && r.enabled);
    }

    // Puts one item in the red team's inventory and uses it with key 1.
    static void UseItem(int id, bool premium)
    {
        // The team is always Red and the item goes to this process's own node; key 1 then uses
        // slot 0.
        HelperFunctions.FindObjectOfType<Network_ItemManager>().AddItem(Team.Red, id, premium, MyNode());
        Host.PressKey("1", 0f);
        Host.Frame();
    }

    [Fact]
    public void H7_LevelUpStopTimeAndTurretItems()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29306);
        // Item 3001 adds one level, and its premium form adds two, so levels go 1 → 2 → 4.
        UseItem(3001, false);
        Assert.Equal(2, me.GetLevel());
        UseItem(3001, true);
        Assert.Equal(4, me.GetLevel());

        LogIn(HackerWorld.MiddleId);
        NetworkHackerNodeScript node = Node(HackerWorld.MiddleId);
        // Item 3002 stops time and enables a shield renderer on the current node; time runs again
        // after 5.1 s.
        UseItem(3002, false);
        Assert.True(me.GetIsTimeStopped());
        Assert.Contains(node.GetComponentsInChildren<Renderer>(), r => r.name.StartsWith("Shield") && r.enabled);
        Host.Run(5.1f);
        Assert.False(me.GetIsTimeStopped());
        // Logging out while time stands still takes the shield off the node it was put on.
        UseItem(3002, false);
        ClickAt(MainButton().Rect);
        Host.Run(5.1f);
        // Logging out during the stop still removes the shield from the node it was put on.
        Assert.Equal(0, node.GetShieldCount());
        LogIn(HackerWorld.MiddleId);

        // The premium turret item unlocks the node's locked turret, then upgrades it.
        Network_SentryGunAI turret = node.turretParentGameObject.GetComponentInChildren<Network_SentryGunAI>();
        int health = turret.hp.maxHealth;
        UseItem(3003, true);
        Assert.True(turret.IsActive() && turret.IsUnlockedForTeam(Team.Red));
        // The premium item 3003 unlocks the node's turret for Red and raises its max health to the
        // truncated 1.5 times: 100 becomes 150.
        Assert.Equal((int)(health * 1.5f), turret.hp.maxHealth);
    }

    [Fact]
    public void H8_DestroyingTheRubbleUnlocksTheNodeForAMinute()
    {
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29307);
        UnlockableNodeRubble rubble = HelperFunctions.FindObjectOfType<UnlockableNodeRubble>();
        NetworkHackerNodeScript node = Node(HackerWorld.UnlockableId);
        // The first pass never logs in and the second logs in. Both must end with the node locked
        // again and the hacker logged out.
        for (int loggedIn = 0; loggedIn < 2; loggedIn++)
        {
            // 1000 damage from this process's own node destroys the rubble. This hides the shell,
            // unlocks the node and reserves it for Red.
            rubble.GetComponent<DamageReceiver>().ReceiveDamage(new DamageReceiverComponent.DamageInfo(1000, MyNode()));
            Host.Frame();
            Assert.False(rubble.nodeShell.activeInHierarchy);
            Assert.False(node.isLocked);
            Assert.Equal(Team.Red, node.GetReservedTeam());
            if (loggedIn == 1)
            {
                LogIn(HackerWorld.UnlockableId);
                Assert.Equal(HackerStateEnum.Harvesting, me.GetState());
                Assert.True(Play.Shows("RedUnlockTag"));
            }
            // After timeBeforeLockingAgain, the node relocks, the shell returns, and a hacker
            // inside is logged out.
            Host.Run(rubble.timeBeforeLockingAgain);
            Assert.True(node.isLocked);
            Assert.True(rubble.nodeShell.activeInHierarchy);
            Assert.Equal(HackerStateEnum.LoggedOut, me.GetState());
            Assert.Equal("Box", Legend(HackerWorld.UnlockableId).Kind);
        }
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("ERROR"));
    }

    [Fact]
    public void H9_TheHudShowsTheTeamsArt_TheLevel_TheBarAndTheMap()
    {
        Hacker(Team.Blue, 29308);
        // Before login, the Blue HUD shows the logged-out base, the base legend and the team icon.
        Assert.True(Play.Shows("HackerLoggedOutBaseBlue") && Play.Shows("BlueBaseLegend") && Play.Shows("HackerIconBlue"));
        LogIn(HackerWorld.BlueBaseId);
        // After login it also shows the bar and the level text "1".
        foreach (string art in new[] { "HackerLoggedInBaseBlue", "HackerLoggedInOverlayBlue", "BlueBaseTag", "ProgressBar", "1", "HackerSelfIcon" })
            Assert.True(Play.Shows(art), art);
        Assert.Equal("Button", MainButton().Kind);
    }

    // Each state's answer to the events, one fresh login at the middle node (multiplier 2) at level 2
    // for each event: state and level after the event, in the order tick (7 s), shot, run, main
    // button, empty bar, fight start, fight win, fight loss, full bar; then the progress a run adds.
    [Theory]
    [InlineData(HackerStateEnum.Harvesting, "Harvesting/2 LockedIn/2 Harvesting/2 LoggedOut/2 Harvesting/1 HFighting/2 Harvesting/2 Booted/1 Leveling/3", 6)]
    [InlineData(HackerStateEnum.LoggedOut, "LoggedOut/2 LoggedOut/2 LoggedOut/2 LoggedOut/2 LoggedOut/2 LoggedOut/2 LoggedOut/2 LoggedOut/2 LoggedOut/2", 0)]
    [InlineData(HackerStateEnum.Booted, "Booted/2 Booted/2 Booted/2 Booted/2 Booted/2 Booted/2 Booted/2 Booted/2 Booted/2", 0)]
    [InlineData(HackerStateEnum.Leveling, "Harvesting/2 Leveling/2 Leveling/2 Leveling/2 Leveling/2 HFighting/2 Leveling/2 Leveling/2 Leveling/2", 0)]
    [InlineData(HackerStateEnum.LockedIn, "Harvesting/2 LockedIn/2 LockedIn/2 LockedIn/2 Booted/1 HFighting/2 LockedIn/2 LockedIn/2 Leveling/3", 3)]
    [InlineData(HackerStateEnum.UnderFire, "Harvesting/2 LockedIn/2 UnderFire/2 LoggedOut/2 Booted/1 HFighting/2 UnderFire/2 UnderFire/2 Leveling/3", 3)]
    [InlineData(HackerStateEnum.HFighting, "HFighting/2 HFighting/2 HFighting/2 HFighting/2 HFighting/2 HFighting/2 Harvesting/3 Booted/1 HFighting/2", 0)]
    public void States_AnswerEachEvent(HackerStateEnum state, string expected, int runGain)
    {
        // Each case gets its own port, 29310 plus the state's number, so no two cases share one.
        NetworkPuzzlePlayerScript me = Hacker(Team.Red, 29310 + (int)state);
        string[] events = { "tick", "shot", "run", "main", "empty", "fight", "win", "loss", "full" };
        string[] answers = new string[events.Length];
        for (int i = 0; i < events.Length; i++)
        {
            // Events that log out or boot leave no current node, so the hacker logs back into the
            // middle node from LoggedOut first.
            if (me.GetCurrentNode() == null)
            {
                me.SetState(HackerStateEnum.LoggedOut);
                me.OnNodeLegendClicked(Node(HackerWorld.MiddleId).gameObject);
            }
            me.SetLevel(2);
            me.ResetProgress();
            // Level, progress and state are reset before every event, so each answer depends on
            // that one event alone.
            me.SetState(state);
            float progress = me.GetProgress();
            switch (events[i])
            {
                case "tick": Host.Run(7f); break;
                // The shot must be taken (true) in exactly the states where a run adds progress.
                case "shot": Assert.Equal(runGain > 0, me.OnBeingShot(10, Network.player)); break;
                case "run":
                    me.OnJewelDestroyed(3, JewelType.Red);
                    // runGain is 6 in Harvesting (3 × multiplier 2) and 3 in LockedIn and
                    // UnderFire.
                    Assert.Equal(runGain, me.GetProgress() - progress);
                    break;
                case "main": me.OnMainButtonClicked(); break;
                case "empty": me.PumpProgress(-1000); me.OnProgressBarUpdated(); break;
                case "fight": me.OnReceivedHFight("Bob"); break;
                case "win": me.OnReceivedHFightWin(); break;
                case "loss": me.OnReceivedHFightLose(); break;
                case "full": me.PumpProgress(1000); me.OnProgressBarUpdated(); break;
            }
            // Answers look like "State/Level". For example, in Harvesting an empty bar gives
            // Harvesting/1 and a full bar gives Leveling/3.
            answers[i] = me.GetState() + "/" + me.GetLevel();
        }
        Assert.Equal(expected, string.Join(" ", answers));
    }

    // The run finder on a board without runs but for a row of 3, a column of 4 and a row of 5 that
    // ends at the board's edge; the board is set through Bejeweled's own jewels.
    [Fact]
    public void RunFinder_FindsRowsAndColumnsOfThreeFourAndFive()
    {
        Hacker(Team.Red, 29320);
        LogIn(HackerWorld.MiddleId);
        Bejeweled bejeweled = Me().GetComponent<Bejeweled>();
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        object board = typeof(Bejeweled).GetField("jewelBoard", flags).GetValue(bejeweled);
        Func<int, int, object> jewel = (c, r) => board.GetType().GetMethod("GetJewel").Invoke(board, new object[] { c, r });
        // The board, GetJewel and SetJewelType are reached by reflection, on the private
        // jewelBoard field and the types its methods return.
        Action<int, int, JewelType> set = (c, r, t) => jewel(c, r).GetType().GetMethod("SetJewelType").Invoke(jewel(c, r), new object[] { t });
        for (int c = 0; c < 8; c++)
            for (int r = 0; r < 8; r++)
                set(c, r, (JewelType)((c + 2 * r) % 7));
        for (int i = 0; i < 5; i++)
        {
            if (i < 3)
                set(i, 0, JewelType.Red);
            if (i < 4)
                set(7, i, JewelType.Blue);
            set(3 + i, 7, JewelType.White);
        }
        IList runs = (IList)typeof(Bejeweled).GetMethod("GetMatchList", flags).Invoke(bejeweled, null);
        // GetMatchList returns one list per run; the sorted lengths must be exactly 3, 4 and 5.
        Assert.Equal(new[] { 3, 4, 5 }, runs.Cast<IList>().Select(run => run.Count).OrderBy(n => n));

        // An emptied board refills from every colour the deal uses.
        for (int c = 0; c < 8; c++)
            for (int r = 0; r < 8; r++)
                set(c, r, JewelType.Null);
        // Seeding before RefillBoard fixes the colours it draws.
        UnityEngine.Random.seed = 7;
        // RefillBoard is a private coroutine, so it is started on the Bejeweled component and
        // given 2 s of frames.
        bejeweled.StartCoroutine((IEnumerator)typeof(Bejeweled).GetMethod("RefillBoard", flags).Invoke(bejeweled, null));
        Host.Run(2f);
        string[] drawn = Board().Cast<string>().ToArray();
        // All 7 jewel kinds appear among the 64 drawn buttons, and none is empty.
        Assert.Equal(7, drawn.Distinct().Count());
        Assert.DoesNotContain("JewelNull", drawn);
    }
}
