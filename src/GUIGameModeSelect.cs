using UnityEngine;

public class GUIGameModeSelect : MonoBehaviour {

	//GUIGameModeSelect guiSkin; a custom GUISkin to use in the mode selection
	public GUISkin guiSkin;
	
	//Current team tracks the team this player has selected. This is different from
	//the team stored in NetworkPlayerInfo.
	public Team currentTeam;

	//We will need some texture for team icons
	public Texture2D redTeamIconTexture;
	public Texture2D blueTeamIconTexture;	
	public Texture2D redTeamGrayIconTexture;
	public Texture2D blueTeamGrayIconTexture;
	public Texture2D[] gameModeTextures;
	public Texture2D[] gameActiveModeTextures;
	public Vector2 teamIconTextureSize = new Vector2(100, 100);
	public Vector2 teamIconPosition = new Vector2 (0, 0);
	public string teamSelectInstructionText = "Select team";
	public Vector2 teamSelectInstructionTextPosition = new Vector2 (0, 0);
	
	public string teamSelectReadyButtonText = "Ready!";
	public Vector2 teamSelectReadyButtonPosition = new Vector2 (0, 0);
	
	//Current mode tracks which mode this player has currently selected to play
	//This is different from the team stored in NetworkPlayerInfo
	public GameMode currentGameMode = GameMode.None;
	public Vector2 modeIconTextureSize = new Vector2(136, 175);
	public Vector2 modeIconPosition = new Vector2 (0, 0);
	public string modeSelectInstructionText = "Select game mode";
	public Vector2 modeSelectInstructionTextPosition = new Vector2 (0, 0);
		
	public string modeSelectReadyButtonText = "Mode Ready!";
	public Vector2 modeSelectReadyButtonPosition = new Vector2 (0, 0);
	
	//True if it's the team decision phase, false if it's the mode decision phase
	private bool isTeamDecisionPhase = true;


	//Local player's own decision data
	NetworkPlayerConnectionInfo playerConnectionInfo;
	private bool isLocalPlayerTeamDecisionReady;
	private bool isLocalPlayerModeDecisionReady;
		
	//A custom decision data struct to contain each player's data
	//Used on host client and server to track all the players
	public struct PlayerDecisionInfo	// player's *decision*, not whole connection info.
	{
		public NetworkPlayer networkPlayer;
		public Team currentSelectedTeam;
		public bool teamSelectionReady;
		public GameMode currentSelectedMode;
		public bool modeSelectionReady;
		
		public PlayerDecisionInfo(NetworkPlayer networkPlayer)
		{
			this.networkPlayer = networkPlayer;
			this.currentSelectedTeam = Team.None;
			this.teamSelectionReady = false;
			this.currentSelectedMode = GameMode.None;
			this.modeSelectionReady = false;
		}
	};
	
	//A vector position of the group, which will contain all the boxes,
	//Of everyone's decision
	public Vector2 teamDecisionGroupLocation = new Vector2 (500, 500);
	
	//A box size vector of the group
	public Vector2 teamDecisionGroupSize = new Vector2 (500, 500);
	
	//A vector size for each of the team box
	public Vector2 teamBoxSize = new Vector2 (500, 500);
	public Vector2 undecidedTeamBoxSize = new Vector2 (500, 500);
		
	//Pos of the boxes inside the group
	public Vector2 undecidedTeamBoxLocation = new Vector2 (500, 0);
	public Vector2 blueTeamBoxLocation = new Vector2 (500, 0);
	public Vector2 redTeamBoxLocation = new Vector2 (500, 0);
	
	public Vector2 teamIconOffset = new Vector2(200, 100);
	
	//Where to place the Teams Ready button
	public Vector2  serverTeamsReadyButtonPosition = new Vector2 (0, 100);
	public Vector2 serverTeamsReadyButtonSize = new Vector2 (300, 80);


	public Vector2 serverStartGameButtonPosition = new Vector2 (0, 100);
	public Vector2 serverStartGameButtonSize = new Vector2 (300, 80);
	
	public Texture2D[] fpsInstructionScreens;
	public Texture2D[] racerInstructionScreens;
	public Texture2D[] puzzleInstructionScreens;
	public Vector2 instructionScreenPosition = new Vector2 (600, 500);
	public Vector2 instructionScreenSize = new Vector2 (319, 226);
	public float instructionScreenScrollSpeed = 3.0f;
	public float instructionScrollPause = 10.0f;
	private int currentInstructionScreenIndex = 0;
	private float nextScreenChangeTime;
	
