/*
 * Draws the main menu with Unity IMGUI as a small state machine. It first shows a name prompt,
 * then, once Play sets advancedMode, the screen picked by _menuState, and a separate play-now
 * screen whenever playNowMode is set. Every action is handed to the NetworkMultiplayerMenu on the
 * same GameObject, which hosts, connects, lists hosts and reports errors through its errorMessage
 * field. The menu never waits on a result: each OnGUI call rereads that component's state, and as
 * soon as Network reports this instance as client or server it stops drawing the menu and loads
 * levelToConnectTo. Awake must run first, since it fetches that component and seeds the ports from
 * it.
 */
using System;
using UnityEngine;

public class NetworkConnectMenuGUI : MonoBehaviour
{
     public GUISkin guiSkin;
    
    /// <summary>
    /// Static, so these flags outlive a scene load; Awake clears both so the menu always opens on
    /// the name prompt.
    /// </summary>
    public static bool playNowMode = false;
    public static bool advancedMode = false;
    
    public enum MenuStates { TopLevel, FindGame, HostGame, DirectConnect, Tutorials }
    /// <summary>
    /// Picks which screen OnGUI draws, and only matters while advancedMode is true; only the screen
    /// methods change it.
    /// </summary>
    public MenuStates _menuState = MenuStates.TopLevel;
    
    public Texture2D backgroundImage;
    
    public Vector2  backgroundImageSize = new Vector2(1280f, 1024f);
    public Vector2 loginBoxLocation = new Vector2(0f, 0f);
    public Vector2 loginEnterNameTextLocation = new Vector2(0f, 0f);
    
    public Vector2 loginNameTextFieldLocation = new Vector2(54f, 30f);
    
    public Vector2 loginNameErrorLocation = new Vector2(10f, 64f);
    
    /// <summary>
    /// Position and size of the name prompt group; the box, text field, Play button and error label
    /// are placed relative to this group's corner.
    /// </summary>
    public Vector2 loginGroupLocation = new Vector2(825f, 350f);
    public Vector2 loginGroupSize = new Vector2(260f, 300f);
    
    public Vector2 playButtonOffset = new Vector2(54.0f, 62.0f);
    
    public Vector2 advancedLoginGroupLocation = new Vector2(950f, 500f);
    public Vector2 backToMainMenuButtonLocation = new Vector2(455f, 90f);
    public Vector2 advancedLoginGroupSize = new Vector2(1024f, 768f);
    
    /// <summary>
    /// Passed as the maxLength of the name TextField, so typing stops at 25 characters.
    /// </summary>
    public int maxPlayerNameLength = 25;
    
    /// <summary>
    /// hostPort is edited on the host screen, while serverPort keeps the value from Awake and is
    /// used by the play-now hosting paths.
    /// </summary>
    int hostPort;
    int serverPort;
    public static float playNowModeStarted;

    public Vector2 listGUIOffset = new Vector2(-310, -90);
    public Vector2 directConnectOffset = new Vector2(85, -90);
    public Vector2 hostGUIOffset = new Vector2(85, 55);

    /// <summary>
    /// Used by the host screen and by the play-now Just host button; the host screen clamps it in
    /// place and hosts with one less.
    /// </summary>
    int hostPlayers = 8;
    int connectPort;
    string connectIP = String.Empty;
    /// <summary>
    /// Scene loaded once connected or hosting; the Soldier tutorial button overwrites it, so the
    /// tutorial lobby loads instead of the default, and the tutorial screen's Back restores it.
    /// </summary>
    public string levelToConnectTo = "Scene2_TeamModeSelect";
    
    /// <summary>
    /// Static, so the chosen name stays readable after this scene is gone; Awake refills it from
    /// PlayerPrefs.
    /// </summary>
    public static string myPlayerName = "MyPlayerName";
    
    NetworkMultiplayerMenu multiplayerScript;

    Vector2 scrollPosition = new Vector2();
    
    /// <summary>
    /// Reused on every OnGUI call; its normal background is set to backgroundImage so a plain Label
    /// draws the image.
    /// </summary>
    GUIStyle backgroundStyle = new GUIStyle();
    
    
    void Awake()
    {
        Screen.lockCursor = false;
        
        // PlayerPrefs.GetString returns an empty string when no name is saved, which keeps the
        // Play button hidden until a name is typed.
        myPlayerName = PlayerPrefs.GetString("playerName");
        multiplayerScript = GetComponent<NetworkMultiplayerMenu>();
        // All three ports start from the multiplayer component's port, so this line needs that
        // component on the same GameObject.
        connectPort = hostPort = serverPort = multiplayerScript.GetServerPort();
        connectIP = "127.0.0.1";
        
        playNowMode = false;
        advancedMode = false;
    }
    
