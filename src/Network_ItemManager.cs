/*
 * Keeps a fixed-size item inventory for each team, fills it with weighted random items from the
 * sibling StaticItemList, and mirrors every change to other peers through RPCs. AddRandomItem
 * picks an item and hands it to AddItem, which writes the local slot and then sends RPCAddItem
 * with the same slot index so remote copies match. Using an item from a number key, a GUI click or
 * UseItemIfExists runs UseItem. UseItem applies the effect locally and broadcasts RPCRemoveItem to
 * all peers, including this one, to empty the slot. Awake and Start must run first, since they
 * create the arrays and cache the player and message components.
 */
using UnityEngine;

[RequireComponent(typeof(StaticItemList))]
public class Network_ItemManager : MonoBehaviour 
{
	/// <summary>
	/// Slot count for each team, read once in Awake to size both arrays; changing it later does not
	/// resize them.
	/// </summary>
	public int numItems = 10;
	public ItemInstance[] redTeamItems; 
	public ItemInstance[] blueTeamItems; 
	private StaticItemList staticItemList;
	
	//Item GUI Pos
	public Texture2D itemBackgroundImageRed;
	public Texture2D itemBackgroundImageBlue;
	public Vector2 itemBackgroundPosition;
	
	public Vector2 itemBackgroundSize = new Vector2(1024, 149);
	
	public Vector2 itemIconLeftMostPos;
	public Vector2 itemIconSize;
	public Vector2 itemIconSpacing; //In terms of REAL pixels (since GUI matrix is agnostic of which monitor resolution)
	
	//COLORS
	public Color fpsItemColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	public Color racerItemColor = new Color(0.0f, 0.0f, 1.0f, 1.0f);
	public Color puzzleItemColor = new Color(1.0f, 0.0f, 1.0f, 1.0f);
	
	//The Item Instantiation Stuff
	public float itemRespawnDelay = 10.0f;
	
	private NetworkPlayerConnectionInfo gameSetupScript;
	private NetworkPlayerNode playerInstance;
	private NetworkFlyUpText messsageTextManager;
	
	//Use these debug tools to set programmer art story
	public bool DEBUG_alwaysGenerateSameItem = false;
	public int DEBUG_alwaysGeneratedItemID = 0;
	public bool DEBUG_alwaysGeneratePremium = false;
	
	/// <summary>
	/// Set by TurnGUIOff and TurnGUIOn; OnGUI draws nothing while it is false.
	/// </summary>
	bool isGUIOn = true;
	
	//From http://unity3d.com/support/documentation/ScriptReference/Input.GetKeyDown.html
	KeyCode[] KeypadNumbers = new KeyCode[10] { KeyCode.Keypad0,
                                              KeyCode.Keypad1,
                                              KeyCode.Keypad2,
                                              KeyCode.Keypad3,
                                              KeyCode.Keypad4,
                                              KeyCode.Keypad5,
                                              KeyCode.Keypad6,
                                              KeyCode.Keypad7,
                                              KeyCode.Keypad8,
                                              KeyCode.Keypad9 };

	/// <summary>
	/// Indexed by the digit on the key, like KeypadNumbers, so Update can map both key rows onto
	/// inventory slots.
	/// </summary>
	KeyCode[] AlphaNumbers = new KeyCode[10] { KeyCode.Alpha0,
                                              KeyCode.Alpha1,
                                              KeyCode.Alpha2,
                                              KeyCode.Alpha3,
                                              KeyCode.Alpha4,
                                              KeyCode.Alpha5,
                                              KeyCode.Alpha6,
                                              KeyCode.Alpha7,
                                              KeyCode.Alpha8,
                                              KeyCode.Alpha9 };
	
	public AudioClip itemUseFailSound;
	
