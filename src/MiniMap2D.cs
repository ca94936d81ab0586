/*
 * Draws the team minimap in two modes with Unity's immediate-mode GUI. Elements register through
 * DisplayOnMiniMap into one shared list, and both draw methods walk that list, filter it by team
 * and visibility flags, and afterwards remove entries that have been destroyed. DrawPilotGUI
 * places each element on a fixed overhead map by its offset from the world-corner markers.
 * DrawSoldierGUI draws a radar centred on a controller and turned to its facing, limited to
 * soldierRadarReach, with current objectives pinned to the rim. Awake must run first, because it
 * fixes the radar scale, the map extents and whether anything is drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMap2D : MonoBehaviour
{
    public enum MiniMapDisplayType
    {
        Soldier,
        Pilot,
        HackerNode,
        HackerTurret,
        SoldierCharge,
        Base,
        Unknown,     // Use only as an error!
    };

    public GUIStyle miniMapGUIStyle;
	public Vector2 miniMapSize = new Vector2(500,500);
	public Vector2 miniMapPosition = new Vector2(500,500);
    /// <summary>
    /// Registered elements, drawn in list order; entries whose element or transform is gone are
    /// removed after a draw pass, never during it.
    /// </summary>
    private List<MiniMapElement> miniMapDisplayElements = new List<MiniMapElement>();
	public Vector2 miniMapElementSize = new Vector2(25, 25);



    // extra icons
    public Transform topLeftCornerInWorld;
    public Transform bottomLeftCornerInWorld;
    public Transform topRightCornerInWorld;
    public Transform bottomRightCornerInWorld;
    public Texture2D flagIcon;
    public int miniMapDepth;
    private bool showMiniMap;
    private NetworkPlayerConnectionInfo gameSetupScript;
    private NetworkPlayerNode playerInstance;
    public bool drawGizmos;


    public Texture2D defaultBlueIcon;
    public Texture2D defaultRedIcon;
    public Texture2D defaultNoIcon;



    // radar vars
    public Texture2D soldierRadar;
    /// <summary>
    /// Radius of the soldier radar in world units; anything farther is hidden unless it is a
    /// current objective.
    /// </summary>
    private float soldierRadarReach = 70f;
    private Vector3 radarCenter;
    /// <summary>
    /// Pixels per world unit on the radar, set in Awake so that half the map height covers
    /// soldierRadarReach; with the defaults 250 / 70 gives about 3.57.
    /// </summary>
    private float radarPixelSize;
    private float mapWidthInWorld;
    private float mapHeightInWorld;
    /// <summary>
    /// Size factor for an off-radar objective's icon, so a 25x25 icon becomes 37.5x37.5.
    /// </summary>
    private float offRadarMultiplier = 1.5f;
    public bool showHostiles = true;
    public bool showNeutrals = true;


    public bool debugging;



    /// <summary>
    /// Outlines in the editor the world rectangle spanned by the corner markers; all four
    /// transforms must be assigned while drawGizmos is on.
    /// </summary>
    void OnDrawGizmos() 
    {
        if (drawGizmos)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(topLeftCornerInWorld.position, bottomLeftCornerInWorld.position);
            Gizmos.DrawLine(topLeftCornerInWorld.position, topRightCornerInWorld.position);
            Gizmos.DrawLine(bottomLeftCornerInWorld.position, bottomRightCornerInWorld.position);
            Gizmos.DrawLine(bottomRightCornerInWorld.position, topRightCornerInWorld.position);
        }
    }


    void Awake()
    {
        // Radar centre is the middle of the minimap rect; with the default position and size of
        // (500,500) it is (750,750).
        radarCenter = new Vector2(miniMapPosition.x + miniMapSize.x / 2, miniMapPosition.y + miniMapSize.y / 2);
        radarPixelSize = miniMapSize.y / 2 / soldierRadarReach;

        // Outside a networked session the map stays hidden and the world extents are never
        // computed.
        if (Network.isServer || Network.isClient)
        {
            gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
            if (gameSetupScript != null)
            {
                playerInstance = gameSetupScript.GetNetworkPlayerNode(Network.player);
				// Puzzle mode keeps the map hidden; any other mode turns it on.
				if( playerInstance.GetGameMode() != GameMode.Puzzle )
				{
					showMiniMap = true;
				}
            }
			
			// World extents along x and z between the corner markers; the pilot projection divides
			// by them, so the corners need distinct x and z values.
			mapWidthInWorld = topRightCornerInWorld.position.x - topLeftCornerInWorld.position.x;
			mapHeightInWorld = topLeftCornerInWorld.position.z - bottomLeftCornerInWorld.position.z;
        }  
        else
        {
            showMiniMap = false;
        }
    }


    /// <summary>
    /// No duplicate check is made, so an element added twice is drawn twice.
    /// </summary>
    public void DisplayOnMiniMap( MiniMapElement element )
    {
        miniMapDisplayElements.Add( element );

    }

    public void RemoveFromMiniMap(MiniMapElement element)
    {
        // List.Remove deletes only the first matching entry and does nothing if the element is
        // absent.
        miniMapDisplayElements.Remove(element);
    }


    /// <summary>
    /// Fallback icon for elements without a full set of team textures; any team other than Red or
    /// Blue gets defaultNoIcon.
    /// </summary>
    public Texture2D GetDefaultIcon(Team team)
    {
        switch (team)
        {
            case Team.Red:
                return defaultRedIcon;
            case Team.Blue:
                return defaultBlueIcon;
            default:
                return defaultNoIcon;
        }


    }


    /// <summary>
    /// Predicate for RemoveAll; Unity's overloaded null check also treats destroyed components as
    /// null.
    /// </summary>
    bool IsInvalidElement(MiniMapElement element)
    {
        if (element == null || !element.HasValidPosition())
        {
            return true;
        }
        return false;
    }



	void OnGUI()
	{
  
	}




	/// <summary>
	/// Draws the overhead pilot map; Racer_GUIScript calls it from OnGUI for the locally owned
	/// racer.
	/// </summary>
	public void DrawPilotGUI()
	{
		if( showMiniMap )
		{
            // draw onto mini map texture
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3((float)Screen.width / GUIGlobals.nativeHorizontalResolution, (float)Screen.height / GUIGlobals.nativeVerticalResolution, 1));
            // Positions are in native-resolution units that the scaled GUI.matrix maps to the
            // screen; miniMapDepth offsets the layer against other GUI.
            GUI.depth = 1 + miniMapDepth;
			Rect miniMapRect = new Rect(miniMapPosition.x, miniMapPosition.y, miniMapSize.x, miniMapSize.y);
			GUI.Label (miniMapRect, string.Empty, miniMapGUIStyle);

            // Set when a null or transform-less entry is met; removal waits until after the loop,
            // because changing a List during foreach throws.
            bool invalidMiniMapFound = false;
            foreach( MiniMapElement element in miniMapDisplayElements )
            {


                /*
                 * Draw any waypoint flags placed
                 */
                if (element != null && element.justAFlag)
                {
                    // Waypoint flags are drawn with flagIcon at their map position and rotation,
                    // then go through the normal checks below as well, so a flag can also get an
                    // icon there.
                    Vector3 pos = element.GetPosition();
                    Vector3 relToCorner = pos - topLeftCornerInWorld.position;
                    float percentX = relToCorner.x / mapWidthInWorld;
                    // Map fraction from the top-left corner, with z negated because world z grows
                    // toward the top edge while GUI y grows downward. For example, on a 200x100
                    // map a point 50 right of and 25 below the corner gives 0.25 and 0.25, which
                    // is 125,125 on a 500 px map before miniMapPosition is added.
                    float percentY = -1.0f * relToCorner.z / mapHeightInWorld;
                    float posx = percentX * miniMapSize.x;
                    float posy = percentY * miniMapSize.y;

                    float x = miniMapPosition.x + posx;
                    float y = miniMapPosition.y + posy;

                    Vector2 iconSize = miniMapElementSize;
                    if (element.HasCustomIcons())
                    {
                        iconSize = element.GetIconSize();
                    }
                    float topLeftIconPosx = x - iconSize.x / 2;
                    float topLeftIconPosy = y - iconSize.y / 2;

                    Rect iconRect = new Rect(topLeftIconPosx, topLeftIconPosy, iconSize.x, iconSize.y);
                    Matrix4x4 oldmatrix = GUI.matrix;
                    // Pivot is the icon centre converted from native units to screen pixels with
                    // the same factors as GUI.matrix; the saved matrix is restored so the rotation
                    // affects only this icon.
                    Vector2 rotatePivot = new Vector2(x * Screen.width / GUIGlobals.nativeHorizontalResolution, y * Screen.height / GUIGlobals.nativeVerticalResolution);
                    GUIUtility.RotateAroundPivot(element.Get2DRotation(), rotatePivot);
                    GUI.Label(iconRect, flagIcon);
                    GUI.matrix = oldmatrix;

                }
				
				if( element == null || !element.HasValidPosition() )
				{
					invalidMiniMapFound = true;
					continue;
				}

				bool shouldDisplay = true;

				// Neutral elements show only when both the element and the map allow it; other
				// teams are hidden only while showHostiles is off, and the local player's team
				// always passes this step.
				if( element.team == Team.Neutral )
				{
					if( !element.showIfNeutral || !(showNeutrals) )
						shouldDisplay = false;
				}
				// Are the element and player on different teams?
				else if (element.team != playerInstance.GetTeam() && !(showHostiles)  )
				{
					shouldDisplay = false;
				}

				if( shouldDisplay && element.displayOnMiniMap )
				{
					
					// determine coordinates in the mini map 
					Vector3 pos = element.GetPosition();
                    // Same corner-relative projection as for flags above.
                    Vector3 relToCorner = pos - topLeftCornerInWorld.position;
					float percentX = relToCorner.x / mapWidthInWorld;
					float percentY = -1.0f * relToCorner.z / mapHeightInWorld;
					float posx = percentX * miniMapSize.x;
					float posy = percentY * miniMapSize.y;

					// account for the x and y of the minimap
					float x = miniMapPosition.x + posx;
					float y = miniMapPosition.y + posy;

                    Vector2 size = miniMapElementSize;
                    if (element.HasCustomIcons())
                    {
                        size = element.GetIconSize();
                    }

                    // account for the size of the icon, so the position marks the center of the icon
                    float finalPosx = x - size.x/2;
                    float finalPosy = y - size.y/2;
					
					Rect rect = new Rect(finalPosx, finalPosy, size.x, size.y);

					// display the icons
                    if (element.HasCustomIcons())
					{
                        // Only custom icons are rotated, by the element's Get2DRotation; default
                        // team icons are drawn upright.
                        Matrix4x4 oldmatrix = GUI.matrix;
                        Vector2 rotatePivot = new Vector2(x * Screen.width / GUIGlobals.nativeHorizontalResolution, y * Screen.height / GUIGlobals.nativeVerticalResolution);
                        GUIUtility.RotateAroundPivot(element.Get2DRotation(), rotatePivot);
                        GUI.Label(rect, element.GetIcon());
                        GUI.matrix = oldmatrix;
					}
                    else
                    {

                        GUI.Label(rect, GetDefaultIcon(element.team));

                    }

				}
                
            }


			if( invalidMiniMapFound )
			{
				miniMapDisplayElements.RemoveAll( IsInvalidElement );
			}
		}
	}






    /// <summary>
    /// Draws the soldier radar around controller with its forward direction pointing up; hasCharge
    /// and team describe the soldier and decide which bases or charges count as objectives.
    /// </summary>
    public void DrawSoldierGUI(GameObject controller, bool hasCharge, Team team)
    {
        if (showMiniMap)
        {

            Vector3 pos = controller.transform.position;


     

            // draw onto mini map texture
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3((float)Screen.width / GUIGlobals.nativeHorizontalResolution, (float)Screen.height / GUIGlobals.nativeVerticalResolution, 1));
            GUI.depth = 1 + miniMapDepth;
            Rect miniMapRect = new Rect(miniMapPosition.x, miniMapPosition.y, miniMapSize.x, miniMapSize.y);
            // Radar background is the soldierRadar texture stretched over the minimap rect.
            GUI.Label(miniMapRect, soldierRadar);



            bool invalidMiniMapFound = false;

            foreach (MiniMapElement element in miniMapDisplayElements)
            {

                if (element == null || !element.HasValidPosition())
                {
                    invalidMiniMapFound = true;
                    continue;
                }

                // SHOULD WE DRAW IT IN THE FIRST PLACE

                bool shouldDisplay = true;

                if (element.team == Team.Neutral)
                {
                    if (!element.showIfNeutral || !(showNeutrals))
                        shouldDisplay = false;
                }
                // Are the element and player on different teams?
                else if (element.team != playerInstance.GetTeam() && !(showHostiles))
                {
                    shouldDisplay = false;
                }

                // Bases and charges show only while they are the current objective, whatever their
                // distance.
                if (element.miniMapDisplayType == MiniMapDisplayType.Base
                    || element.miniMapDisplayType == MiniMapDisplayType.SoldierCharge)
                {

                    if (!IsCurrentObjective(element, hasCharge, team))
                    {
                        shouldDisplay = false;
                    }
                }
                


                // determine coordinates in the world
                Vector3 w_pos = element.GetPosition();
                // Offset from the element to the controller; its horizontal part, taken from x and
                // z, is what gets compared with the radar reach.
                Vector3 w_dif = pos - w_pos;
                Vector2 w_position = new Vector2(w_dif.x, w_dif.z);


                // Is the element outside of the radar range
                if (Vector3.Distance(Vector2.zero, w_position) > soldierRadarReach)
                {
                    // is the element a current objective
                    if (IsCurrentObjective(element, hasCharge, team))
                    {
                        // clamp it to the radar range
                        w_dif = ClampRadarRange(w_dif);
                    }
                    else
                    {
                        // Out-of-range elements that are not objectives are dropped, while
                        // objectives have w_dif scaled onto the rim.
                        shouldDisplay = false;
                    }
                }

                // show it if the radar can see it
                if (shouldDisplay && element.displayOnMiniMap)
                {
                    // get the x and y positions on the radar
                    Vector2 new_w_pos = Vector2.zero;
                    // Projects the offset onto the controller's axes. Because w_dif points from
                    // the element back to the soldier, an element 10 units ahead gives y = -10,
                    // which after radarPixelSize lands about 36 px above centre; x is negated so
                    // that elements on the right land right of centre.
                    new_w_pos.y = Vector3.Dot(w_dif, controller.transform.forward);
                    new_w_pos.x = Vector3.Dot(w_dif, controller.transform.right) * -1;

                    // take the xy positions converted to pixels and account for the size of the icon so the icons are centered
                    Vector2 size = miniMapElementSize;
                    if (element.HasCustomIcons())
                    {
                        size = element.GetIconSize();
                    }
                    float w_finalPosx = new_w_pos.x * radarPixelSize - size.x / 2;
                    float w_finalPosy = new_w_pos.y * radarPixelSize - size.y / 2;

                    Rect rect = new Rect(w_finalPosx + radarCenter.x, w_finalPosy + radarCenter.y, size.x, size.y);
                    // Scale off-radar objectives to indicate higher zoom level
                    if (IsCurrentObjective(element, hasCharge, team) && Vector3.Distance(Vector2.zero, w_position) > soldierRadarReach)
                    {
                        // Enlarged after centring, so the icon grows right and down from its
                        // top-left corner.
                        rect.height *= offRadarMultiplier;
                        rect.width *= offRadarMultiplier;
                    }

                    // display the icon
                    if (element.HasCustomIcons())
                    {
                        // Unlike on the pilot map, radar icons are never rotated.
                        GUI.Label(rect, element.GetIcon());
                    }
                    else
                    {

                        GUI.Label(rect, GetDefaultIcon(element.team));

                    }

                }
               
            }


            if (invalidMiniMapFound)
            {
                miniMapDisplayElements.RemoveAll(IsInvalidElement);
            }
        }
    }

    /// <summary>
    /// Scales pos so its full 3D length equals soldierRadarReach while keeping its direction, so
    /// (140, 0, 0) becomes (70, 0, 0). It is called only when the horizontal distance already
    /// exceeds the reach, so the length is nonzero.
    /// </summary>
    public Vector3 ClampRadarRange(Vector3 pos)
    {
        float k = soldierRadarReach / Vector3.Distance(new Vector3(0, 0, 0), pos);

        return (new Vector3(pos.x * k, pos.y * k, pos.z * k));
    }




    /// <summary>
    /// A soldier carrying a charge is after enemy bases, and one without a charge is after any
    /// SoldierCharge element, whatever its team; nothing else is an objective.
    /// </summary>
    public bool IsCurrentObjective(MiniMapElement element, bool hasCharge, Team team)
    {
        if (hasCharge)
        {
            if (element.miniMapDisplayType == MiniMapDisplayType.Base) if (team != element.team)
                {
                    return true;
                }
        }
        else if (element.miniMapDisplayType == MiniMapDisplayType.SoldierCharge)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// TurnGUIOff and TurnGUIOn override the visibility chosen in Awake, including in the Puzzle
    /// and non-networked cases.
    /// </summary>
    public void TurnGUIOff()
    {
        showMiniMap = false;
    }

    public void TurnGUIOn()
    {
        showMiniMap = true;
    }
}