    void OnGUI()
    {
        // Once connected or hosting, a loading notice replaces the menu. LoadLevel is called again
        // on each OnGUI call until the scene switches, and the return skips all menu drawing.
        if(Network.isClient || Network.isServer)
        {
            GUI.Box(new Rect(Screen.width/4, Screen.height/2-30, 450f, 50f),"");
            
            if(Application.CanStreamedLevelBeLoaded(levelToConnectTo))
            {
                GUI.Label(new Rect(Screen.width/4+10, Screen.height/2-25, 285f, 150f), "Starting the game!");
                Application.LoadLevel(levelToConnectTo);
            }
            else
            {
                // Streaming progress runs from 0 to 1; for example 0.456 becomes Floor(45.6) = 45
                // %.
                GUI.Label(new Rect(Screen.width/4+10, Screen.height/2-25, 285f, 150f), "Loading the game: "+ Mathf.Floor(Application.GetStreamProgressForLevel(levelToConnectTo) * 100) + " %");
            }
            return;
        }
        
        GUI.skin = guiSkin;

        backgroundStyle.normal.background = backgroundImage;
        
        // Scales all later GUI coordinates from the native resolution in GUIGlobals to the real
        // screen, so the fixed rectangles below are in native-resolution units.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(Screen.width/GUIGlobals.nativeHorizontalResolution, Screen.height/GUIGlobals.nativeVerticalResolution, 1.0f));
        GUI.Label(new Rect(0,0,backgroundImageSize.x,backgroundImageSize.y),"",backgroundStyle);

        // Drawn after the background, which would otherwise cover it. Close clears the message,
        // which also lets advanced mode draw its screens again.
        if(!String.IsNullOrEmpty(multiplayerScript.errorMessage))
        {
            GUI.Box(new Rect(Screen.width/2-100, Screen.height/2-60, 200f,60f), "Error");
            GUI.Label(new Rect(Screen.width/2-90, Screen.height/2-50, 180f,50f), multiplayerScript.errorMessage);
            if(GUI.Button(new Rect(Screen.width/2+40, Screen.height/2-30,50, 20), "Close"))
            {
                multiplayerScript.errorMessage = String.Empty;
            }
        }

        if(playNowMode)
        {
            playNowFunction();
        }
        else if(advancedMode)
        {
            // Advanced screens stay hidden while an error is pending, so the user must close the
            // error box first.
            if(String.IsNullOrEmpty(multiplayerScript.errorMessage))
            {
                switch(_menuState)
                {
                    case MenuStates.TopLevel:
                        topLevelGUI();
                        break;

                    case MenuStates.DirectConnect:
                        directConnectGUIWindow();
                        break;

                    case MenuStates.FindGame:
                        listGUI();
                        break;

                    case MenuStates.HostGame:
                        hostGUI();
                        break;

                    case MenuStates.Tutorials:
                        tutorialsGUI();
                        break;
                }
            }
        }
        else
        {
            GUI.BeginGroup( new Rect(loginGroupLocation.x, loginGroupLocation.y, loginGroupSize.x, loginGroupSize.y) );
            GUI.Box(new Rect(loginBoxLocation.x, loginBoxLocation.y, 600f, 300f), "Player's Name:" );
            
            myPlayerName = GUI.TextField(new Rect(loginNameTextFieldLocation.x, loginNameTextFieldLocation.y, 300f, 50f), myPlayerName, maxPlayerNameLength);
            // GUI.changed is set by the TextField edit, so the trimmed name is saved only when the
            // text changes; the field itself keeps the untrimmed text.
            if(GUI.changed)
            {
                PlayerPrefs.SetString("playerName", myPlayerName.Trim());
            }
            
            // A name made only of spaces counts as empty: "  " trims to length 0 and shows the
            // prompt instead of Play.
            if( myPlayerName.Trim().Length > 0 )
            {
                if(GUI.Button(new Rect(playButtonOffset.x, playButtonOffset.y, 200f, 80f),"Play"))
                {
                    advancedMode = true;
                }
            }
            else
            {
                GUI.Label(new Rect(loginNameErrorLocation.x, loginNameErrorLocation.y, 260f, 100f), "Enter your name.");
            }
            
            GUI.EndGroup();
        }

        // Drawn under the scaling matrix at _versionRect in every state except the connected
        // loading screen, which returned early.
        DisplayVersion();
    }
    
    public Rect _versionRect;
    void DisplayVersion()
    {
        GUI.Label(_versionRect, multiplayerScript.GetGameName());
    }