	// Use this for initialization
	void Awake () 
	{
		//Don't do any checking for Single Player Mode	
		if (Network.isServer || Network.isClient)
		{
			// In single player mode none of this runs, so staticItemList and both arrays stay
			// null.
			staticItemList = GetComponent<StaticItemList>();
							
			redTeamItems = new ItemInstance[numItems];
			blueTeamItems = new ItemInstance[numItems];
			
			
		}
		
		// This overwrites the inspector value, so the debug path in AddRandomItem only runs if the
		// flag is set again after Awake.
		DEBUG_alwaysGenerateSameItem = false;
		
	}
	
	void Start()
	{
		//Don't do any checking for Single Player Mode	
		if (Network.isServer || Network.isClient)
		{
			gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
			messsageTextManager = HelperFunctions.FindObjectOfType<NetworkFlyUpText>();
			if (gameSetupScript != null)
			{
				// The local player's node is cached here and read by the team checks, the GUI and
				// every use path.
				playerInstance = gameSetupScript.GetNetworkPlayerNode(Network.player);
			
			}
		}
	}
	
	//Must be called AFTER we know which teams are allocated
	public NetworkPlayerNode AssociatedPlayer()
	{
		return playerInstance;
	}
	
	/// <summary>
	/// Returns Team.None until Start has found the local player, so before then no real team
	/// matches and the team-gated messages are skipped.
	/// </summary>
	public Team AssociatedTeam()
	{
		if (playerInstance != null)
		{
			return playerInstance.GetTeam();
		}
		return Team.None;
	}
	
	//returns true if we replaced an old item
	public bool AddRandomItem(Team team, GameMode mode, bool isPremium, NetworkPlayerNode player)
	{
		// With the debug flag on, the configured ID and premium setting replace both the random
		// pick and the team pool check.
		Item randomItem = null;
		if (DEBUG_alwaysGenerateSameItem)
		{
			randomItem = staticItemList.GetItemByID(DEBUG_alwaysGeneratedItemID);
			isPremium = DEBUG_alwaysGeneratePremium;
			if (randomItem == null)
			{
				Debug.LogError("DEBUG_alwaysGenerateSameItem is ON, but generated item ID = " + DEBUG_alwaysGeneratedItemID + " is invalid");
			}
		}
		else if (gameSetupScript.ContainsNetworkPlayer(team, mode))
		{
				// When the connection info reports a player for this team in the requested mode,
				// the item comes from that mode's pool. Otherwise it comes from the pool of the
				// collecting player's own mode.
				randomItem = staticItemList.GetRandomItem(mode);
		}
		else
		{
				randomItem = staticItemList.GetRandomItem(player.GetGameMode ());
		}
		
		// A null pick adds nothing and returns false, the same value that a full-inventory
		// replacement returns.
		if (randomItem != null)
		{
			return AddItem (team, randomItem.itemID, isPremium, player);
		}
		
		return false;
	}
	
