// Scene2_TeamModeSelect: the lobby. persistedGameInfo carries the player list, the chat and the
// end-game board across levels; a second object holds the team, mode and level select GUI.
using UnityEngine;

public static class Scene2_TeamModeSelect
{
    public static void Build()
    {
        GameObject info = new GameObject("persistedGameInfo");
        // The object carrying the chat, player list and board gets its own NetworkView.
        info.AddComponent<NetworkView>();
        FPSChat chat = info.AddComponent<FPSChat>();
        chat.skin = Art.Skin("ServerMessage", "All", "RedTeamOnly", "BlueTeamOnly");
        // Where the chat window sits while in the lobby.
        chat.chatWindowPositionLobby = new Vector2(768, 830);
        info.AddComponent<NetworkPlayerConnectionInfo>();
        EndGameStatBoardGUI board = info.AddComponent<EndGameStatBoardGUI>();
        // Disabled, so its OnGUI is not called and the board stays hidden until something enables
        // it.
        board.enabled = false;

        GameObject select = new GameObject("GameModeSelect");
        select.AddComponent<NetworkView>();
        GUIGameModeSelect gui = select.AddComponent<GUIGameModeSelect>();
        // The skin's styles, looked up by these names.
        gui.guiSkin = Art.Skin("backgroundStyle", "startTheGameButton", "allTeamsReadyButton",
            "ModeSelectButton0", "ModeSelectButton1", "ModeSelectButton2", "leftArrowButton", "rightArrowButton",
            "redTeamIconNotSelected", "blueTeamIconNotSelected", "RedTeamArea", "BlueTeamArea",
            "undecidedPlayerName", "fpsPlayerName", "racerPlayerName", "puzzlePlayerName", "otherTeamPlayerName");
        gui.redTeamIconTexture = Art.Texture("RedTeamIcon");
        gui.blueTeamIconTexture = Art.Texture("BlueTeamIcon");
        gui.redTeamGrayIconTexture = Art.Texture("RedTeamGrayIcon");
        gui.blueTeamGrayIconTexture = Art.Texture("BlueTeamGrayIcon");
        // Three textures each, loaded under a base name; the mode set matches ModeSelectButton0 to
        // 2.
        gui.gameActiveModeTextures = Art.Textures("ActiveMode", 3);
        gui.fpsInstructionScreens = Art.Textures("SoldierSlide", 3);
        gui.racerInstructionScreens = Art.Textures("PilotSlide", 3);
        gui.puzzleInstructionScreens = Art.Textures("HackerSlide", 3);
        gui.teamSelectScreenInstructions = Art.Textures("TeamSelectSlide", 3);
        gui.fpsDisplayScreenRed = Art.Texture("SoldierRed");
        gui.racerDisplayScreenRed = Art.Texture("PilotRed");
        gui.puzzleDisplayScreenRed = Art.Texture("HackerRed");
        gui.fpsDisplayScreenBlue = Art.Texture("SoldierBlue");
        gui.racerDisplayScreenBlue = Art.Texture("PilotBlue");
        gui.puzzleDisplayScreenBlue = Art.Texture("HackerBlue");
        // The boxes side by side, red, undecided, blue, around the name lists' start positions.
        gui.teamDecisionGroupLocation = new Vector2(40, 380);
        gui.teamDecisionGroupSize = new Vector2(1200, 440);
        gui.teamBoxSize = new Vector2(380, 440);
        gui.undecidedTeamBoxSize = new Vector2(380, 440);
        gui.redTeamBoxLocation = new Vector2(0, 0);
        gui.undecidedTeamBoxLocation = new Vector2(400, 0);
        gui.blueTeamBoxLocation = new Vector2(800, 0);
        // The server's buttons clear of the icons, each slide's arrows under it.
        gui.serverTeamsReadyButtonPosition = new Vector2(0, 200);
        gui.serverStartGameButtonPosition = new Vector2(0, 200);
        gui.instructionScrollButtonSize = new Vector2(60, 60);
        // The arrows are 60 square; the slide arrows sit at y 730 with the right one 259 to the
        // right of the left one.
        gui.instructionScrollButtonLeftPos = new Vector2(600, 730);
        gui.instructionScrollButtonRightPos = new Vector2(859, 730);
        // The team select slide's arrows sit higher, at y 660, and wider apart, at 600 and 1176.
        gui.teamSelectScreenInstructionScrollButtonLeftPos = new Vector2(600, 660);
        gui.teamSelectScreenInstructionScrollButtonRightPos = new Vector2(1176, 660);
    }
}
