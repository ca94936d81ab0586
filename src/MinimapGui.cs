/*
 * Draws a minimap overlay with Unity's immediate-mode GUI: each OnGUI pass projects the world
 * positions of tagged players, hackers, turrets and nodes through the attached camera and draws
 * icons at the resulting screen points. OnStart must run first, because it caches the tag lookups,
 * the camera and the owning player script that OnGUI reads. SetState switches between the hacker
 * view, which draws node legends whose buttons pass clicks to the player script, and the plain
 * view, which draws the local player and rotated turret icons. The player and hacker arrays are
 * re-queried on every pass until StopCheckingPlayerObjects is called.
 */
using UnityEngine;
using System.Collections;

public class MinimapGui : GuiManager
{
	/// <summary>
	/// Size of each node legend box; half of it is subtracted from the projected point to centre
	/// the box, e.g. 16 gives an offset of 8.
	/// </summary>
	public int legendSizeW = 16; // icon W
	public int legendSizeH = 16; // icon H
	
	// Minimap and places on it.
	public Texture2D HackerSelfIcon;
	public Texture2D HackerTurretIconRed;
	public Texture2D HackerTurretIconBlue;
	public Texture2D HackerTurretIconNone;
	public Texture2D HackerTurretRangeIcon;
	
	public Texture2D RedHackerNodeIcon;
	public Texture2D BlueHackerNodeIcon;
	public Texture2D RedBaseLegendImage;
	public Texture2D BlueBaseLegendImage;
	public Texture2D NeutralBaseLegendImage;
	
	// Fighting mode stuff
	public Texture2D SoldierIconRed;
	public Texture2D SoldierIconBlue;
	public Texture2D PilotIconRed;
	public Texture2D PilotIconBlue;
	public Texture2D HackerIconRed;
	public Texture2D HackerIconBlue;
	
	// For nodes on teh minimap.
	public GUIStyle OwnBaseStyle;
	public GUIStyle EnemyBaseStyle;
	public GUIStyle OwnMiddleStyle;
	public GUIStyle EnemyMiddleStyle;
	
	public GUIStyle UnderlyStyleBlue;
	public GUIStyle UnderlyStyleRed;
	public GUIStyle UnderlyStyleNone;
	
	public GUIStyle LockedoutStyle;
	public GUIStyle LockedStyle;
	public GUIStyle UnlockedStyleYours;
	public GUIStyle UnlockedStyleTheirs;
	
	// For player names.
	public GUIStyle PlayerNameStyle;
	/// <summary>
	/// Vertical step between stacked hacker names: the nth hacker found (counting from 0) has its
	/// name raised by n*20 pixels.
	/// </summary>
	private int nameSpace = 20;
	
	private Camera minimapCamera;
	private GameObject[] hackerNodes;
	private GameObject[] hackerTurrets;
	private GameObject[] players;
	private GameObject[] hackers;
	
	/// <summary>
	/// Scratch values, reassigned for each object on each pass, so they carry no meaning between
	/// objects.
	/// </summary>
	private Texture2D hackerTurretCurrentIcon;
	private Texture2D playerIconToUse;
	private GUIStyle currentIconStyle;
	private GUIStyle currentUnderlyStyle;
	
	/// <summary>
	/// Starts false, so OnGUI draws the self-and-turret view until SetState(true) is called.
	/// </summary>
	private bool isHackerMap = false;
	private int hackerCount = 0;
	private int nameOffset = 0;
	
	/// <summary>
	/// While true, OnGUI repeats the tag searches on every pass to pick up players that join later.
	/// </summary>
	private bool toPopulatePlayerObjects = true;
	NetworkPuzzlePlayerScript playerScript;
	
	/// <summary>
	/// Caches the scene objects and the camera used by OnGUI. Turrets and nodes are looked up only
	/// here, so ones created later are not drawn. All assignments happen before the yield, so they
	/// are in place as soon as the coroutine starts.
	/// </summary>
	public IEnumerator OnStart(NetworkPuzzlePlayerScript _playerScript)
	{
		enabled = true;
		guiObjects = new System.Collections.Generic.List<GuiObject>();
		
		playerScript = _playerScript;
		
		hackerNodes = GameObject.FindGameObjectsWithTag("HackerNode");
		hackerTurrets = GameObject.FindGameObjectsWithTag("HackerTurret");
		players = GameObject.FindGameObjectsWithTag("GameModePlayer");
		hackers = GameObject.FindGameObjectsWithTag("PuzzlePlayer");
		
		minimapCamera = GetComponent<Camera>();
			
		yield return new WaitForSeconds(0.05f);
	}
	