	public bool AddItem(Team team, int itemID, bool isPremium, NetworkPlayerNode player)
	{
		
		// Any team other than Blue, including Team.None, goes to the red inventory.
		ItemInstance[] addItem = redTeamItems;
		bool redTeam = true;
		
		if (team == Team.Blue)
		{
			addItem = blueTeamItems;
			redTeam = false;
		}
		
		// Tracks the slot with the smallest timeOfCreation seen so far, which is used only when no
		// slot is empty.
		float oldestCreationTime = -1.0f;
		int oldestCreationIndex = -1;
		
		float currentTime = Time.time;
		Item m_item = staticItemList.GetItemByID(itemID);
					
		if (m_item == null)
		{
			Debug.LogError("Attempted to add itemID " + itemID + " into inventory, but the item definition doesn't exist.");
		}
		
		
		// Fills the first empty slot and returns true. Example: full slots created at times 3, 1
		// and 2 leave index 1 as the oldest. On equal times the strict comparison keeps the lower
		// index.
		for (int i = 0; i < addItem.Length; ++i)
		{
			if (addItem[i] == null)
			{
				addItem[i] = new ItemInstance(itemID, isPremium, currentTime);
				
				player.AddItemCollected();
								
				if (AssociatedTeam() == team) 
				{		
					messsageTextManager.RequestMessageBarText(player.playerName + " collected Item " + m_item.itemName, Color.white, NetworkFlyUpText.MessageType.ItemPickUpEvent, NetworkFlyUpText.FlyUpTextMode.Self);
				}
			
				// Others excludes this peer, whose copy was already written above; sending the
				// slot index keeps every copy of the array in the same layout.
				networkView.RPC("RPCAddItem", RPCMode.Others, redTeam, itemID, i, isPremium, currentTime, player.networkPlayer);
				return true;
			}
			
			if (oldestCreationIndex == -1 || addItem[i].timeOfCreation < oldestCreationTime)
			{
				oldestCreationTime = addItem[i].timeOfCreation;
				oldestCreationIndex = i;
			}
		}
			
		//If it makes it to here, no empty items in your inventory. 	
		addItem[oldestCreationIndex] = new ItemInstance(itemID, isPremium, currentTime);
		
		// Replacing the oldest item still counts as a collection and is still announced, but it
		// returns false so callers can tell an item was displaced.
		player.AddItemCollected();
		
		if (AssociatedTeam() == team) 
		{		
			messsageTextManager.RequestMessageBarText(player.playerName + " collected Item " + m_item.itemName, Color.white, NetworkFlyUpText.MessageType.ItemPickUpEvent, NetworkFlyUpText.FlyUpTextMode.Self);
		}
	
		networkView.RPC("RPCAddItem", RPCMode.Others, redTeam, itemID, oldestCreationIndex, isPremium, currentTime, player.networkPlayer);
		
		return false;
	}
	
	
	[RPC]
	void RPCAddItem(bool redTeam, int itemID, int itemIndex, bool isPremium, float currentTime, NetworkPlayer player)
	{
		// Receivers look the item up before touching the inventory, so an unknown ID leaves every
		// slot untouched.
		Item m_item = staticItemList.GetItemByID(itemID);
					
		if (m_item == null)
		{
			Debug.LogError("Attempted to add itemID " + itemID + " into inventory, but the item definition doesn't exist.");
			return;
		}
		
		ItemInstance[] addItem;
		
		Team m_team = Team.None;
		
		if (redTeam)
		{
			addItem = redTeamItems;	
			m_team = Team.Red;
		}
		else
		{
			addItem = blueTeamItems;	
			m_team = Team.Blue;
		}
		
		// The index arrives from another peer, so an out-of-range value is logged and ignored
		// instead of throwing.
		if (addItem == null || itemIndex < 0 || itemIndex >= addItem.Length)
		{
			Debug.LogError("Attempted to add itemID " + itemID + " at invalid inventory index " + itemIndex);
			return;
		}
		
		NetworkPlayerNode gamePlayer = gameSetupScript.GetNetworkPlayerNode(player);
		
		// Only the slot is written here; the collector's count was already updated by AddItem on
		// the sending peer.
		addItem[itemIndex] = new ItemInstance(itemID, isPremium, currentTime);
		
		if (AssociatedTeam() == m_team) 
		{		
			messsageTextManager.RequestMessageBarText(gamePlayer.playerName + " collected Item " + m_item.itemName, Color.white, NetworkFlyUpText.MessageType.ItemPickUpEvent, NetworkFlyUpText.FlyUpTextMode.Self);
		}
	}
	
