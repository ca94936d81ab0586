/*
 * Draws an in-game chat window with Unity's immediate-mode GUI, sends typed lines to every peer
 * through a networkView RPC, and keeps received lines in a capped history. Pressing Enter focuses
 * the input field. A second Enter, or a left click in puzzle game mode, goes through HitEnter,
 * which broadcasts to ApplyGlobalChatText on all peers. Layout switches between lobby, game and
 * puzzle-game presets, and outside the lobby the window fades and hides after the last message
 * unless the player is typing. SetNetworkPlayerNode must be called before SetToGameMode or any
 * game-mode drawing, since both read the local player node.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FPSChat : MonoBehaviour {
    public enum ChatEntryMode {
        ServerMessage,
        All,
        RedTeamOnly,
        BlueTeamOnly,
    }
    public GUISkin skin;  // the gui skin that holds our gui styles
    /// <summary>
    /// Active window rectangle; it is overwritten from one of the presets below by the SetTo*Mode
    /// methods and on every OnGUI pass.
    /// </summary>
    Vector2 chatWindowPosition = new Vector2(768, 116);
    Vector2 chatWindowSize = new Vector2(500, 180);
    // -------------------------Lobby Mode---------------------------------------
    public Vector2 chatWindowPositionLobby = new Vector2(768, 116);
    public Vector2 chatWindowSizeLobby = new Vector2(500, 180);
    // --------------------------------------------------------------------------
    // -------------------------Outside Race Mode--------------------------------
    public Vector2 chatWindowPositionGameStarted = new Vector2(768, 116);
    public Vector2 chatWindowSizeGameStarted = new Vector2(500, 180);
    // --------------------------------------------------------------------------
	// In which we need different window. OH PUZZLE MODE
	// -------------------Puzzle Inside Race Mode--------------------------------
    public Vector2 chatWindowPositionGameStartedPuzzle = new Vector2(600, 800);
    public Vector2 chatWindowSizeGameStartedPuzzle = new Vector2(500, 180);
    // --------------------------------------------------------------------------
	
    bool isLobbyMode = true;
    /// <summary>
    /// False means "Team Only" is ticked, so HitEnter tags outgoing messages with the sender's
    /// team.
    /// </summary>
    bool isSendMessageToAll = true;
    string inputField = String.Empty;
    List<FPSChatEntry> chatEntries = new List<FPSChatEntry>();
    Vector2 scrollPosition;
    public bool showChat = false;
    /// <summary>
    /// ApplyGlobalChatText drops the oldest entry once the count exceeds this value.
    /// </summary>
    public int maxChatHistory = 20;
    public bool autoHide = true;      // Should the chat screen auto hide?
    /// <summary>
    /// With the defaults 8 and 4, messages show fully for 4 s, fade over the next 4 s, and the
    /// window is then hidden.
    /// </summary>
    public float timeBetweenMessagesToAutoHide = 8f;
    public float timeMessagesStartFading = 4f;
    public float teamOnlyToggleSize = 90;

    string playerName;
    /// <summary>
    /// Time of the last send or close; an Enter within 0.25 s of it does not reopen the input
    /// field.
    /// </summary>
    float lastUnfocus = 0;
    Rect window;
    NetworkPlayerConnectionInfo networkPlayerConnectionInfo;

    // keep stuff that we need for later scope.
    NetworkPlayerNode localPlayerNode = null;
    /// <summary>
    /// Also reset when the local player sends or closes chat, which restarts the fade timer.
    /// </summary>
    float timeLastMessageReceived = 0;  // doing funky fade stuff.
    float fadeTime = 0;                 // master fade time.

    /// <summary>
    /// One history line; mode picks both who may see it and the GUIStyle name it is drawn with.
    /// </summary>
    public struct FPSChatEntry{
        public string Name;
        public string Text;
        public ChatEntryMode mode;
        public FPSChatEntry(string name, string text, ChatEntryMode mode) {
            this.Name = name;
            this.Text = text;
            this.mode = mode;
        }
    };

    public static bool usingChat = false; // This was made static to easily retrive the information of whether or not this player was using chat

    void Awake(){
        usingChat = false;
        // Computed only once here, so changing the two public timings after Awake does not change
        // the fade length.
        fadeTime = timeBetweenMessagesToAutoHide - timeMessagesStartFading;
        SetToLobbyMode();
    }

    /// <summary>
    /// Hides the window and clears the history; RegisterChatOwner shows it again.
    /// </summary>
    public void CloseChatWindow() {
        showChat = false;
        inputField = String.Empty;
        chatEntries = new List<FPSChatEntry>();
    }
    public void RegisterChatOwner(string chatOwner) {
        playerName = chatOwner;
        // An empty owner name gets "RandomName" plus an integer from 1 to 998, since the int
        // overload of Random.Range excludes its maximum.
        if (string.IsNullOrEmpty(playerName)) {
            playerName = "RandomName" + UnityEngine.Random.Range(1, 999);
        }
        showChat = true;
        inputField = String.Empty;
        chatEntries = new List<FPSChatEntry>();
    }

    public void SetToLobbyMode() {
        isLobbyMode = true;
        chatWindowPosition = chatWindowPositionLobby;
        chatWindowSize = chatWindowSizeLobby;

        // Restores full opacity, because the fade in OnGUI may have left GUI.color alpha below 1.
        Color color = GUI.color;
        color.a = 1f;
        GUI.color = color;
        Screen.lockCursor = false;
    }

    public void SetNetworkPlayerNode(NetworkPlayerNode localPlayerNode) {
        this.localPlayerNode = localPlayerNode;
    }

    /// <summary>
    /// Team chat needs a local node that is on a team.
    /// </summary>
    public bool CanSendMessageToTeam() {
        return !(localPlayerNode == null || localPlayerNode.GetTeam() == Team.None);
    }

    bool allowMouseStop = false;
    public void SetToGameMode() {
        isLobbyMode = false;
        if (localPlayerNode.GetGameMode() == GameMode.Puzzle)
        {
            chatWindowPosition = chatWindowPositionGameStartedPuzzle;
            chatWindowSize = chatWindowSizeGameStartedPuzzle;
            // Lets one left click close chat in puzzle mode; GlobalChatWindow clears this flag
            // after that single use.
            allowMouseStop = true;
        }
        else {
             chatWindowPosition = chatWindowPositionGameStarted;
             chatWindowSize = chatWindowSizeGameStarted;
        }
    }

    void OnGUI() {
        if (!showChat) {
            return;
        }

        // When hitting enter to make window visible.
        if (Event.current.type == EventType.KeyDown && Event.current.character == '\n' && inputField.Length <= 0) {
            // The first empty Enter focuses window 5 and the named field; when already typing, an
            // empty Enter closes chat without sending.
            if (usingChat == false) {
                if (lastUnfocus + .25 < Time.time) {
                    usingChat = true;
                    GUI.FocusWindow(5);
                    GUI.FocusControl("Chat input field");
                    // Turn off autohide since we are using chat.
                    autoHide = false;
                    if(localPlayerNode != null && localPlayerNode.playerScript != null)
                        localPlayerNode.playerScript.OnUsingChat();
                }
            }
            else
            {
                HitEnter(null);
                timeLastMessageReceived = Time.time;
            }
        }

        // Dont care about these messages.
        if (!isLobbyMode && Time.time > (timeLastMessageReceived + timeBetweenMessagesToAutoHide) && autoHide) {
            return;
        }

        GUI.skin = skin;
        // Scales GUI coordinates from the native resolution to the real screen, so on a screen
        // half the native width, x = 768 lands at pixel 384.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity,
                                   new Vector3((float)Screen.width / GUIGlobals.nativeHorizontalResolution,
                                               (float)Screen.height / GUIGlobals.nativeVerticalResolution, 1));

        // Fade out the chat window when it is time is out.
        if (!isLobbyMode && Time.time > (timeLastMessageReceived + timeMessagesStartFading) && autoHide) {
            // With the defaults, fadeTime is 4; 6 s after the last message, 4 - (6 - 4) = 2 s
            // remain and alpha is 0.5; at 8 s alpha reaches 0 and the earlier check stops drawing.
            float timeLeftBeforeFadingCompletly = fadeTime - (Time.time - (timeLastMessageReceived + timeMessagesStartFading));
            float alpha = timeLeftBeforeFadingCompletly / fadeTime;
            // This is when this damn chat dies.
            Color color = GUI.color;
            color.a = alpha;
            GUI.color = color;
        }

        // Chosen again on every pass, so a change of game mode or of the preset fields appears on
        // the next frame.
        if (isLobbyMode) {
            chatWindowPosition = chatWindowPositionLobby;
            chatWindowSize = chatWindowSizeLobby;
        }// Started Game 
        else if(localPlayerNode.GetGameMode() == GameMode.Puzzle) {
            chatWindowPosition = chatWindowPositionGameStartedPuzzle;
            chatWindowSize = chatWindowSizeGameStartedPuzzle;
        }else {
            chatWindowPosition = chatWindowPositionGameStarted;
            chatWindowSize = chatWindowSizeGameStarted;

        }
        
        window = new Rect(chatWindowPosition.x, chatWindowPosition.y, chatWindowSize.x, chatWindowSize.y);
        // The id 5 must match the id passed to GUI.FocusWindow in the Enter handling.
        window = GUI.Window(5, window, GlobalChatWindow, string.Empty);
    }

    /// <summary>
    /// Window body: the history scroll view, the team toggle and the text field, plus sending on
    /// Enter with text and the puzzle-mode click close.
    /// </summary>
    public void GlobalChatWindow(int id) {
        GUILayout.BeginVertical();
        GUILayout.Space(10f); // hack this heavy. space out the text lol
        GUILayout.EndVertical();
        
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        foreach (FPSChatEntry entry in chatEntries) {
            GUILayout.BeginHorizontal();
            // Team-only entries are drawn only for players on that team, but their empty row and
            // spacing are still laid out.
            switch (entry.mode) {
                case ChatEntryMode.ServerMessage:
                    // The enum name is used as a style name, so the skin needs styles named
                    // ServerMessage, All, RedTeamOnly and BlueTeamOnly.
                    GUILayout.Label(entry.Text, entry.mode.ToString());
                    break;
                case ChatEntryMode.All:
                    GUILayout.Label(entry.Name + ": " + entry.Text, entry.mode.ToString());
                    break;
                case ChatEntryMode.RedTeamOnly:
                    if (localPlayerNode.GetTeam() == Team.Red) {
                        GUILayout.Label(entry.Name + ": " + entry.Text, entry.mode.ToString());
                    }
                    break;
                case ChatEntryMode.BlueTeamOnly:
                    if (localPlayerNode.GetTeam() == Team.Blue) {
                        GUILayout.Label(entry.Name + ": " + entry.Text, entry.mode.ToString());
                    }
                    break;
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(3f);
        }
        GUILayout.EndScrollView();
        // HitEnter must happen before text box.
        if (Event.current.type == EventType.KeyDown && Event.current.character == '\n' && inputField.Length > 0) {
            HitEnter(inputField);
        }
        GUILayout.BeginHorizontal();
        
        // The toggle appears only when team chat is possible, but once ticked it stays visible so
        // the player can untick it.
        if (isSendMessageToAll) {
            if (CanSendMessageToTeam()) {
                bool teamButton = GUILayout.Toggle(!isSendMessageToAll, " Team Only", GUILayout.Width(teamOnlyToggleSize));
                isSendMessageToAll = !teamButton;
            }
        } 
        else {
            bool teamButton = GUILayout.Toggle(!isSendMessageToAll, " Team Only", GUILayout.Width(teamOnlyToggleSize));
            isSendMessageToAll = !teamButton;
        }

        // This name must match the string given to GUI.FocusControl in OnGUI.
        GUI.SetNextControlName("Chat input field");
        inputField = GUILayout.TextField(inputField);
        GUILayout.EndHorizontal();
		
		// Closes chat without sending, and the typed text is discarded.
		if(allowMouseStop == true && Input.GetKeyDown("mouse 0") && usingChat == true)
		{
            allowMouseStop = false;
	   		HitEnter(null);
			timeLastMessageReceived = Time.time;
		}
    }

    /// <summary>
    /// A non-empty message is broadcast with RPCMode.All, so the sender's own history is filled by
    /// the same RPC; the typing state is reset even when nothing is sent.
    /// </summary>
    public void HitEnter(string msg) {
        if (!string.IsNullOrEmpty(msg)) {
            msg = msg.Replace("\n", String.Empty); // Never needed before cause awhile back TextField would take \n character. no logner happens
            ChatEntryMode chatEntryMode = ChatEntryMode.All;
            // A player with team chat selected but on neither Red nor Blue falls back to All.
            if (!isSendMessageToAll && CanSendMessageToTeam() && localPlayerNode != null) {
                if (localPlayerNode.GetTeam() == Team.Red) {
                    chatEntryMode = ChatEntryMode.RedTeamOnly;
                } else if (localPlayerNode.GetTeam() == Team.Blue) {
                    chatEntryMode = ChatEntryMode.BlueTeamOnly;
                }
            }
            networkView.RPC("ApplyGlobalChatText", RPCMode.All, playerName, msg, (int)chatEntryMode);
        }

        inputField = String.Empty;
        GUI.UnfocusWindow();
        // Starts the 0.25 s window in which Enter cannot reopen the input.
        lastUnfocus = Time.time;
        usingChat = false;
        // Turn back on auto hide when we are not using chat
        autoHide = true;
        if ( localPlayerNode != null && localPlayerNode.playerScript != null) {
            localPlayerNode.playerScript.OnNotUsingChat();
		}
    }

    [RPC]
    public void ApplyGlobalChatText(string name, string msg, int modeInt) {
        // Turns the integer sent over the network back into the enum; 0 is ServerMessage.
        ChatEntryMode mode = (ChatEntryMode)Enum.ToObject(typeof(ChatEntryMode),modeInt);
        FPSChatEntry entry = new FPSChatEntry(name, msg, mode);
        chatEntries.Add(entry);
        // With the default 20, adding a 21st entry removes the oldest, so the list stays at 20.
        if (chatEntries.Count > maxChatHistory) {
            chatEntries.RemoveAt(0);
        }
        // Should auto move to bottom of chat window?
        scrollPosition.y = 1000000f;
        timeLastMessageReceived = Time.time;   // Used for auto chat hide
    }

    /// <summary>
    /// Posts a server message with an empty name: it is applied locally first, then sent to the
    /// other peers only when there are connections.
    /// </summary>
    public void AddGameChatMessage(string str) {
        ApplyGlobalChatText(string.Empty, str, 0);
        // Server doesnt need to send it to itself
        if (Network.connections.Length > 0) {
            networkView.RPC("ApplyGlobalChatText", RPCMode.Others, string.Empty, str, 0);
        }
    }
}
