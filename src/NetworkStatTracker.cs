/*
 * Accumulates named integer stats for one player and serializes them as name:value pairs.
 * TrackStat merges each new value with the stored one by an OverwriteCondition.
 */
using System.Collections.Generic;

public class NetworkStatTracker
{
	public enum OverwriteCondition
	{
		AddToExisting,
		OverwriteIfHigher,
		OverwriteIfLower,
		AlwaysOverwrite
	}
	
	public static char delimiter = ';';
	public static char valuePairDelimiter = ':';
	
	private Dictionary<string, int> stats = new Dictionary<string, int>(); 
	
	public void ClearStats()
	{
		stats = new Dictionary<string, int>();
	}
	
	/// <summary>
	/// Tracks the stat.
	/// </summary>
	/// <param name='statName'>
	/// Stat name.
	/// </param>
	/// <param name='stat'>
	/// Stat.
	/// </param>
	/// <param name='condition'>
	/// Condition under which to apply the stat to the list.
	/// </param>
	public void TrackStat(string statName, int stat, OverwriteCondition condition)
	{
		// A missing key reads as 0 for AddToExisting, while OverwriteIfHigher and OverwriteIfLower
		// store the first value whatever it is. Example: with 5 stored, OverwriteIfHigher with 3
		// keeps 5.
		int currentStat = 0;
		int finalStat = stat;
		
		if(stats.ContainsKey(statName))
		{
			currentStat = stats[statName];
		}
		
		switch(condition)
		{
		case OverwriteCondition.AddToExisting:
			finalStat = currentStat + stat;
			break;
		case OverwriteCondition.OverwriteIfHigher:
			if(stat > currentStat || !stats.ContainsKey(statName))
			{
				finalStat = stat;
			}
			else
			{
				finalStat = currentStat;
			}
			break;
		case OverwriteCondition.OverwriteIfLower:
			if(stat < currentStat || !stats.ContainsKey(statName))
			{
				finalStat = stat;
			}
			else
			{
				finalStat = currentStat;
			}
			break;
		case OverwriteCondition.AlwaysOverwrite:
			finalStat = stat;
			break;
		}
		
		stats[statName] = finalStat;
	}
	
	public string DEBUG_GetStats()
	{
		string statsString = string.Empty;
		
		foreach(KeyValuePair<string, int> statValuePair in stats)
		{
			// Every pair ends with ';', so the result has a trailing delimiter and is empty when
			// nothing is tracked.
			statsString = statsString + statValuePair.Key + valuePairDelimiter + statValuePair.Value + delimiter;
		}
		
		return statsString;
	}
}