	[RPC]
	void RPCRemoveItem(bool redTeam, int itemIndex, NetworkPlayer itemUser)
	{
		ItemInstance[] removeItem;
		
		Team m_team = Team.None;
		if (redTeam)
		{
			removeItem = redTeamItems;
			m_team = Team.Red;
		}
		else
		{
			removeItem = blueTeamItems;
			m_team = Team.Blue;
		}
		
		// Rejects an empty or out-of-range slot, so a repeated or late removal only logs.
		if (removeItem == null || itemIndex < 0 || itemIndex >= removeItem.Length || removeItem[itemIndex] == null)
		{
			Debug.LogError("Attempted to use item at Index " + itemIndex + " but no item exists there.");
			return;
		}
		
		Item m_item = staticItemList.GetItemByID(removeItem[itemIndex].itemID);
					
		if (m_item == null)
		{
			Debug.LogError("Attempted to use item at Index " + itemIndex + " but that its definition doesn't exist.");
		}
		
		// The slot is emptied even when the item definition is missing.
		removeItem[itemIndex] = null;
		
		NetworkPlayerNode gamePlayer = gameSetupScript.GetNetworkPlayerNode(itemUser);
		
		
		if (AssociatedTeam() == m_team) 
		{		
			messsageTextManager.RequestMessageBarText(gamePlayer.playerName + " used Item " + m_item.itemName, Color.white, NetworkFlyUpText.MessageType.ItemUseEvent, NetworkFlyUpText.FlyUpTextMode.Self);
		}
	}
	
	void Update()
	{
		
		// Maps number keys to slots in keyboard order: key 1 uses slot 0, on through key 9 for
		// slot 8, and key 0 uses slot 9. Example: i = 9 gives nonKeypadI 10, which wraps to 0.
		for (int i = 0; i < 10; ++i)
		{
			
			int nonKeypadI = i + 1;
			if (nonKeypadI == 10)
				nonKeypadI = 0;
			
			
			bool keyPushed = Input.GetKeyDown(KeypadNumbers[nonKeypadI]) || Input.GetKeyDown(AlphaNumbers[nonKeypadI]);
			
			if (keyPushed)
			{
				UseItem (i, playerInstance, true);
			}
		}
	}
	
	public bool UseItemIfExists(int wantedItemID)
	{
		// The inventory comes from the player's selected team. Only the first slot holding the
		// wanted ID is tried, and later duplicates are left alone.
		bool redTeam = playerInstance.playerDecisionInfo.currentSelectedTeam == Team.Red;
		ItemInstance[] useItem;
		if (redTeam)
		{
			useItem = redTeamItems;	
		}
		else
		{
			useItem = blueTeamItems;	
		}
		
		for (int i = 0; i < useItem.Length; ++i)
		{
			if (useItem[i] != null)
				if (useItem[i].itemID == wantedItemID) // When you encounter an item with the same ID 
				{
					return UseItem (i, playerInstance, true);
				}
		}
		
		
		
		//Play either "Yeah, no you can't" or "Fire" (if it does exist and you can't use yet)
		AudioSource.PlayClipAtPoint(itemUseFailSound, playerInstance.playerScript.GetTransform().position);
		
		return false;
		
		
	}
	
	//Only does it if an item exists at that index
	//Returns true if it uses an Item
	bool UseItem(int itemIndex, NetworkPlayerNode itemUser, bool checkIfUsingChat)
	{
		bool redTeam = playerInstance.playerDecisionInfo.currentSelectedTeam == Team.Red;
		ItemInstance[] useItem;
		if (redTeam)
		{
			useItem = redTeamItems;	
		}
		else
		{
			useItem = blueTeamItems;	
		}
		
		// An empty slot returns false without the fail sound, unlike the other refusals.
		if (useItem[itemIndex] != null)
		{
		
			
			//First check if the item is useable in current game mode
			Item m_item = staticItemList.GetItemByID(useItem[itemIndex].itemID);
			
			// Checks run in this order: first whether the item allows this player and premium
			// state, then the chat box, and only then the effect and the removal. itemUser is used
			// only for the chat test and the sound; the effect and the RPC use the local player.
			if (m_item.CanBeUsedBy(playerInstance, useItem[itemIndex].isPremium))
			{
				//Now check that the player is not using the chat box
				if (checkIfUsingChat && itemUser.playerScript.usingChat)
				{
					AudioSource.PlayClipAtPoint(itemUseFailSound, itemUser.playerScript.GetTransform().position);
					
					return false;
				}
				
				//Then try to perform the item function
				m_item.Use(playerInstance.playerScript, useItem[itemIndex].isPremium);
				
				// All includes this peer, so the local slot is cleared through RPCRemoveItem just
				// like everyone else's.
				networkView.RPC("RPCRemoveItem", RPCMode.All, redTeam, itemIndex, playerInstance.networkPlayer);
				return true;
			}
			else
			{
				AudioSource.PlayClipAtPoint(itemUseFailSound, itemUser.playerScript.GetTransform().position);
				//Play either "Yeah, no you can't" or "Fire" (if it does exist and you can't use yet)
				
				return false;
			}
		}
		
		return false;
	}
	
