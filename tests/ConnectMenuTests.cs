// The connect menu (M1-M6), played through its GUI. Hosts to join run in a second process (the
// example program); other games are listed under a game name of this test alone, so that games
// hosted on this machine meanwhile do not show.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class ConnectMenuTests : IDisposable
{
    Process host;

    public void Dispose()
    {
        Network.Disconnect();
        NetworkSettings.gameName = "Fusion 2.15";
        NetworkSettings.serverPort = 15289;
        if (host != null)
            host.Kill();
    }

    // The top screen as NAME, the game listed under a name of its own (when gameName is given) and
    // Play Now hosting on serverPort.
    static void TopScreen(string gameName, int serverPort)
    {
        NetworkSettings.gameName = gameName ?? NetworkSettings.gameName;
        NetworkSettings.serverPort = serverPort;
        Play.Load("Scene1_ConnectMenu");
        Play.Type(1, "Alice");
        Play.Click("Play");
    }

    // Runs frames while the network works in real time, until done.
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Thread.Sleep(10);
            Host.Frame();
        }
        Assert.True(done(), GUIRecorder.Describe());
    }

    // Another process hosts as NAME on that port (the example program, as a player starts it).
    void HostElsewhere(string name, int port)
    {
        string example = typeof(Scene1_ConnectMenu).Assembly.Location;
        host = Process.Start(new ProcessStartInfo("dotnet", "\"" + example + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true });
        host.StandardInput.Write("type 1 " + name + "\nclick Play\nclick Host Server\ntype 1 " + port + "\nclick Host a Server\nwait 60\n");
        host.StandardInput.Flush();
        host.BeginOutputReadLine();
        for (int i = 0; i < 300 && !MasterServer.PollHostList().Any(h => h.port == port); i++)
        {
            Thread.Sleep(100);
            MasterServer.RequestHostList(NetworkSettings.gameName);
        }
        MasterServer.ClearHostList();
    }

    // Lists a host in the master server's list (the file every process on this machine shares),
    // for as long as this process lives.
    static void ListHost(string name, int port, int players, int limit)
    {
        string line = string.Join("\t", Environment.ProcessId, NetworkSettings.gameName, name, "", "127.0.0.1", port, players, limit, 0);
        File.AppendAllText(Path.Combine(Path.GetTempPath(), "unity-standin-master-server.txt"), line + "\n");
    }

    [Fact]
    public void M1_NamePrompt()
    {
        Play.Load("Scene1_ConnectMenu");
        Assert.True(Play.Shows("Enter your name.") && !Play.Shows("Play"));
        Assert.True(Play.Shows("Fusion 2.15"));
        Play.Type(1, "   ");
        Assert.True(Play.Shows("Enter your name.") && !Play.Shows("Play"));
        Play.Type(1, "  Bob  ");
        Assert.Equal("Bob", PlayerPrefs.GetString("playerName"));
        Play.Type(1, "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123");
        Assert.True(Play.Shows("ABCDEFGHIJKLMNOPQRSTUVWXY"));
        Play.Click("Play");
        Assert.True(Play.Shows("Play Now") && Play.Shows("Host Server") && Play.Shows("Find Game"));
        Play.Click("Back");
        Assert.True(Play.Shows("Play"));
    }

    // A port in use shows the error box; Close clears it and a retry on a free port hosts with the
    // same players, clamped to 10 and one less passed.
    [Fact]
    public void M2_HostServer_PortInUse()
    {
        TcpListener taken = new TcpListener(IPAddress.Any, 28101);
        taken.Start();
        try
        {
            TopScreen(null, 28100);
            Play.Click("Host Server");
            Play.Type(1, "28101");
            Play.Type(2, "15");
            Play.Type(2, "x");
            Play.Click("Host a Server");
            Assert.True(Play.Shows("Error") && !Network.isServer);
            Play.Click("Close");
            Assert.False(Play.Shows("Error"));
            Play.Type(1, "28102");
            Play.Click("Host a Server");
            Assert.True(Network.isServer);
            Assert.Equal(9, Network.maxConnections);
            Assert.True(Play.Shows("Starting the game!"));
            Host.Frame();
            Assert.Equal("Scene2_TeamModeSelect", Host.Scene);
        }
        finally
        {
            taken.Stop();
        }
    }

    [Fact]
    public void M3_DirectConnect()
    {
        HostElsewhere("Dan", 28110);
        TopScreen(null, 28100);
        Play.Click("Direct IP Connect");
        Assert.True(Play.Shows("127.0.0.1") && Play.Shows("28100"));
        Play.Type(2, "28110");
        Play.Click("Connect");
        Assert.True(Play.Shows("Trying to connect to 127.0.0.1:28110"));
        Until(() => Host.Scene == "Scene2_TeamModeSelect");
        Assert.True(Network.isClient);
    }

    [Fact]
    public void M3_ConnectionRefused()
    {
        TopScreen(null, 28100);
        Play.Click("Direct IP Connect");
        Play.Type(2, "28111");
        Play.Click("Connect");
        Until(() => Play.Shows("Error"));
        Assert.Contains(GUIRecorder.Controls, c => c.Text.Contains("ConnectionFailed"));
        Assert.True(GUIRecorder.Controls.FindIndex(c => c.Text == "Error") > GUIRecorder.Controls.FindIndex(c => c.Text == "MenuBackground"));
        Play.Click("Close");
        Assert.True(Play.Shows("Connect") && !Play.Shows("Error") && !Network.isClient);
    }

    [Fact]
    public void M4_FindGameAndJoin()
    {
        HostElsewhere("Erin28120", 28120);
        TopScreen(null, 28100);
        Play.Click("Find Game");
        Until(() => Play.Shows("Erin28120's game "));
        Rect row = GUIRecorder.Controls.First(c => c.Text == "Erin28120's game ").Rect;
        Assert.Contains(GUIRecorder.Controls, c => c.Text == "1/8" && c.Rect.y == row.y);
        Rect join = GUIRecorder.Controls.First(c => c.Text == "Join" && c.Rect.y == row.y).Rect;
        GUIRecorder.ClickAt(join.x + 10, join.y + 10);
        Host.Frame();
        Assert.True(Play.Shows("Connecting"));
        Until(() => Host.Scene == "Scene2_TeamModeSelect");
        Assert.True(Network.isClient);
    }

    // A full host is shown Full, without Join; Play Now passes it over.
    [Fact]
    public void M4_FullHost()
    {
        TopScreen("ConnectMenuTests full " + Environment.ProcessId, 28131);
        Play.Click("Find Game");
        Assert.True(Play.Shows("No games found.."));
        ListHost("Fay's game", 28130, 2, 2);
        Play.Click("Refresh");
        Assert.True(Play.Shows("Fay's game ") && Play.Shows("2/2") && Play.Shows("Full") && !Play.Shows("Join"));
        Play.Click("Back");
        Play.Click("Play Now");
        Host.Run(6f);
        Assert.True(Network.isServer);
    }

    // With no host, Play Now looks for a while, then hosts a game of 7 itself.
    [Fact]
    public void M5_PlayNow_NoHost()
    {
        TopScreen("ConnectMenuTests none " + Environment.ProcessId, 28140);
        Play.Click("Play Now");
        Assert.True(Play.Shows("Looking for a game..."));
        Play.Click("Cancel");
        Assert.True(Play.Shows("Host Server"));
        Play.Click("Play Now");
        Host.Run(3f);
        Assert.False(Network.isServer);
        Host.Run(3f);
        Assert.True(Network.isServer);
        Assert.Equal(7, Network.maxConnections);
        Assert.Equal(28140, Network.player.port);
        Host.Frame();
        Assert.Equal("Scene2_TeamModeSelect", Host.Scene);
    }

    // A listed host that refuses: Play Now keeps trying, and after 10 tries offers Just host.
    [Fact]
    public void M5_PlayNow_JustHost()
    {
        TopScreen("ConnectMenuTests refused " + Environment.ProcessId, 28151);
        ListHost("Gil's game", 28150, 1, 8);
        Play.Click("Play Now");
        Until(() => Play.Shows("Just host"));
        Assert.True(NetworkMultiplayerMenuTries() >= 10);
        Play.Click("Just host");
        Assert.True(Network.isServer);
        Assert.Equal(8, Network.maxConnections);
        Assert.Equal(28151, Network.player.port);
        Host.Frame();
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("ERROR"));
    }

    static int NetworkMultiplayerMenuTries()
    {
        return ((NetworkMultiplayerMenu)UnityEngine.Object.FindObjectOfType(typeof(NetworkMultiplayerMenu))).tryingToConnectPlayNowNumber;
    }

    // Soldier hosts on port 3000 and loads the tutorial lobby; after a failed tutorial host, Back
    // restores the lobby for a later host.
    [Fact]
    public void M6_SoldierTutorial()
    {
        TcpListener taken = new TcpListener(IPAddress.Any, 3000);
        taken.Start();
        TopScreen(null, 28100);
        Play.Click("Tutorials");
        Play.Click("Pilot");
        Play.Click("Hacker");
        Assert.True(Play.Shows("Soldier") && !Network.isServer);
        Play.Click("Soldier");
        taken.Stop();
        Play.Click("Close");
        Play.Click("Back");
        Play.Click("Host Server");
        Play.Type(1, "28160");
        Play.Click("Host a Server");
        Host.Frame();
        Assert.Equal("Scene2_TeamModeSelect", Host.Scene);

        TopScreen(null, 28100);
        Play.Click("Tutorials");
        Play.Click("Soldier");
        Assert.True(Network.isServer);
        Assert.Equal(1, Network.maxConnections);
        Assert.Equal(3000, Network.player.port);
        Host.Frame();
        Assert.Equal("Tutorial_Soldier_Lobby", Host.Scene);
    }
}
