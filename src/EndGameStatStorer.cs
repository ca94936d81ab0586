using System.Collections.Generic;
using UnityEngine;

// The end-game stats of one player, as told by RPC_TellStats: each stat's name and value, in the order
// they arrived. A stat the player never got counts as 0.
public class EndGameStatStorer
{
	public NetworkPlayer player;
	public string playerName;
	public List<string> statNames = new List<string>();
	
	private Dictionary<string, int> stats = new Dictionary<string, int>();
	
	public EndGameStatStorer(NetworkPlayer player, string playerName)
	{
		this.player = player;
		this.playerName = playerName;
	}
	
	public void AddEndGameStat(string statName, int value)
	{
		if(!stats.ContainsKey(statName))
		{
			statNames.Add(statName);
		}
		
		stats[statName] = value;
	}
	
	public int GetStat(string statName)
	{
		int value;
		return stats.TryGetValue(statName, out value) ? value : 0;
	}
}