	void OnGUI () 
	{
		if (isGUIOn && playerInstance != null)
		{
			// Scales the GUI from the native layout resolution to the current screen, so the
			// positions and sizes below are in native-resolution units.
			GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.width / GUIGlobals.nativeHorizontalResolution, Screen.height / GUIGlobals.nativeVerticalResolution, 1)); 
			GUI.depth = 1;
			
			Rect backgroundImagePosition = new Rect(itemBackgroundPosition.x, itemBackgroundPosition.y, itemBackgroundSize.x, itemBackgroundSize.y);
			
			// The drawn inventory follows GetTeam, while UseItem picks its inventory from the
			// selected team.
			if (playerInstance.GetTeam() == Team.Red)
			{
				DrawItemIcons(true, redTeamItems);
				GUI.Label(backgroundImagePosition, itemBackgroundImageRed);
			}
			else
			{
				DrawItemIcons(false, blueTeamItems);
				GUI.Label(backgroundImagePosition, itemBackgroundImageBlue);
			}
		}
	}
	
	public void TurnGUIOff()
	{
		isGUIOn = false;
	}
	
	public void TurnGUIOn()
	{
		isGUIOn = true;
	}
	
	void DrawItemIcons(bool redTeam, ItemInstance[] itemList)
	{
		for (int i = 0; i < itemList.Length; ++i)
		{
				
		
			//Draw item icon relative to the inventory slot it is in
			
			//When button clicked, start UsingItemProcess (local, then send to server)
			
			//Figure out part of screen to place icon in and size to make it
			if (itemList[i] != null)
			{
			
				// Slot i sits i spacings away from the leftmost position. Example: left (100, 20)
				// and spacing (80, 0) put slot 2 at (260, 20).
				Rect itemIconPos = new Rect(itemIconLeftMostPos.x + itemIconSpacing.x * i, itemIconLeftMostPos.y + itemIconSpacing.y * i, itemIconSize.x, itemIconSize.y);
				
				//go get the actual item
				Item m_item = staticItemList.GetItemByID(itemList[i].itemID);
				
				
				// Items that are not useable in the player's current mode draw as gray buttons
				// whose clicks are ignored.
				if (!m_item.IsUseableBy(playerInstance.GetGameMode()))
				{
					if (!itemList[i].isPremium)
					{
						GUI.Button(itemIconPos, m_item.itemIconGray);
					}
					else
					{
						GUI.Button(itemIconPos, m_item.itemIconPremiumGray);
					}
				}
				else
				{
					if (!itemList[i].isPremium)
					{
						if (GUI.Button(itemIconPos, m_item.itemIcon)) {
							// Clicks pass false for checkIfUsingChat, so unlike key presses they
							// skip the chat check.
							UseItem(i, playerInstance, false);
						}
					}
					else
					{
						if (GUI.Button(itemIconPos, m_item.itemIconPremium)) {
							UseItem(i, playerInstance, false);
						}
					}
				}				
			}
		}
	}
}