    /// <summary>
    /// Drawn on every OnGUI call while playNowMode is set. Each call passes playNowModeStarted to
    /// PlayNow and shows the returned status string.
    /// </summary>
    void playNowFunction()
    {
        if(GUI.Button(new Rect(490, 185, 75, 20), "Cancel"))
        {
            Network.Disconnect();
            playNowMode = false;
        }

        GUI.Box(new Rect(Screen.width/4, Screen.height/2-50, 420f, 50f),"");

        // After ten or more play-now attempts counted by the multiplayer component, a Just host
        // button offers hosting with hostPlayers on serverPort.
        if(multiplayerScript.tryingToConnectPlayNowNumber >= 10)
        {
            if(GUI.Button(new Rect(400, 185, 75, 20), "Just host"))
            {
                multiplayerScript.StartHost(hostPlayers, serverPort);
            }
        }

        String str = multiplayerScript.PlayNow(playNowModeStarted);

        // Only the exact string "failed" triggers hosting here; any other returned string is shown
        // as status text.
        if(str == "failed")
        {
            Debug.Log("PlayNow: No games hosted, so hosting one ourselves");
            multiplayerScript.StartHost(7, multiplayerScript.GetServerPort());
        }
        else
        {
            GUI.Label(new Rect(Screen.width/4+10, Screen.height/2-45, 385f, 50f), str);
        }
    }

    /// <summary>
    /// Each button only switches _menuState, with three exceptions: Play Now opens the play-now
    /// screen, Find Game also starts a forced host-list fetch so the list screen has data, and Back
    /// returns to the name prompt.
    /// </summary>
    void topLevelGUI()
    {
        if( GUI.Button(new Rect(700f, 300f, 500f, 90f), "Play Now"))
        {
            playNowModeStarted = Time.time;
            playNowMode = true;
        }

        if( GUI.Button(new Rect(700f, 400f, 500f, 90f), "Tutorials"))
        {
            _menuState = MenuStates.Tutorials;
        }

        if( GUI.Button(new Rect(700f, 500f, 500f, 90f), "Host Server"))
        {
            _menuState = MenuStates.HostGame;
        }

        if( GUI.Button(new Rect(700f, 600f, 500f, 90f), "Find Game"))
        {
            StartCoroutine(multiplayerScript.FetchHostList(true));
            _menuState = MenuStates.FindGame;
        }

        if( GUI.Button(new Rect(700f, 700f, 500f, 90f), "Direct IP Connect"))
        {
            _menuState = MenuStates.DirectConnect;
        }
        
        if( GUI.Button(new Rect(700f, 800f, 500f, 90f), "Back", "BackButton"))
        {
            advancedMode = false;
        }
    }

    void tutorialsGUI()
    {
        if( GUI.Button(new Rect(700f, 400f, 500f, 90f), "Soldier"))
        {
            print ("Pressed Soldier Tutorial");
            levelToConnectTo = "Tutorial_Soldier_Lobby";
            // Hosts with a player count of 1 on port 3000. Once hosting starts, OnGUI sees
            // Network.isServer and loads the tutorial lobby set just above.
            multiplayerScript.StartHost(1, 3000);
        }

        if( GUI.Button(new Rect(700f, 500f, 500f, 90f), "Pilot"))
        {
            
        }

        if( GUI.Button(new Rect(700f, 600f, 500f, 90f), "Hacker"))
        {

        }

        if( GUI.Button(new Rect(700f, 700f, 500f, 90f), "Back", "BackButton"))
        {
            levelToConnectTo = "Scene2_TeamModeSelect";
            _menuState = MenuStates.TopLevel;
        }
    }

    void hostGUI()
    {
        int parsedValue;

        GUI.Label(new Rect(700, 400, 300, 50), "Use port: " );
        // The field is rebuilt from hostPort on each call, so text that doesn't parse as an int,
        // such as "70a", leaves hostPort unchanged and the field snaps back.
        if(int.TryParse(GUI.TextField(new Rect(1000, 400, 140, 50), hostPort.ToString() ), out parsedValue))
            hostPort = parsedValue;
        
        GUI.Label(new Rect(700, 500, 300, 50), "Max Players: " );
        if(int.TryParse(GUI.TextField(new Rect(1000, 500, 80, 50), hostPlayers.ToString() ), out parsedValue))
            hostPlayers = parsedValue;

        if( GUI.Button(new Rect(700, 600, 500f, 90f), "Host a Server"))
        {
            // Clamps the count to 2..10 and then passes one less: 8 gives 7, and 15 gives 10 then
            // 9. The field keeps the clamped value, so a retry passes the same count.
            if(hostPlayers>10)
            {
                hostPlayers = 10;
            }
            else if(hostPlayers<2)
            {
                hostPlayers = 2;
            }
            
            multiplayerScript.StartHost(hostPlayers - 1, hostPort);
        }

        if( GUI.Button(new Rect(700, 700, 500f, 90f), "Back", "BackButton"))
        {
            _menuState = MenuStates.TopLevel;
        }
    }

