using UnityEngine;
using System.Collections.Generic;

// The end-game board on persistedGameInfo, next to NetworkPlayerConnectionInfo, which enables it when a
// game ends, feeds it every player's stats and makes it visible. It shows each player's stats with the
// best of each marked "*", and the winning team. The server's button takes everyone back to the lobby
// for a rematch and closes the board.
public class EndGameStatBoardGUI : MonoBehaviour
{
	public bool isVisible;
	
	// Stats where the lowest value is the best one.
	public string[] lowerIsBetterStats = { "Deaths" };
	
	public Vector2 boardPosition = new Vector2(140, 112);
	public Vector2 boardSize = new Vector2(1000, 800);
	public float nameColumnWidth = 200;
	public float statColumnWidth = 110;
	public float rowHeight = 40;
	
	private NetworkPlayerConnectionInfo connectionInfo;
	private List<EndGameStatStorer> statStores = new List<EndGameStatStorer>();
	private List<string> statNames = new List<string>();
	private Dictionary<string, int> bestStats = new Dictionary<string, int>();
	
	// Called when a game ends; the stats of the game before are dropped.
	public void AssociateWithNetworkConnectionInfo(NetworkPlayerConnectionInfo info)
	{
		connectionInfo = info;
		statStores = new List<EndGameStatStorer>();
		statNames = new List<string>();
		bestStats = new Dictionary<string, int>();
	}
	
	public EndGameStatStorer GetStatStoreForPlayer(NetworkPlayer player)
	{
		foreach(EndGameStatStorer store in statStores)
		{
			if(store.player == player)
			{
				return store;
			}
		}
		
		EndGameStatStorer newStore = new EndGameStatStorer(player, connectionInfo.GetNetworkPlayerNode(player).playerName);
		statStores.Add(newStore);
		return newStore;
	}
	
	public void RecalculateBestStats()
	{
		statNames = new List<string>();
		bestStats = new Dictionary<string, int>();
		
		foreach(EndGameStatStorer store in statStores)
		{
			foreach(string statName in store.statNames)
			{
				if(!statNames.Contains(statName))
				{
					statNames.Add(statName);
				}
			}
		}
		
		foreach(string statName in statNames)
		{
			bool lowerIsBetter = System.Array.IndexOf(lowerIsBetterStats, statName) >= 0;
			int best = statStores[0].GetStat(statName);
			
			foreach(EndGameStatStorer store in statStores)
			{
				int value = store.GetStat(statName);
				if(lowerIsBetter ? value < best : value > best)
				{
					best = value;
				}
			}
			
			bestStats[statName] = best;
		}
	}
	
	void OnGUI()
	{
		if(!isVisible)
		{
			return;
		}
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.width / GUIGlobals.nativeHorizontalResolution, Screen.height / GUIGlobals.nativeVerticalResolution, 1));
		
		GUI.BeginGroup(new Rect(boardPosition.x, boardPosition.y, boardSize.x, boardSize.y));
		GUI.Box(new Rect(0, 0, boardSize.x, boardSize.y), "Game Over");
		
		string victorText = connectionInfo.lastGameVictor == Team.None ? "No winner" : connectionInfo.lastGameVictor + " team wins!";
		GUI.Label(new Rect(20, 30, boardSize.x - 40, rowHeight), victorText);
		
		float y = 30 + rowHeight * 1.5f;
		GUI.Label(new Rect(20, y, nameColumnWidth, rowHeight), "Player");
		for(int i = 0; i < statNames.Count; i++)
		{
			GUI.Label(new Rect(20 + nameColumnWidth + i * statColumnWidth, y, statColumnWidth, rowHeight), statNames[i]);
		}
		
		foreach(EndGameStatStorer store in statStores)
		{
			y += rowHeight;
			GUI.Label(new Rect(20, y, nameColumnWidth, rowHeight), store.playerName);
			
			for(int i = 0; i < statNames.Count; i++)
			{
				int value = store.GetStat(statNames[i]);
				string text = value == bestStats[statNames[i]] ? value + " *" : value.ToString();
				GUI.Label(new Rect(20 + nameColumnWidth + i * statColumnWidth, y, statColumnWidth, rowHeight), text);
			}
		}
		
		if(Network.isServer)
		{
			if(GUI.Button(new Rect(boardSize.x / 2 - 150, boardSize.y - 100, 300, 80), "Back to Lobby"))
			{
				networkView.RPC("RPC_BackToLobby", RPCMode.All);
			}
		}
		else
		{
			GUI.Label(new Rect(boardSize.x / 2 - 150, boardSize.y - 100, 300, 80), "Waiting for the host...");
		}
		
		GUI.EndGroup();
	}
	
	// Everyone goes back to the lobby for the next game; the board closes until the next game ends.
	[RPC]
	void RPC_BackToLobby()
	{
		isVisible = false;
		enabled = false;
		connectionInfo.OnGameRematched();
		Application.LoadLevel("Scene2_TeamModeSelect");
	}
}
