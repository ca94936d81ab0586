/*
 * Keeps a roster of connected players that survives scene loads, passes connection events into the
 * FPSChat component and gathers end-of-match stats. Each peer announces itself with a buffered
 * TellOurName RPC, which appends a NetworkPlayerNode to playerList on every peer. Disconnects go
 * from OnPlayerDisconnected to RPCRemovePlayer. When OnGameFinished runs, each peer sends its own
 * serialized stats through RPC_TellStats, which parses them into an EndGameStatBoardGUI set up on
 * demand. MainGameLoaded resets that board and the game-over flag for the next match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(FPSChat))]
public class NetworkPlayerConnectionInfo : MonoBehaviour {

	public FPSChat chatScript;

	/// <summary>
	/// Filled by TellOurName and shrunk by RPCRemovePlayer, in the order the name RPCs arrive;
	/// lookups return the first matching node.
	/// </summary>
	public List<NetworkPlayerNode> playerList = new List<NetworkPlayerNode>();
	
	private string gameName = NetworkSettings.gameName;

	public string playerName;
	
	public NetworkPlayerNode currentPlayerNode;
	
	public bool isOneTrueGod;
	
	/// <summary>
	/// Guards OnGameFinished so the end-of-match work runs once per match; MainGameLoaded clears
	/// it.
	/// </summary>
	private bool wasGameOver;
	
	private EndGameStatBoardGUI endGameStatBoard;
	public Team lastGameVictor;
	
	/// <summary>
	/// Linear scan comparing NetworkPlayer values; returns null when the player has no node, such
	/// as before its TellOurName RPC arrives or after removal.
	/// </summary>
	public NetworkPlayerNode GetNetworkPlayerNode(NetworkPlayer player)
	{
		foreach(NetworkPlayerNode node in playerList)
		{
			if(player == node.networkPlayer)
			{
				return node;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// True when at least one node has chosen both this team and this mode; false on an empty list.
	/// </summary>
	public bool ContainsNetworkPlayer(Team team, GameMode mode)
	{
		foreach(NetworkPlayerNode node in playerList)
		{
			if(node.GetTeam() == team && node.GetGameMode() == mode)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static string NetworkPlayerInfo(NetworkPlayer player)
	{
		return ("PlayerID = " + player.ToString() + " ip = " + player.ipAddress + " port = " + player.port);
	}
	
	public void PrintPlayerList(NetworkPlayer player)
	{
		print("tryingToFind: " + NetworkPlayerInfo(player));
		foreach(NetworkPlayerNode node in playerList)
		{
			print(NetworkPlayerInfo(node.networkPlayer));
		}
	}
	
	public void SetAsOneTrueGod()
	{
		isOneTrueGod = true;
	}
	
	void Awake()
	{
		bool shouldStopAwake = false;
		
		// If an instance already flagged by SetAsOneTrueGod is found, this GameObject is destroyed
		// and none of the setup below runs.
		if(HelperFunctions.HasObjectOfType<NetworkPlayerConnectionInfo>())
		{
			NetworkPlayerConnectionInfo connectionInfoScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
			
			if(connectionInfoScript.isOneTrueGod)
			{
				shouldStopAwake = true;
				Destroy(this.gameObject);
				return;
			}
		}
		
		if(shouldStopAwake)
		{
			return;
		}
		
		playerName = PlayerPrefs.GetString("playerName");
		
		chatScript = GetComponent<FPSChat>();
		
		// Turns processing of incoming network messages back on so that buffered RPCs, such as
		// other peers' TellOurName calls, reach this object.
		Network.isMessageQueueRunning = true;
		
		// Server and client both keep this object across scene loads; only the server posts its
		// address to chat and registers with the master server.
		if(Network.isServer)
		{
			DontDestroyOnLoad(this);
			
			if(!isOneTrueGod)
			{
				chatScript.RegisterChatOwner(playerName);
				chatScript.AddGameChatMessage("GameHosted at " + Network.player.ipAddress + ":" + Network.player.port);
		
				networkView.RPC("TellOurName", RPCMode.AllBuffered, playerName, Network.player); // Tell everyone our name
			
				// Every GameObject found receives OnNetworkLoadedLevel; DontRequireReceiver lets
				// objects without that method ignore it.
				GameObject [] gameObjects = HelperFunctions.FindObjectsOfType<GameObject>();
		
				foreach(GameObject gameObject in gameObjects)
				{
					gameObject.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
				}
			
				// Start up master server communications
				MasterServer.RegisterHost(	gameName	,		PlayerPrefs.GetString("playerName") + "'s game");
				
				SetAsOneTrueGod(); // the kept instance: later copies of persistedGameInfo destroy themselves
			}
		}
		else if(Network.isClient)
		{
			DontDestroyOnLoad(this);
			
			if(!isOneTrueGod)
			{
				chatScript.RegisterChatOwner(playerName);
				networkView.RPC("TellOurName", RPCMode.AllBuffered, playerName, Network.player); // Tell everyone our name
				GameObject [] gameObjects = HelperFunctions.FindObjectsOfType<GameObject>();
				
				foreach(GameObject gameObject in gameObjects)
				{
					gameObject.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
				}
				
				SetAsOneTrueGod();
			}
		}
		else
		{
			// With no active connection the cursor is released and the connect menu scene is
			// loaded.
			Screen.lockCursor = false;
			Application.LoadLevel("Scene1_ConnectMenu");
		}
	}
		
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		// Drops the buffered RPCs the leaving player sent in group 0 so later joiners don't
		// receive them, and destroys its network objects, before every peer is told to remove its
		// node.
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
		
		networkView.RPC("RPCRemovePlayer", RPCMode.All, player);
	}
	
	void OnPlayerConnected(NetworkPlayer player)
	{
		chatScript.AddGameChatMessage("Player connected from: " + player.ipAddress + ":" + player.port);
	}
	
	[RPC]
	void RPCRemovePlayer(NetworkPlayer player)
	{
		foreach(NetworkPlayerNode node in playerList)
		{
			if(node.networkPlayer == player)
			{
				chatScript.AddGameChatMessage(node.playerName + " disconnected from: " + player.ipAddress + ":" + player.port);
				
				// The break is required because removing from playerList inside the foreach would
				// make the next enumeration step throw; only the first match is removed.
				playerList.Remove(node);
				break;
			}
		}
	}
	
	[RPC]
	void TellOurName(string name, NetworkPlayer netPlayer)
	{
		// A NetworkPlayer whose string form is "-1" is replaced by this peer's own Network.player
		// before the node is built.
		if((netPlayer + String.Empty) == "-1")
		{
			netPlayer = Network.player;
		}
		
		NetworkPlayerNode newPlayerNode = new NetworkPlayerNode(name, netPlayer);
		
		playerList.Add(newPlayerNode);
		
		// Only this peer's own node becomes currentPlayerNode; OnGameFinished reads its stats, so
		// it must be set by then.
		if(netPlayer == Network.player)
		{
			currentPlayerNode = newPlayerNode;
			chatScript.SetNetworkPlayerNode(currentPlayerNode);
		}
		
		if(Network.isServer)
		{
			chatScript.AddGameChatMessage(name + " joined the game");
		}
	}
	
	/// <summary>
	/// Sets chat to game mode, clears the game-over flag, and hides, disables and drops the board
	/// so the next match end builds it again through SetUpEndGameStatBoard.
	/// </summary>
	public void MainGameLoaded()
	{
		chatScript.SetToGameMode();
		wasGameOver = false;
		
		if(endGameStatBoard != null)
		{	
			endGameStatBoard.isVisible = false;
			endGameStatBoard.enabled = false;
		}
		
		endGameStatBoard = null;
		
		lastGameVictor = Team.None;
	}
	
	public void GameStarted()
	{
		
	}
	
	void OnNetworkLoadedLevel()
	{
	}
	
	void OnDisconnectedFromServer()
	{
		Screen.lockCursor = false;
		Destroy(gameObject);
		Application.LoadLevel("Scene1_ConnectMenu");
	}

	public void MakeScoreScreenVisible()
	{
		if(endGameStatBoard != null)
		{
			endGameStatBoard.isVisible = true;
		}
	}
	
	private void SetUpEndGameStatBoard()
	{
		// Uses the EndGameStatBoardGUI already on this GameObject; it becomes visible only one
		// second later, through the Invoke of MakeScoreScreenVisible.
		endGameStatBoard = gameObject.GetComponent<EndGameStatBoardGUI>();
		endGameStatBoard.enabled = true;
		endGameStatBoard.AssociateWithNetworkConnectionInfo(this);
		
		Invoke("MakeScoreScreenVisible", 1f);
	}
	
	[RPC]
	void RPC_TellStats(NetworkPlayer statOwner, string statsString)
	{
		// Another peer's stats can arrive before this peer's own OnGameFinished, so the board is
		// also set up here when missing.
		if(endGameStatBoard == null)
		{
			SetUpEndGameStatBoard();
		}
		
		NetworkPlayerNode ownerNode = GetNetworkPlayerNode(statOwner);
		
		EndGameStatStorer statStorer = endGameStatBoard.GetStatStoreForPlayer(ownerNode.networkPlayer);
		
		print(statsString);
		
		// Input has the form DEBUG_GetStats produces. For "Kills:3;Deaths:1;" the split gives
		// "Kills:3", "Deaths:1" and a trailing empty piece, which the length check skips. A value
		// that isn't an integer makes int.Parse throw.
		string [] stats = statsString.Split(NetworkStatTracker.delimiter);
		
		foreach(string statValuePairString in stats)
		{
			string [] statValuePair = statValuePairString.Split(NetworkStatTracker.valuePairDelimiter);
			
			if(statValuePair.Length > 1)
			{
				statStorer.AddEndGameStat(statValuePair[0].Trim(), int.Parse(statValuePair[1].Trim()));
			}
		}
		
		endGameStatBoard.RecalculateBestStats();
	}
	
	public void OnGameFinished(Team victor)
	{
		// Both the local score check and RPCUpdatePointScore can call this; only the first call
		// per match proceeds.
		if(wasGameOver)
		{
			return;
		}
		
		chatScript.SetToLobbyMode();
		
		lastGameVictor = victor;
		
		if(endGameStatBoard == null)
		{
			SetUpEndGameStatBoard();
		}
		
		wasGameOver = true;
		
		// RPCMode.All includes this peer, so its own stats reach its own board by the same parsing
		// path as everyone else's. Clearing happens only after the stats are serialized into the
		// RPC.
		networkView.RPC("RPC_TellStats", RPCMode.All, Network.player, currentPlayerNode.DEBUG_GetStats());
		currentPlayerNode.ClearStats();
	}
	
	public void OnGameRematched()
	{
		
	}
}

/// <summary>
/// Per-player record holding the name, NetworkPlayer, lobby team and mode choice, and a private
/// NetworkStatTracker fed under fixed stat names.
/// </summary>
public class NetworkPlayerNode
{
	public string playerName;
	public NetworkPlayer networkPlayer;
	
	public GUIGameModeSelect.PlayerDecisionInfo playerDecisionInfo;
	
	public NetworkPlayerScript playerScript;
	
	private NetworkStatTracker statTracker = new NetworkStatTracker();
	
	public bool isPlayerGameLoaded;
	
	public NetworkPlayerNode(string playerName, NetworkPlayer networkPlayer)
	{
		this.playerName = playerName; 
		this.networkPlayer = networkPlayer;
		
		this.playerDecisionInfo = new GUIGameModeSelect.PlayerDecisionInfo(networkPlayer);
		
		ClearStats();
	}
	
	public Team GetTeam()
	{
		return playerDecisionInfo.currentSelectedTeam;
	}
	
	public GameMode GetGameMode()
	{
		return playerDecisionInfo.currentSelectedMode;
	}
	
	public void TrackStat(string statName, int stat, NetworkStatTracker.OverwriteCondition condition)
	{
		statTracker.TrackStat(statName, stat, condition);
	}
	
	public void EndGameTellStat(string statName, int stat)
	{
		statTracker.TrackStat(statName, stat, NetworkStatTracker.OverwriteCondition.AlwaysOverwrite);
	}
	
	/// <summary>
	/// Example: with Highest Level at 4, TrackLevel(3, 1) sets Level to 3, keeps Highest Level at 4
	/// and adds 1 to Total Levels; an increment of 0 or less adds nothing.
	/// </summary>
	public void TrackLevel(int level, int increment)
	{
		statTracker.TrackStat("Level", level, NetworkStatTracker.OverwriteCondition.AlwaysOverwrite);
		statTracker.TrackStat("Highest Level", level, NetworkStatTracker.OverwriteCondition.OverwriteIfHigher);
		
		if(increment > 0)
		{
			statTracker.TrackStat("Total Levels", increment, NetworkStatTracker.OverwriteCondition.AddToExisting);
		}
	}
	
	public void TrackPoints(int points)
	{
		statTracker.TrackStat("Points", points, NetworkStatTracker.OverwriteCondition.AddToExisting);
	}
	
	public void AddKill()
	{
		statTracker.TrackStat("Kills", 1, NetworkStatTracker.OverwriteCondition.AddToExisting);
	}
	
	public void AddDeath()
	{
		statTracker.TrackStat("Deaths", 1, NetworkStatTracker.OverwriteCondition.AddToExisting);
	}
	
	public void AddItemCollected()
	{
		statTracker.TrackStat("Items Collected", 1, NetworkStatTracker.OverwriteCondition.AddToExisting);
	}
	
	public string DEBUG_GetStats()
	{
		return statTracker.DEBUG_GetStats();
	}
	
	public void ClearStats()
	{
		statTracker.ClearStats();
		// Deaths is seeded at 0 after every clear, including the one in the constructor, so the
		// end-game stats list Deaths even for a player who never died.
		statTracker.TrackStat("Deaths", 0, NetworkStatTracker.OverwriteCondition.AlwaysOverwrite);
	}
}