    void directConnectGUIWindow()
    {
        // While the multiplayer component reports a connection in progress, only a status line
        // shows, with no Back button.
        if(multiplayerScript.nowConnecting)
        {
            GUI.Label(new Rect(700, 400, 500 , 90), "Trying to connect to "+connectIP+":"+connectPort);
        }
        else
        {
            connectIP = GUI.TextField(new Rect(700, 400, 300 , 60), connectIP );
            int parsedPort;
            // A port that doesn't parse keeps the previous value, as on the host screen.
            if(int.TryParse( GUI.TextField(new Rect(1050, 400, 100 , 60), connectPort.ToString() ), out parsedPort))
                connectPort = parsedPort;

            if( GUI.Button(new Rect(700, 550, 500f, 90f), "Connect"))
            {
                // listGUI fills this third argument with a host's useNat flag; here it is always
                // true.
                multiplayerScript.Connect(connectIP, connectPort, true);
            }

            if( GUI.Button(new Rect(700, 650, 500f, 90f), "Back", "BackButton"))
            {
                _menuState = MenuStates.TopLevel;
            }
        }
    }

    void listGUI()
    {
        int noGames = 0;

        // Called on every draw of the list, before sortedHostList is read.
        multiplayerScript.TryPollDataAgain();

        // Scroll content height is 60 units per listed host, matching the row step k, and 200 when
        // the list is null or empty. For 7 hosts that is 420 units in a 300-high view, so the list
        // scrolls.
        int contentSize = 200;
        int k = 0;
        if(multiplayerScript.sortedHostList != null && multiplayerScript.sortedHostList.Count >= 1)
        {
            contentSize = multiplayerScript.sortedHostList.Count * 60;
        }

        scrollPosition = GUI.BeginScrollView(new Rect(700, 400, 500, 300), scrollPosition, new Rect(0,0,(850-360 ),contentSize));


        if(multiplayerScript.sortedHostList != null && multiplayerScript.sortedHostList.Count >= 1)
        {
            // sortedHostList holds indices into hostData, so its order sets the row order.
            foreach (int hostIndex in multiplayerScript.sortedHostList)
            {
                HostData host = multiplayerScript.hostData[hostIndex];

                // NAT hosts are skipped only when the component's filterNATHosts is on. k still
                // advances for them, leaving an empty row.
                if(!(multiplayerScript.filterNATHosts && host.useNat))
                {
                    noGames = 1;
                    
                    String gameName = host.gameName+" ";
                    GUI.Label(new Rect(0,k,270,50), gameName, "smallLabel");
                    GUI.Label(new Rect(280,k,80,50), host.connectedPlayers+"/"+host.playerLimit, "smallLabel");
    
                    // Join appears only while the host has a free slot and no connection attempt
                    // is already running.
                    if(host.connectedPlayers<host.playerLimit)
                    {
                        if(!multiplayerScript.nowConnecting)
                        {
                            if(GUI.Button(new Rect(370,k,100, 50), "Join", "smallButton"))
                            {
                                multiplayerScript.Connect(host.ip, host.port, host.useNat);
                            }
                        }
                        else
                        {
                            GUI.Label(new Rect(370,k,100, 50), "Connecting", "smallLabel");
                        }
                    }
                    else
                    {
                        GUI.Label(new Rect(370,k,100, 50), "Full", "smallLabel");
                    }
                }

                k += 60;
            }
        }
        else
        {
            // noGames is set only in the other branch, so it is always 0 here and the label shows
            // whenever the list is null or empty.
            if(noGames == 0)
                GUI.Label(new Rect(0f, 0f, 490f, 90f), "No games found..");
        }

        GUI.EndScrollView();


        if( GUI.Button(new Rect(700, 800, 500f, 90f), "Refresh"))
        {
            StartCoroutine(multiplayerScript.FetchHostList(true));
        }

        // Starts a FetchHostList(false) coroutine on every listGUI call, besides the one started
        // with true by Refresh.
        StartCoroutine(multiplayerScript.FetchHostList(false));
        
        if( GUI.Button(new Rect(700, 900, 500f, 90f), "Back", "BackButton"))
        {
            _menuState = MenuStates.TopLevel;
        }
    }
}
