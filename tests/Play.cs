// Plays the game as the example program does: the same scenes, frames, keys and GUI clicks.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public static class Play
{
    public static void Load(string scene)
    {
        Host.Reset();
        Scenes.RegisterAll();
        Host.LoadScene(scene);
        Host.Frame();
    }

    public static void Click(string text)
    {
        Assert.True(GUIRecorder.Click(text), "no control \"" + text + "\" in\n" + GUIRecorder.Describe());
        Host.Frame();
    }

    public static void Type(int field, string text)
    {
        Assert.True(GUIRecorder.Type(field, text), "no text field " + field + " in\n" + GUIRecorder.Describe());
        Host.Frame();
    }

    public static bool Shows(string text)
    {
        return GUIRecorder.Controls.Any(c => c.Text == text);
    }

    // Hosts on that port as Alice and enters the lobby, as the connect menu does.
    public static NetworkPlayerConnectionInfo Lobby(int port)
    {
        Host.Reset();
        Scenes.RegisterAll();
        PlayerPrefs.SetString("playerName", "Alice");
        Network.InitializeServer(1, port, false);
        Host.LoadScene("Scene2_TeamModeSelect");
        Host.Frame();
        return HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
    }

    // Another process's player, as its RPCs name it.
    public static NetworkPlayer Player(int number)
    {
        return (NetworkPlayer)typeof(NetworkPlayer).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0].Invoke(new object[] { number });
    }

    // Hosts on that port as Alice, picks the team and the mode in the lobby's GUI, the level with the
    // server's level button, starts the game and runs frames until the player has spawned.
    public static void StartGame(Team team, GameMode mode, int port, string level = "Level-Gauntlet")
    {
        Lobby(port);
        foreach (string button in new[] { team == Team.Red ? "redTeamIconNotSelected" : "blueTeamIconNotSelected",
            "allTeamsReadyButton", "ModeSelectButton" + (int)mode, level == "Level-Gorge" ? "Gauntlet" : null, "startTheGameButton" })
        {
            if (button == null)
                continue;
            Click(button);
            Host.Frame();
        }
        for (int i = 0; i < 100 && !(Host.Scene == level && NetworkMainGameStart.isAllPlayersReady); i++)
            Host.Frame();
        Assert.True(NetworkMainGameStart.isAllPlayersReady, "the player did not spawn in " + level + "\n" + string.Join("\n", Host.Log));
    }
}
