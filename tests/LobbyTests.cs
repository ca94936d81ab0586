// The lobby (L1-L7) and the end-game board's best stats (G3), played through the lobby's GUI as the host.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : IDisposable
{
    /// <summary>
    /// Each test hosts a server through Play.Load or Play.Lobby, so the session is ended after
    /// every test.
    /// </summary>
    public void Dispose()
    {
        Network.Disconnect();
    }

    // The box (in drawing order: undecided, red, blue) that holds a player's name.
    static string BoxOf(string name)
    {
        // First throws when no control shows that name, so a player missing from the lobby fails
        // here instead of returning null.
        Rect label = GUIRecorder.Controls.First(c => c.Text == name).Rect;
        GUIRecorder.Control[] boxes = GUIRecorder.Controls.Where(c => c.Kind == "Box").ToArray();
        string[] names = { "Undecided", "Red", "Blue" };
        // The first three boxes drawn are taken as the undecided, red and blue columns. A label
        // belongs to the box whose horizontal span holds its left edge. For example, with boxes at
        // x 0, 300 and 600, each 300 wide, a label at x 320 falls in the second box and gives
        // "Red". Fewer than three boxes make the index throw.
        for (int i = 0; i < 3; i++)
        {
            if (boxes[i].Rect.x <= label.x && label.x < boxes[i].Rect.x + boxes[i].Rect.width)
                return names[i];
        }
        // Reached when the label's left edge lies outside all three spans.
        return null;
    }

    static void ToModeSelect(int mode)
    {
        // A team is picked first because the ready button is not offered while anyone is undecided
        // (L3 and TeamsReadyOnlyOnceEveryoneHasATeam).
        Click("redTeamIconNotSelected");
        Click("allTeamsReadyButton");
        Click("ModeSelectButton" + mode);
    }

    // Clicks, then draws the next frame, which shows what the click changed.
    static void Click(string text)
    {
        // Play.Click already draws one frame, so two frames pass for each click here.
        Play.Click(text);
        Host.Frame();
    }

    static void Rpc(string objectName, string method, params object[] args)
    {
        // RPCMode.All also runs the call on the host itself, which lets a message from another
        // player be played without a second process.
        GameObject.Find(objectName).networkView.RPC(method, RPCMode.All, args);
        Host.Frame();
    }

    static int Count(string name)
    {
        // Only objects active in the hierarchy count, so an inactive leftover does not add to the
        // total.
        return Host.SceneObjects().Count(o => o.name == name && o.activeInHierarchy);
    }

    [Fact]
    public void L1_ArriveAsHost()
    {
        Play.Load("Scene1_ConnectMenu");
        Play.Type(1, "Alice");
        Click("Play");
        Click("Host Server");
        Play.Type(1, "27001");
        Click("Host a Server");
        Host.Run(1f);
        Assert.Equal("Scene2_TeamModeSelect", Host.Scene);
        Assert.Equal("Undecided", BoxOf("Alice"));
        Assert.Contains(GUIRecorder.Controls, c => c.Text.StartsWith("GameHosted at ") && c.Text.EndsWith(":27001"));
        Assert.True(Play.Shows("Alice joined the game"));
        MasterServer.RequestHostList(NetworkSettings.gameName);
        Host.Frame();
        Assert.Contains(MasterServer.PollHostList(), h => h.port == 27001 && h.gameName == "Alice's game");

        // Loading the lobby scene again must not leave a second persistedGameInfo, and Alice must
        // stay undecided.
        Application.LoadLevel("Scene2_TeamModeSelect");
        Host.Run(0.1f);
        Assert.Equal(1, Count("persistedGameInfo"));
        Assert.Equal("Undecided", BoxOf("Alice"));
    }

    [Fact]
    public void L1_LosingTheServerReturnsToTheMenuWithoutTheLobby()
    {
        Play.Lobby(27010);
        // Losing the server while in the lobby is expected to load the connect menu and leave no
        // persistedGameInfo behind.
        Network.Disconnect();
        Host.Run(0.1f);
        Assert.Equal("Scene1_ConnectMenu", Host.Scene);
        Assert.Equal(0, Count("persistedGameInfo"));
    }

    [Fact]
    public void L2_RedTeamIconPutsThePlayerInTheRedBox()
    {
        NetworkPlayerConnectionInfo info = Play.Lobby(27002);
        Click("redTeamIconNotSelected");
        Assert.Equal("Red", BoxOf("Alice"));
        // The choice made in the GUI is also expected on the player's own node, not only in the
        // drawing.
        Assert.Equal(Team.Red, info.currentPlayerNode.GetTeam());
        Click("blueTeamIconNotSelected");
        Assert.Equal("Blue", BoxOf("Alice"));
    }

    [Fact]
    public void L3_AllTeamsReadyMovesToModeSelect()
    {
        Play.Lobby(27003);
        // While Alice is still undecided, no ready button is drawn.
        Assert.False(Play.Shows("allTeamsReadyButton"));
        Click("redTeamIconNotSelected");
        Click("allTeamsReadyButton");
        Assert.True(Play.Shows("ModeSelectButton0"));
        Assert.False(Play.Shows("redTeamIconNotSelected"));
    }

    [Fact]
    public void L4_ModeMarksThePlayerAndShowsItsSlides()
    {
        NetworkPlayerConnectionInfo info = Play.Lobby(27004);
        ToModeSelect(1);
        Assert.Equal(GameMode.Racer, info.currentPlayerNode.GetGameMode());
        Assert.True(Play.Shows("ActiveMode1") && Play.Shows("PilotSlide0") && Play.Shows("PilotRed"));
        // After 3.1 s the second slide shows. After the left arrow and 5 s more, the first slide
        // is back.
        Host.Run(3.1f);
        Assert.True(Play.Shows("PilotSlide1"));
        Click("leftArrowButton");
        Host.Run(5f);
        Assert.True(Play.Shows("PilotSlide0"));
    }

    [Fact]
    public void L5_LevelButtonToggles()
    {
        Play.Lobby(27005);
        Click("Gauntlet");
        Assert.True(Play.Shows("Gorge"));
        Click("Gorge");
        Assert.True(Play.Shows("Gauntlet"));
    }

    [Fact]
    public void L6_StartLoadsTheChosenLevel()
    {
        Play.Lobby(27006);
        Click("redTeamIconNotSelected");
        Click("allTeamsReadyButton");
        // The start button only appears once a mode has been chosen.
        Assert.False(Play.Shows("startTheGameButton"));
        Click("ModeSelectButton0");
        // Clicking the button labelled Gauntlet switches it to Gorge (as L5 shows), which is why
        // Level-Gorge is the scene expected.
        Click("Gauntlet");
        // Play.Click runs a single frame, and both the loading text and the new scene are expected
        // right after it.
        Play.Click("startTheGameButton");
        Assert.True(Play.Shows("loading ... "));
        Assert.Equal("Level-Gorge", Host.Scene);
    }

    [Fact]
    public void L7_ChatSendsNameAndText()
    {
        Play.Lobby(27007);
        Host.Run(0.3f);
        // The first return opens the chat field, and the second sends the typed text. Two frames
        // then pass before the line "Alice: hello" is expected.
        Host.PressKey("return", 0);
        Host.Frame();
        Play.Type(1, "hello");
        Host.PressKey("return", 0);
        Host.Frame();
        Host.Frame();
        Assert.True(Play.Shows("Alice: hello"));
    }

    [Fact]
    public void UpdateForAPlayerNotInTheListChangesNothing()
    {
        NetworkPlayerConnectionInfo info = Play.Lobby(27010);
        // No player 5 has joined. The call must only log an error, leaving the single entry in the
        // list and Alice's team untouched.
        Rpc("GameModeSelect", "RPCUpdateTeamSelection", Play.Player(5), (int)Team.Red, false);
        Assert.Contains(Host.Log, l => l.Contains("player 5 does not exist in the playerList!"));
        Assert.Single(info.playerList);
        Assert.Equal(Team.None, info.currentPlayerNode.GetTeam());
    }

    [Fact]
    public void TeamsReadyOnlyOnceEveryoneHasATeam()
    {
        Play.Lobby(27011);
        Rpc("persistedGameInfo", "TellOurName", "Bob", Play.Player(1));
        Click("redTeamIconNotSelected");
        // Bob is still undecided, so Alice's red pick alone does not bring up the ready button.
        Assert.False(Play.Shows("allTeamsReadyButton"));
        Rpc("GameModeSelect", "RPCUpdateTeamSelection", Play.Player(1), (int)Team.Blue, false);
        Assert.Equal("Blue", BoxOf("Bob"));
        Assert.True(Play.Shows("allTeamsReadyButton"));
    }

    [Fact]
    public void BoardMarksTheBestOfEachStat()
    {
        NetworkPlayerConnectionInfo info = Play.Lobby(27012);
        Rpc("persistedGameInfo", "TellOurName", "Bob", Play.Player(1));
        // Alice has 3 kills and 2 deaths, Bob 1 kill and 0 deaths. The most kills (3) and the
        // fewest deaths (0) are starred, while 2 and 1 appear without a star.
        Rpc("persistedGameInfo", "RPC_TellStats", Network.player, "Kills:3;Deaths:2;");
        Rpc("persistedGameInfo", "RPC_TellStats", Play.Player(1), "Kills:1;Deaths:0;");
        // 1.1 s is allowed to pass before the board is read.
        Host.Run(1.1f);
        Assert.True(Play.Shows("3 *") && Play.Shows("0 *") && Play.Shows("2") && Play.Shows("1"));
        Assert.False(Play.Shows("1 *") || Play.Shows("2 *"));
    }
}