	public Texture2D instructionScrollLeftButton;
	public Texture2D instructionScrollRightButton;
	public Vector2 instructionScrollButtonSize = new Vector2 (198, 198);
	public Vector2 instructionScrollButtonLeftPos = new Vector2 (500, 500); 
	public Vector2 instructionScrollButtonRightPos = new Vector2 (500, 500);
	
	public Texture2D fpsDisplayScreenRed;
	public Texture2D racerDisplayScreenRed;
	public Texture2D puzzleDisplayScreenRed;
	public Texture2D fpsDisplayScreenBlue;
	public Texture2D racerDisplayScreenBlue;
	public Texture2D puzzleDisplayScreenBlue;
	public Vector2 displayScreenSize = new Vector2 (414, 500);
	public Vector2 displayScreenPosition = new Vector2 (500, 500);	
	
	public Texture2D fpsCircleIcon;
	public Texture2D racerCircleIcon;
	public Texture2D puzzleCircleIcon;
	public Vector2 circleIconSize = new Vector2 (44, 44);
	public Vector2 circleIconOffset = new Vector2 (0, 60);
	public Vector2 redTeamModeCircleStartPos = new Vector2 (50, 190);
	public Vector2 blueTeamModeCircleStartPos = new Vector2 (880, 190);
	public Vector2 undecidedTeamListStartPos = new Vector2 (460, 50);
	
	public int textCharacterWidth = 10;
	public int textCharacterHeight = 20;
	
	public Texture2D[] teamSelectScreenInstructions;
	public Vector2 teamSelectScreenInstructionPosition = new Vector2 (600, 500);
	public Vector2 teamSelectScreenInstructionSize = new Vector2 (636, 156);
	public Vector2 teamSelectScreenInstructionScrollButtonLeftPos = new Vector2 (500, 500); 
	public Vector2 teamSelectScreenInstructionScrollButtonRightPos = new Vector2 (500, 500);
	private int currentTeamSelectScreenInstructionSlide = 0;
	
	public bool isLoading;
	private bool showServerButton = false;

	public enum Levels {
		Gauntlet = 0,
		Gorge = 1,
	};

	public Levels _level;

	public bool checkedLevel;

	//Called when this game mode select script awakes (which should be very shortly after the scene is loaded)
	void Awake() {
		playerConnectionInfo = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();

		if (playerConnectionInfo == null) {
			print("help!");
		}

		ResetTeamAndModeToNone();

		nextScreenChangeTime = Time.time + instructionScreenScrollSpeed;

		if (!Network.isServer && !checkedLevel) {
			networkView.RPC("RPCUpdateLevelSelect", RPCMode.Server);
			checkedLevel = true;
		}

	}
	
	//Called from root CCC, to reset the player selection to its starting phase
	//After a level is loaded and brought back to mode selection screen
    //Assumes that playerConnectionInfo is properly initialized; has been called before this function
	public void ResetTeamAndModeToNone() {
	
		//Find our own NetworkPlayerNode, from NetworkPlayerConnectionInfo
		NetworkPlayerNode localPlayerNode = playerConnectionInfo.GetNetworkPlayerNode( Network.player );
		if (localPlayerNode != null) {
			if (localPlayerNode.GetTeam() != Team.None) {
				OnTeamSelectionChanged();
			}
			
			if (localPlayerNode.GetGameMode() != GameMode.None) {
				OnModeSelectionChanged();
			}
		}
	}
	
	void OnGUI () {
		if(GameObject.Find("persistedGameInfo") != null && GameObject.Find("persistedGameInfo").GetComponent<EndGameStatBoardGUI>().isVisible) {
			return;
		}

		//Make sure we are using this GUI's custom-made GUISkin
		GUI.skin = guiSkin;
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(Screen.width / GUIGlobals.nativeHorizontalResolution, Screen.height / GUIGlobals.nativeVerticalResolution, 1)); 
		GUI.Label (new Rect (0, 0, GUIGlobals.nativeHorizontalResolution, GUIGlobals.nativeVerticalResolution), string.Empty, "backgroundStyle");
		
