using UnityEngine;
using System.Collections.Generic;

public class Network_DEBUGItemFunctions : MonoBehaviour
{
	// A reference to a static item list that contains all items in one place. Useful for managing a list of items in the game...
	private StaticItemList staticItemList;
	private Network_ItemManager itemManager;
		
	public Vector2 DEBUG_GUIButtonPos = new Vector2(0, 0);
	public Vector2 itemIconSpacing = new Vector2(0, 50f);
	public Vector2 itemIconSize = new Vector2(50f, 50f);
		
	public Team teamToAddItemTo = Team.Red;
	public bool isItemToAddPremium = false;		
	
	public bool showDEBUGUI = false;
	private bool wasShowingDebugGUI = false;
			
	void Awake()
	{		
		// I need this static class
		if (Network.isServer || Network.isClient)
		{
			staticItemList = HelperFunctions.FindObjectOfType<StaticItemList>();				
			itemManager = HelperFunctions.FindObjectOfType<Network_ItemManager>();			
		}
	}

	void Start()
	{
		if(itemManager != null)
			teamToAddItemTo = itemManager.AssociatedTeam();
	}
	
	private void OnGUI()
	{				
			if(showDEBUGUI)
			{
				//if we were previously not showing the gui, unlock the lockcursorscripts so it works again
				if(!wasShowingDebugGUI)
				{
					LockCursorScript[] lockScripts = HelperFunctions.FindObjectsOfType<LockCursorScript>();
					foreach(LockCursorScript s in lockScripts)
					{
						s.unlockCursorForDebugging = true;
					}
				}
				wasShowingDebugGUI = true;
				
				Screen.showCursor = true;
				Screen.lockCursor = false;
				
				List<Item> masterItemList = staticItemList.AllItems();
				
				int distFromTop = 0;
				foreach(Item item in masterItemList)
				{
					Rect buttonRect = new Rect(DEBUG_GUIButtonPos.x + itemIconSpacing.x * distFromTop, 
					                           DEBUG_GUIButtonPos.y + itemIconSpacing.y * distFromTop, 
					                           itemIconSize.x, itemIconSize.y);
					if(GUI.Button(buttonRect, item.itemIcon))
					{								
						itemManager.AddItem(teamToAddItemTo, item.itemID, isItemToAddPremium, itemManager.AssociatedPlayer());
					}
					
					++distFromTop;
				}
				
			}
			else //if suppose to be not showing the debug menu when previously were
			{
				//reset the lockcursor scripts so they lock the cursor again
				if(wasShowingDebugGUI)
				{
					LockCursorScript[] lockScripts = HelperFunctions.FindObjectsOfType<LockCursorScript>();
					foreach(LockCursorScript s in lockScripts)
					{
						s.unlockCursorForDebugging = false;
					}
				}
				wasShowingDebugGUI = false;				
			}
	}
	
}
