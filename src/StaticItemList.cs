/*
 * Builds the item catalogue once in Awake from the children of itemListParent. Each item is
 * indexed by ID and sorted into per-mode lists, each with a running total of its members' weights.
 * GetRandomItem draws from those lists by weight, and GetItemByID looks items up for the inventory
 * manager.
 */
using UnityEngine;

using System.Collections.Generic;

public class StaticItemList : MonoBehaviour 
{
	public Transform itemListParent;
	private Dictionary<int, Item> itemDictionary = new Dictionary<int, Item>();
	
	private float totalFPSProbability = 0.0f;
	private float totalRacerProbability = 0.0f;
	private float totalPuzzleProbability = 0.0f;
	private float totalAllItemsProbability = 0.0f;
	
	private List<Item> fpsItems = new List<Item>();
	private List<Item> racerItems = new List<Item>();
	private List<Item> puzzleItems = new List<Item>();
	
	private List<Item> allItems = new List<Item>();
		
	
	//For FPS mode
	public GameObject fpsSpawnPointsListParent;
	private List<Transform> fpsSpawnPoints = new List<Transform>();
	
	// Use this for initialization
	void Awake () 
	{
		if (Network.isServer || Network.isClient)
		{
			if (itemListParent != null)
			{
				foreach(Transform trans in itemListParent)
				{
					Item item = trans.GetComponent<Item>();
					if (item != null)
					{
						// A duplicate itemID makes Dictionary.Add throw. One item may join several
						// mode lists, and each list's total sums only its own members' weights.
						itemDictionary.Add(item.itemID, item);
						allItems.Add (item);
						
						totalAllItemsProbability += item.weightedProbability;
						
						if (item.IsUseableBy(GameMode.FPS))
						{
							totalFPSProbability += item.weightedProbability;
							fpsItems.Add (item);
						}
						
						if (item.IsUseableBy(GameMode.Racer))
						{
							totalRacerProbability += item.weightedProbability;
							racerItems.Add (item);
						}
						
						if (item.IsUseableBy(GameMode.Puzzle))
						{
							totalPuzzleProbability += item.weightedProbability;
							puzzleItems.Add (item);
						}
					}
				}
			}
		
			if (fpsSpawnPointsListParent != null)
			{
				// This search reaches every descendant and includes the parent itself, which the
				// check below leaves out.
				Component[] components = fpsSpawnPointsListParent.GetComponentsInChildren(typeof(Transform));    
				for(int i=0; i<components.Length; i++)
				{
		    		Transform point = (Transform) components[i];
					if (point != null && point != fpsSpawnPointsListParent.transform)
					{
						fpsSpawnPoints.Add(point);
					}
				}
			}
		}
		
	}

	public List<Item> AllItems()
	{
		return allItems;
	}

	public void SpawnNewItems(int numToSpawn)
	{
	}

	public Item GetRandomItem(GameMode mode) 
	{
		List<Item> itemList = null;
		float totalProb = totalAllItemsProbability;
		
		switch (mode)
		{
			case GameMode.FPS:
				itemList = fpsItems;
				totalProb = totalFPSProbability;
				break;
			case GameMode.Racer:
				itemList = racerItems;
				totalProb = totalRacerProbability;
				break;
			case GameMode.Puzzle:
				itemList = puzzleItems;
				totalProb = totalPuzzleProbability;
				break;
			
			// None draws from every item, using the total set before the switch.
			case GameMode.None:
				itemList = allItems;
				break;
			
		}	
		
		// Weighted pick where each item owns a span as wide as its weight. Example: weights 2, 3
		// and 5 total 10, and a draw of 4 misses 0 to 2, then falls in 2 to 5 and picks the second
		// item. Bounds are inclusive, so a draw on a boundary goes to the earlier item.
		float randFloat = Random.Range(0.0f, totalProb);
				
		float currentRangeBase = 0.0f;
		
		foreach(Item item in itemList)			
		{
			if (randFloat >= currentRangeBase && randFloat <= currentRangeBase + item.weightedProbability)
			{
				return item;
			}
		
			currentRangeBase += item.weightedProbability;
		}
		
		//Should not happen
		return null;
	}
	
	public Item GetItemByID(int id)
	{
		Item item;
		// An unknown ID returns null instead of throwing.
		if (itemDictionary.TryGetValue(id, out item))
		{
			return item;
		}
		return null;
	}
}