		if(isLoading) {
			GUI.Label(new Rect(500, 500, 200, 50), "loading ... ");
	 	}
	 	else {
	 	    //Draw the player list and their decision status
			DrawDecisionOfOtherPlayers();
	 	
	 		//If we are in team decision phase, draws the team decision GUI
	 		//If in mode decision phase, draws the mode decision GUI
			if (isTeamDecisionPhase) 
			{
				DrawTeamDecisionGUI();
			} else 
			{
	
				DrawModeDecisionGUI();
				DrawTeamDecisionGUIDuringModeSelection();
			}
			
			DrawLevelSelect();

	 	    if(showServerButton) {
				GUI.enabled = true;
				
				//Draw a button which the server can use to start the game
				if (GUI.Button(new Rect(serverStartGameButtonPosition.x, serverStartGameButtonPosition.y, serverStartGameButtonSize.x, serverStartGameButtonSize.y), string.Empty, "startTheGameButton"))
				{
					
					networkView.RPC("RPC_SetToGameStart", RPCMode.All);
				}
			}
		}
	}
		
	//Returns true if the given player can join a game (no matter what the player is doing)
	public bool CanPlayerJoinGame() {
		return isTeamDecisionPhase;
	}
	
	//Draws the GUI used during mode decision phase
	//Shows the mode selec way and the instruction screens
	void DrawModeDecisionGUI() {
		
		//Label describing what the player is supposed to do on this mode decision
		//phase
		Rect modeInstructionTextRect = new Rect(modeSelectInstructionTextPosition.x, modeSelectInstructionTextPosition.y, modeSelectInstructionText.Length * textCharacterWidth, textCharacterHeight);
		GUI.Label(modeInstructionTextRect, modeSelectInstructionText);
		 		
		//Iterate 3 times for three modes
		for (int i = 0; i < 3; i++) {
			Rect modeTextureRect = new Rect(modeIconPosition.x + modeIconTextureSize.x * i, modeIconPosition.y, modeIconTextureSize.x, modeIconTextureSize.y);
			
			if ((int)currentGameMode == i) {
				GUI.Label(modeTextureRect, gameActiveModeTextures[i]);
			} else if (GUI.Button(modeTextureRect, string.Empty, "ModeSelectButton" + i))
			{
				currentGameMode = (GameMode)(int) System.Enum.ToObject(typeof(GameMode), i);
				isLocalPlayerModeDecisionReady = false;
				OnModeSelectionChanged();
			}
		}
		
		GUI.enabled = (currentGameMode != GameMode.None);
		GUI.enabled = true;
		
		// draw a control configuration on the right depending on the frontend
		DrawModeInstructionSlides();
		DrawDisplayScreens();
	}
	
	void DrawDisplayScreens() {
		Texture2D curDisplayScreen = null;
		switch(currentGameMode) {
			case GameMode.FPS:
				if(currentTeam == Team.Red)
					curDisplayScreen = fpsDisplayScreenRed;
				else
					curDisplayScreen = fpsDisplayScreenBlue;
				break;
			case GameMode.Racer:
				if(currentTeam == Team.Red)
					curDisplayScreen = racerDisplayScreenRed;
				else
					curDisplayScreen = racerDisplayScreenBlue;
				break;
			case GameMode.Puzzle:
				if(currentTeam == Team.Red)
					curDisplayScreen = puzzleDisplayScreenRed;
				else
					curDisplayScreen = puzzleDisplayScreenBlue;
				break;
		}
		if(curDisplayScreen != null) {
			Rect displayScreenRect = new Rect(displayScreenPosition.x, displayScreenPosition.y, displayScreenSize.x, displayScreenSize.y);
			GUI.Label(displayScreenRect, curDisplayScreen);
		}
	}
	
	void DrawTeamSelectScreenInstructionSlides() {
		Rect instructionRect = new Rect(teamSelectScreenInstructionPosition.x, teamSelectScreenInstructionPosition.y, 
			teamSelectScreenInstructionSize.x, teamSelectScreenInstructionSize.y);
		
		if(currentTeamSelectScreenInstructionSlide >= teamSelectScreenInstructions.Length)
			currentTeamSelectScreenInstructionSlide = 0;
		
		GUI.Label(instructionRect, teamSelectScreenInstructions[currentTeamSelectScreenInstructionSlide]);
		
		if(Time.time > nextScreenChangeTime) {
			currentTeamSelectScreenInstructionSlide++;
			nextScreenChangeTime = Time.time + instructionScreenScrollSpeed;
		}
		
		//if they pressed the left button, decrease the current instruction slide by one
		Rect instructionLeftRect = new Rect(teamSelectScreenInstructionScrollButtonLeftPos.x, teamSelectScreenInstructionScrollButtonLeftPos.y, 
			instructionScrollButtonSize.x, instructionScrollButtonSize.y);
		if(GUI.Button(instructionLeftRect, string.Empty, "leftArrowButton")) {
			currentTeamSelectScreenInstructionSlide--;
			nextScreenChangeTime = Time.time + instructionScrollPause;
			if(currentTeamSelectScreenInstructionSlide < 0)
				currentTeamSelectScreenInstructionSlide = teamSelectScreenInstructions.Length - 1;
		}
		
		//if they pressed the right button, increase the current instruction slide by one
		Rect instructionRightRect = new Rect(teamSelectScreenInstructionScrollButtonRightPos.x, teamSelectScreenInstructionScrollButtonRightPos.y, 
			instructionScrollButtonSize.x, instructionScrollButtonSize.y);
		if(GUI.Button(instructionRightRect, string.Empty, "rightArrowButton")) {
			currentTeamSelectScreenInstructionSlide++;
			nextScreenChangeTime = Time.time + instructionScrollPause;
			if(currentTeamSelectScreenInstructionSlide >= teamSelectScreenInstructions.Length)
				currentTeamSelectScreenInstructionSlide = 0;
		}
	}
	
	void DrawModeInstructionSlides() {
		if(currentGameMode != GameMode.None) {
			Texture2D[] slidesToDisplay = null;
			switch(currentGameMode) {
				case GameMode.FPS:
					slidesToDisplay = fpsInstructionScreens;
					break;
				case GameMode.Racer:
					slidesToDisplay = racerInstructionScreens;
					break;
				case GameMode.Puzzle:
					slidesToDisplay = puzzleInstructionScreens;
					break;
			}
			Rect instructionRect = new Rect(instructionScreenPosition.x, instructionScreenPosition.y, instructionScreenSize.x, instructionScreenSize.y);
			
			if(currentInstructionScreenIndex >= slidesToDisplay.Length)
				currentInstructionScreenIndex = 0;
			
			GUI.Label(instructionRect, slidesToDisplay[currentInstructionScreenIndex]);
			
			if(Time.time > nextScreenChangeTime) {
				currentInstructionScreenIndex++;
				nextScreenChangeTime = Time.time + instructionScreenScrollSpeed;
			}
			
			//if they pressed the left button, decrease the current instruction slide by one
			
			if(GUI.Button(new Rect(instructionScrollButtonLeftPos.x, instructionScrollButtonLeftPos.y, instructionScrollButtonSize.x, 
				instructionScrollButtonSize.y), string.Empty, "leftArrowButton")) {
				currentInstructionScreenIndex--;
				nextScreenChangeTime = Time.time + instructionScrollPause;
				if(currentInstructionScreenIndex < 0)
					currentInstructionScreenIndex = slidesToDisplay.Length - 1;
			}
			
			//if they pressed the right button, increase the current instruction slide by one
			if(GUI.Button(new Rect(instructionScrollButtonRightPos.x, instructionScrollButtonRightPos.y, instructionScrollButtonSize.x, 
				instructionScrollButtonSize.y), string.Empty, "rightArrowButton")) {
				currentInstructionScreenIndex++;
				nextScreenChangeTime = Time.time + instructionScrollPause;
				if(currentInstructionScreenIndex >= slidesToDisplay.Length)
					currentInstructionScreenIndex = 0;
			}
		}
	}
	
	//Called when team select screen is displayed.
	//Draws the instructions and the team select areas
	void DrawTeamDecisionGUI()
	{
		//Label describing what the player is supposed to do on this team decision
		//phase
		Rect teamInstructionTextRect = new Rect(teamSelectInstructionTextPosition.x, teamSelectInstructionTextPosition.y, teamSelectInstructionText.Length * textCharacterWidth, textCharacterHeight);
		GUI.Label(teamInstructionTextRect, teamSelectInstructionText);
		
		//Draw the team icon unless the player has selected the specific team, in which case draw that team's color
		Rect blueTeamTextureRect = new Rect(teamIconPosition.x, teamIconPosition.y, teamIconTextureSize.x, teamIconTextureSize.y);
		Rect redTeamTextureRect = new Rect(teamIconPosition.x + teamIconTextureSize.x + teamIconOffset.x, teamIconPosition.y + teamIconTextureSize.y + teamIconOffset.y, teamIconTextureSize.x, teamIconTextureSize.y);

		if (currentTeam == Team.Red) 
		{
			GUI.Label(redTeamTextureRect, redTeamIconTexture);
		} else if (GUI.Button(redTeamTextureRect, string.Empty, "redTeamIconNotSelected"))
		{
			currentTeam = Team.Red;
			isLocalPlayerTeamDecisionReady = false;
			OnTeamSelectionChanged();
		}
		
		if (currentTeam == Team.Blue) 
		{
			GUI.Label(blueTeamTextureRect, blueTeamIconTexture);
		} else if (GUI.Button(blueTeamTextureRect, string.Empty, "blueTeamIconNotSelected"))
		{
			currentTeam = Team.Blue;
			isLocalPlayerTeamDecisionReady = false;
			OnTeamSelectionChanged();
		}
		
		GUI.enabled = (currentTeam != Team.None);
		GUI.enabled = true;
		
		DrawTeamSelectScreenInstructionSlides();
	}
		
	//Called whenever this player changes his mode during mode decision selection phase
	//Also called when this player pressed my ready during mode decision selection phase
	void OnModeSelectionChanged()
	{
		currentInstructionScreenIndex = 0;
		nextScreenChangeTime = Time.time + instructionScreenScrollSpeed;
		networkView.RPC("RPCUpdateModeSelection", RPCMode.AllBuffered, Network.player, (int) currentGameMode, isLocalPlayerModeDecisionReady);
	}

		
	
	//Draws the team decision GUI that shows decisions from previous phase to the players
	//That are currently doing mode decision. This will draw the team selection buttons with the
	//opposite team color, because the player's own team won't change
	void DrawTeamDecisionGUIDuringModeSelection()
	{
		//Draw the team icon unless the player has selected the specific team, in which case draw that team's color
		Rect blueTeamTextureRect = new Rect(teamIconPosition.x, teamIconPosition.y, teamIconTextureSize.x, teamIconTextureSize.y);
		Rect redTeamTextureRect = new Rect(teamIconPosition.x + teamIconTextureSize.x + teamIconOffset.x, teamIconPosition.y + teamIconTextureSize.y + teamIconOffset.y, teamIconTextureSize.x, teamIconTextureSize.y);
						
		if (currentTeam == Team.Red) 
		{
			GUI.Label(redTeamTextureRect, redTeamIconTexture);
			GUI.Label(blueTeamTextureRect, blueTeamGrayIconTexture);
		} else
		{
			GUI.Label(redTeamTextureRect, redTeamGrayIconTexture);
			GUI.Label(blueTeamTextureRect, blueTeamIconTexture);
		}
	}
	
	private void DrawLevelSelect() {
		GUI.Label(new Rect(840, 20, 400, 100), "Level Selection");

		if (Network.isServer) {
			if (GUI.Button(new Rect(840, 80, 400, 100), GetLevelName())) {
				ToggleLevel();
			}
		} else {
			GUI.Label(new Rect(840, 80, 400, 100), GetLevelName());
		}
	}

	private string GetLevelName() {
		switch (_level) {
		case Levels.Gauntlet:
			return "Gauntlet";

		case Levels.Gorge:
			return "Gorge";

		default:
			return "Terrible error is terrible";
		}
	}

	private void ToggleLevel() {
		switch (_level) {
		case Levels.Gauntlet:
			_level = Levels.Gorge;
			break;

		case Levels.Gorge:
			_level = Levels.Gauntlet;
			break;
		}

		networkView.RPC("RPCUpdateLevelSelection", RPCMode.AllBuffered, (int)_level);
	}

	//Called whenever this player changes his team during team decision selection phase
	//Also called when this player pressed my ready during team selection phase
	void OnTeamSelectionChanged()
	{
		networkView.RPC("RPCUpdateTeamSelection", RPCMode.AllBuffered, Network.player, (int) currentTeam, isLocalPlayerTeamDecisionReady);
	}

	//Draws the group that will contain all the boxes 
	//Shows each player's decision data
	void DrawDecisionOfOtherPlayers ()
	{
		//First create a box that will contain all the decision boxes
		//Always start with everyone is none/undecided. Append more texts for all the boxes
		string undecidedText = string.Empty;
		if (isTeamDecisionPhase) {
			undecidedText = "Undecided:\n";
		}
		
		//Always start with a  box that is already colored with each team to start colored for each team
		string redTeamText = "\n\n\n";
		string blueTeamText = "\n\n\n";
		
		bool everyoneReady = true;
		bool allTeamsReady = true;
		
		
		//Begin the group that we will contain all those boxes
		GUI.BeginGroup (new Rect (teamDecisionGroupLocation.x, teamDecisionGroupLocation.y, teamDecisionGroupSize.x, teamDecisionGroupSize.y));
		
		//Draw a box that will contain all the text (if there are)
		GUI.Box (new Rect (undecidedTeamBoxLocation.x, undecidedTeamBoxLocation.y, undecidedTeamBoxSize.x, undecidedTeamBoxSize.y), undecidedText);
		
		//Draw a box to mark the red team area
		GUI.Box (new Rect (redTeamBoxLocation.x, redTeamBoxLocation.y, teamBoxSize.x, teamBoxSize.y), redTeamText, "RedTeamArea");
		//Draw a box to mark the blue team area
		GUI.Box (new Rect (blueTeamBoxLocation.x, blueTeamBoxLocation.y, teamBoxSize.x, teamBoxSize.y), blueTeamText, "BlueTeamArea");
			
		//Rect for each of the player for undecided state
		Rect undecidedPlayerRect = new Rect (undecidedTeamListStartPos.x, undecidedTeamListStartPos.y , circleIconSize.x, circleIconSize.y);
		
		//Rect for each of the player for red team state
		Rect redPlayerRect = new Rect (redTeamModeCircleStartPos.x, redTeamModeCircleStartPos.y, circleIconSize.x, circleIconSize.y);
		//Rect for each of the player for blue team state
		Rect bluePlayerRect = new Rect (blueTeamModeCircleStartPos.x, blueTeamModeCircleStartPos.y, circleIconSize.x, circleIconSize.y);
		
		//Iterate through the player list to retrieve each of the player data
		//And append each of their decision data
		foreach (NetworkPlayerNode player in playerConnectionInfo.playerList)
		{
			//For each of the player, retrieve the decision data
			PlayerDecisionInfo playerInfo = player.playerDecisionInfo;
						
			string playerName = player.playerName;
			string playerFontStyleName = "undecidedPlayerName";
			
			//When we are doing the team decision, just check if each player's team decision has been ready
			//If so, continue. If any of them not ready, at the end, do nothing
			if (isTeamDecisionPhase)
			{
				allTeamsReady = false;
				if(playerInfo.currentSelectedTeam != Team.None) 
				{
					playerFontStyleName = "undecidedPlayerName";
				} else {
					everyoneReady = false;
				}
			}
			else 
			{
				//For the mode decision, since the other team is still undecided, just show colors for them
				if (playerInfo.currentSelectedTeam == currentTeam)
				{
					if (playerInfo.currentSelectedMode == GameMode.FPS) {
						playerFontStyleName = "fpsPlayerName";
					} else if (playerInfo.currentSelectedMode == GameMode.Racer) {
						playerFontStyleName = "racerPlayerName";
					} else if (playerInfo.currentSelectedMode == GameMode.Puzzle) {
						playerFontStyleName = "puzzlePlayerName";
					}
				}
				else if (playerInfo.currentSelectedMode != GameMode.None)
				{
					playerFontStyleName = "otherTeamPlayerName";
				}
				
				if (playerInfo.currentSelectedMode == GameMode.None)
				{
					allTeamsReady = false;
				}
			}
			
			if (playerInfo.currentSelectedTeam == Team.Red) 
			{
				GUI.Label (redPlayerRect, playerName, playerFontStyleName);
				redPlayerRect.x += circleIconOffset.x;
				redPlayerRect.y += circleIconOffset.y;
			}
			else if (playerInfo.currentSelectedTeam == Team.Blue) 
			{
				GUI.Label (bluePlayerRect, playerName, playerFontStyleName);
				bluePlayerRect.x += circleIconOffset.x;
				bluePlayerRect.y += circleIconOffset.y;
			} 
			else 
			{ 
				GUI.Label (undecidedPlayerRect, playerName, playerFontStyleName);
				undecidedPlayerRect.x += circleIconOffset.x;
				undecidedPlayerRect.y += circleIconOffset.y;
			}
		}
	
		
		GUI.EndGroup ();
		
		if (everyoneReady && isTeamDecisionPhase && Network.isServer)
		{
			GUI.enabled = true;
			
			//Only server needs to draw the actual team ready button, so the start game button can be shown
			if (GUI.Button(new Rect(serverTeamsReadyButtonPosition.x, serverTeamsReadyButtonPosition.y, serverTeamsReadyButtonSize.x, serverTeamsReadyButtonSize.y), string.Empty, "allTeamsReadyButton"))
			{
				//Get the server to send an RPC to set it's own isTeamDecisionPhase to false
				//Send to every other player so that after the above function call, they update as well
				networkView.RPC("RPC_SetToModeSelectPhase", RPCMode.All);
			}
		}
		
		if (allTeamsReady && Network.isServer) 
		{
			showServerButton = true;
		}
	}

	//Called when the server decided to move on to the game after mode is selected by all players
	//On the client connection itself, we will tell our root game controller script to initialize itself to the
	//main game logic
	[RPC] void RPC_SetToGameStart() {
		isLoading = true;

		switch (_level) {
		case Levels.Gauntlet:
			Application.LoadLevel("Level-Gauntlet");
			break;

		case Levels.Gorge:
			Application.LoadLevel("Level-Gorge");
			break;
		}
	}
			
	//Called to set the game phase to the mode select phase
	[RPC] void RPC_SetToModeSelectPhase()
	{
		isTeamDecisionPhase = false;
		
		//Tell our references that game actually started
		playerConnectionInfo.GameStarted();
		nextScreenChangeTime = 0;	// immediately start displaying the next one
	}

	//Called whenever this player changes his team during team decision selection phase
	//Also called when this player pressed my ready during team selection phase
	[RPC] void RPCUpdateTeamSelection(NetworkPlayer player, int teamInt, bool isReady)
	{
		NetworkPlayerNode senderNode = playerConnectionInfo.GetNetworkPlayerNode(player);
		if (senderNode == null) {
			Debug.Log("calling RPCUpdateTeamSelection when player " + player.ToString() + " does not exist in the playerList!");
            print("calling RPCUpdateTeamSelection when player " + player.ToString() + " does not exist in the playerList!");
            playerConnectionInfo.PrintPlayerList(player);
			return;
		}
		//Income team is in int type. PlayerDecisionInfo uses Team as an input, cast it
		Team senderTeam = (Team) (int) System.Enum.ToObject(typeof(Team),teamInt);
		
		senderNode.playerDecisionInfo.currentSelectedTeam = senderTeam;
		senderNode.playerDecisionInfo.teamSelectionReady = isReady;					
	}
	
	//Called to copy server info to a local copy of level
	[RPC] void RPCUpdateLevelSelection(int newLevel) {
		_level = (Levels) newLevel;
	}

	//Called on the server by a joining client's Awake; answers that client with the current level
	[RPC] void RPCUpdateLevelSelect(NetworkMessageInfo info) {
		networkView.RPC("RPCUpdateLevelSelection", info.sender, (int)_level);
	}

	//Called whenever this player changes his mode during mode decision selection phase
	//Also called when this player pressed my ready during mode decision selection phase
	[RPC] void RPCUpdateModeSelection(NetworkPlayer player, int modeInt, bool isReady)
	{
		NetworkPlayerNode senderNode = playerConnectionInfo.GetNetworkPlayerNode(player);
		if (senderNode == null) {
			Debug.Log("calling RPCUpdateModeSelection when player " + player.ToString() + " does not exist in the playerList!");
            print("calling RPCUpdateModeSelection when player " + player.ToString() + " does not exist in the playerList!");
            playerConnectionInfo.PrintPlayerList(player);
			return;
		}
		GameMode senderMode = (GameMode) (int) System.Enum.ToObject(typeof(GameMode),modeInt);
		
		senderNode.playerDecisionInfo.currentSelectedMode = senderMode;
		senderNode.playerDecisionInfo.modeSelectionReady = isReady;
	}
}