	public void SetState(bool _isHackerMap)
	{
		isHackerMap = _isHackerMap;	
	}
	
	public void StopCheckingPlayerObjects()
	{
		toPopulatePlayerObjects = false;	
	}
	
	public void PopulatePlayerObjects()
	{
		players = GameObject.FindGameObjectsWithTag("GameModePlayer");
		hackers = GameObject.FindGameObjectsWithTag("PuzzlePlayer");
	}

	/// <summary>
	/// Drawing order is soldiers and pilots, then hackers, then either the hacker-map nodes or the
	/// self view. Later draws sit on top of earlier ones.
	/// </summary>
	public override void OnGUI()
	{	
		if(toPopulatePlayerObjects)
		{
			PopulatePlayerObjects();
		}
		
		// Reset on each pass, because Unity can call OnGUI several times per frame and the hacker
		// name stacking counts from zero.
		hackerCount = 0;
		nameOffset = 0;
		// Draw Player icons.
		GUI.depth = 5 + playerScript.baseDepth;
		foreach(GameObject aPlayer in players)
		{
			// The FPS component is stored as a NetworkPlayerScript, and the racer component is
			// only tried when it is absent. Its team picks a soldier or pilot icon.
			NetworkPlayerScript pScript = aPlayer.GetComponent<NetworkFPSPlayerScript>();
			if(pScript == null)
			{
				pScript = aPlayer.GetComponent<NetworkRacerPlayerScript>();
				if(pScript != null)
				{
					if(pScript.GetTeam() == Team.Red)
					{
						playerIconToUse = PilotIconRed;
					}
					else
					{
						playerIconToUse = PilotIconBlue;
					}		
				}
			}
			else if(pScript.GetTeam() == Team.Red)
			{
				playerIconToUse = SoldierIconRed;
			}
			else
			{
				playerIconToUse = SoldierIconBlue;
			}
			
			Vector3 screenSpacePoint = minimapCamera.WorldToScreenPoint(aPlayer.transform.position);
			// Screen points have y measured upward, while GUI rects have y measured downward, so
			// the value is flipped. For example, with a height of 600, y=100 becomes 500.
			screenSpacePoint.y = Screen.height - screenSpacePoint.y;
			int X = (int)screenSpacePoint.x;
			int Z = (int)screenSpacePoint.y;
			Vector2 pivotPoint = new Vector2(X,Z);
			
			// The yaw of the object in degrees, used so that the icon points the way the object
			// faces.
			float rotation = aPlayer.transform.rotation.eulerAngles.y;
			
			// A name is drawn only for objects below a world height of 200 that have a script. The
			// 200-wide label is centred on X, starting 40 pixels above the point. In this loop
			// nameOffset is always 0.
			if(aPlayer.transform.position.y < 200f && pScript != null)
			{
				GUI.Label(new Rect(X-100, Z -40 - nameOffset, 200, 80), pScript.thisName, PlayerNameStyle);
			}
			
			// RotateAroundPivot changes GUI.matrix. The reverse call right after the icon must
			// stay, or every later draw in this pass would be rotated too.
			GUIUtility.RotateAroundPivot(rotation,pivotPoint);
			GUI.Label(new Rect(X-20,Z -20,40,40), playerIconToUse);
			GUIUtility.RotateAroundPivot(-rotation,pivotPoint); // Rotates back.
		} // Players.
		
		foreach(GameObject aPlayer in hackers)
		{
			NetworkPlayerScript pScript = aPlayer.GetComponent<NetworkPuzzlePlayerScript>();
			
			if(pScript != null)
			{
				// Stacks the hacker names so they don't overlap: the first is raised 0 pixels, the
				// second 20, the third 40.
				nameOffset = hackerCount*nameSpace;
				++hackerCount;
				if(pScript.GetTeam() == Team.Red)
				{
					playerIconToUse = HackerIconRed;
				}
				else
				{
					playerIconToUse = HackerIconBlue;
				}
			}
			
			Vector3 screenSpacePoint = minimapCamera.WorldToScreenPoint(aPlayer.transform.position);
			screenSpacePoint.y = Screen.height - screenSpacePoint.y;
			int X = (int)screenSpacePoint.x;
			int Z = (int)screenSpacePoint.y;
			Vector2 pivotPoint = new Vector2(X,Z);
			
			float rotation = aPlayer.transform.rotation.eulerAngles.y;
			
			if(aPlayer.transform.position.y < 200f && pScript != null)
			{
				GUI.Label(new Rect(X-100, Z -40 - nameOffset, 200, 80), pScript.thisName, PlayerNameStyle);
			}
			
			GUIUtility.RotateAroundPivot(rotation,pivotPoint);
			GUI.Label(new Rect(X-20,Z -20,40,40), playerIconToUse);
			GUIUtility.RotateAroundPivot(-rotation,pivotPoint); // Rotates back.
		} // Hackers.
			
		if(isHackerMap)
		{
			
			// The label is centred horizontally on the screen, with its top 64 pixels above the
			// vertical centre.
			GUI.Label(new Rect(Screen.width/2-128, Screen.height/2 - 64, 256, 256), NeutralBaseLegendImage);
			// Hacker towers, and hacker nodes.
			foreach(GameObject aTower in hackerTurrets)
			{
				Vector3 screenSpacePoint = minimapCamera.WorldToScreenPoint(aTower.transform.position);
				screenSpacePoint.y = Screen.height - screenSpacePoint.y;
				int X = (int)screenSpacePoint.x;
				int Z = (int)screenSpacePoint.y;
				
				Network_SentryGunAI thisTurret = aTower.GetComponent<Network_SentryGunAI>();
				
				// Both Team.None and any other value fall back to the neutral turret icon.
				switch(thisTurret.GetTeam())
				{
					case Team.Blue:
						hackerTurretCurrentIcon = HackerTurretIconBlue;
					break;
					
					case Team.Red:
						hackerTurretCurrentIcon = HackerTurretIconRed;
					break;
					
					case Team.None:
						hackerTurretCurrentIcon = HackerTurretIconNone;
					break;
					
					default:
						hackerTurretCurrentIcon = HackerTurretIconNone;
					break;
				}
				
				// Inactive turrets are skipped. The 64-pixel icon and the 256-pixel range image
				// are both centred on the turret.
				if(thisTurret.IsActive())
				{
					GUI.Label(new Rect(X-32,Z-32,64,64),hackerTurretCurrentIcon);
					GUI.Label(new Rect(X-128,Z-128,256,256),HackerTurretRangeIcon);	
				}
			}
			
			foreach(GameObject aNode in hackerNodes)
			{
				Vector3 screenSpacePoint = minimapCamera.WorldToScreenPoint(aNode.transform.position);
				screenSpacePoint.y = Screen.height - screenSpacePoint.y;
				// X and Z become the top-left corner of the legend box, so that the box is centred
				// on the node.
				int X = (int)screenSpacePoint.x - (int)(legendSizeW/2.0f);
				int Z = (int)screenSpacePoint.y - (int)(legendSizeH/2.0f);
				
				bool isLocked = aNode.GetComponent<NetworkHackerNodeScript>().isLocked;
				bool isUnlockable = aNode.GetComponent<NetworkHackerNodeScript>().IsUnlockable;
				Team currentNodeTeam = aNode.GetComponent<NetworkHackerNodeScript>().GetCurrentTeam();
				Team reservingTeam = aNode.GetComponent<NetworkHackerNodeScript>().GetReservedTeam();
				Team baseTeam = aNode.GetComponent<NetworkHackerNodeScript>().GetBaseTeam();
				Team playerTeam = playerScript.GetTeam();
				
				if(currentNodeTeam == Team.Red)
				{
					currentUnderlyStyle = UnderlyStyleRed;
				}
				else if(currentNodeTeam == Team.Blue)
				{
					currentUnderlyStyle = UnderlyStyleBlue;
				}
				else
				{
					currentUnderlyStyle = UnderlyStyleNone;
				}
				
				// The base image is drawn first, behind the legend, with its corner 64 pixels up
				// and to the left of the legend corner. Nodes with no base team get no image.
				if(baseTeam == Team.Red)
				{
					GUI.Label(new Rect(X-64, Z-64, 256, 256), RedBaseLegendImage);
				}
				else if(baseTeam == Team.Blue) 
				{
					GUI.Label(new Rect(X-64, Z-64, 256, 256), BlueBaseLegendImage);
				}
				
				currentIconStyle = OwnBaseStyle;
				
				// The style is chosen from the viewer's side: a reservation by either team decides
				// own or enemy middle; otherwise the base team decides own or enemy base. Any
				// player team other than Blue is treated as the Red side.
				if(playerTeam == Team.Blue)
				{
					if(reservingTeam == Team.Blue)
					{
						currentIconStyle = OwnMiddleStyle; // player team have this node.
					}
					else if(reservingTeam == Team.Red)
					{
						currentIconStyle = EnemyMiddleStyle;
					}
					else
					{
						if(baseTeam == Team.Blue)
						{
							currentIconStyle = OwnBaseStyle;
						}
						else
						{	
							currentIconStyle = EnemyBaseStyle;
						}
					}
				}
				else
				{
					if(reservingTeam == Team.Blue)
					{
						currentIconStyle = EnemyMiddleStyle;
					}
					else if(reservingTeam == Team.Red)
					{
						currentIconStyle = OwnMiddleStyle;
					}
					else
					{
						if(baseTeam == Team.Blue)
						{
							currentIconStyle = EnemyBaseStyle;
						}
						else
						{	
							currentIconStyle = OwnBaseStyle;
						}
					}
				}
		
				
				// The team-coloured underlay is drawn first, so that the state box or button drawn
				// in the same rect covers it.
				GUI.Box(new Rect(X,Z,legendSizeW,legendSizeH), " ", currentUnderlyStyle);
				
				// The checks are taken in priority order: locked, then unlockable, then nodes the
				// player owns or reserves or that nobody reserves, and otherwise an inert box.
				if(isLocked)
				{
					GUI.Box(new Rect(X,Z,legendSizeW,legendSizeH), " ", LockedStyle);
				}
				else if(isUnlockable)
				{
					// Only the reserving team gets a clickable unlock button. Other players see a
					// plain box.
					if(reservingTeam == playerScript.GetTeam())
					{
						if(GUI.Button(new Rect(X,Z,legendSizeW,legendSizeH), " ", UnlockedStyleYours))
						{
							playerScript.OnNodeLegendClicked(aNode);
						}
					}
					else
					{
						GUI.Box(new Rect(X,Z,legendSizeW,legendSizeH), " ", UnlockedStyleTheirs);
					}
				}
				else if(currentNodeTeam == playerScript.GetTeam() || reservingTeam == playerScript.GetTeam() || reservingTeam == Team.None)
				{
					// The lockout counter is looked up by NodeId. While it is above 0, the
					// remaining count is shown instead of a button, so clicks are not forwarded.
					if(playerScript.GetLockoutCounterValue(aNode.GetComponent<NetworkHackerNodeScript>().NodeId) <= 0)
					{
						if(GUI.Button(new Rect(X,Z,legendSizeW,legendSizeH), " ", currentIconStyle))
						{
							playerScript.OnNodeLegendClicked(aNode);
						}
					}
					else
					{
						GUI.Box(new Rect(X,Z,legendSizeW,legendSizeH), playerScript.GetLockoutCounterValue(aNode.GetComponent<NetworkHackerNodeScript>().NodeId).ToString(), LockedoutStyle );	
					}
				}
				else
				{
					GUI.Box(new Rect(X,Z,legendSizeW,legendSizeH), " ", currentIconStyle);
				}
			}
		}
		else
		{	// Draw SELF.
			// This view draws the local player's icon at their own projected position.
			GUI.depth = 5 + playerScript.baseDepth;
			Vector3 screenSpacePoint = minimapCamera.WorldToScreenPoint(playerScript.transform.position);
			screenSpacePoint.y = Screen.height - screenSpacePoint.y;
			int X = (int)screenSpacePoint.x;
			int Z = (int)screenSpacePoint.y;
			GUI.Label(new Rect(X-20,Z-20,40,40), HackerSelfIcon);
			
			foreach(GameObject aTower in hackerTurrets)
			{
				
				Vector3 screenSpacePoint2 = minimapCamera.WorldToScreenPoint(aTower.transform.position);
				screenSpacePoint2.y = Screen.height - screenSpacePoint2.y;
				int X2 = (int)screenSpacePoint2.x;
				int Z2 = (int)screenSpacePoint2.y;
				Vector2 pivotPoint = new Vector2(X2,Z2);
				
				float rotation = aTower.transform.rotation.eulerAngles.y;
				
				Network_SentryGunAI thisTurret = aTower.GetComponent<Network_SentryGunAI>();
				
				switch(thisTurret.GetTeam())
				{
					case Team.Blue:
						hackerTurretCurrentIcon = HackerTurretIconBlue;
					break;
					
					case Team.Red:
						hackerTurretCurrentIcon = HackerTurretIconRed;
					break;
					
					case Team.None:
						hackerTurretCurrentIcon = HackerTurretIconNone;
					break;
					
					default:
						hackerTurretCurrentIcon = HackerTurretIconNone;
					break;
				}
				
				if(thisTurret.IsActive())
				{
					// Only the turret icon is rotated here. The range image is drawn after the
					// rotation is undone, so it stays unrotated.
					GUIUtility.RotateAroundPivot(rotation,pivotPoint);
					GUI.Label(new Rect(X2-32,Z2-32,64,64),hackerTurretCurrentIcon);
					GUIUtility.RotateAroundPivot(-rotation,pivotPoint);
					GUI.Label(new Rect(X2-128,Z2-128,256,256),HackerTurretRangeIcon);	
				}
			}	
		}
	}
}
