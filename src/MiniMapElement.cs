/*
 * Marks a game object for the minimap and supplies its position, facing, icon and icon size. In a
 * networked session, Start registers the component with the MiniMap2D returned by
 * HelperFunctions.FindObjectOfType, if there is one, and that map then reads these members on
 * every draw.
 */
using UnityEngine;

public class MiniMapElement : MonoBehaviour 
{
	public Team team;
    public bool justAFlag;
	public Texture2D redTeamTexture;
    public Texture2D blueTeamTexture;
    public Texture2D noTeamTexture;
    public Texture2D localPlayerTexture;
    public bool displayOrientation;
	/// <summary>
	/// Set only by SetAsLocalPlayer; it switches both the icon and its size to the local-player
	/// variants.
	/// </summary>
	private bool isLocalPlayer;
    public MiniMap2D.MiniMapDisplayType miniMapDisplayType = MiniMap2D.MiniMapDisplayType.Unknown;
	public bool displayOnMiniMap = true;
	public bool showIfNeutral = true;
	public Vector2 miniMapElementSize = new Vector2(24, 24);
	public Vector2 miniMapElementSizeLocalPlayer = new Vector2(24, 24);
	
	public void SetAsLocalPlayer()
	{
		isLocalPlayer = true;
	}
	
	public bool HasValidPosition()
	{
		if( transform != null )
			return true;
		
		return false;
	}
	
	public Vector3 GetPosition()
	{
		return transform.position;
	}

    public float Get2DRotation()
    {
        // Yaw in degrees, used by the pilot map to rotate the icon; zero keeps it upright.
        if (displayOrientation)
            return transform.rotation.eulerAngles.y;

        return 0f;
    }

    public bool HasCustomIcons()
    {
        // All three team textures must be set; localPlayerTexture is not part of this check.
        if (redTeamTexture != null && blueTeamTexture != null && noTeamTexture != null)
        {
            return true;
        }
        return false;
    }

	public Texture2D GetIcon()
	{
		if( isLocalPlayer )
		{
			return localPlayerTexture;
		}
		switch (team)
		{
			case Team.Red:
				return redTeamTexture;
			case Team.Blue:
				return blueTeamTexture;
			default:
				return noTeamTexture;
		} 
	}

	public Vector2 GetIconSize()
	{
		if( isLocalPlayer )
		{
			return miniMapElementSizeLocalPlayer;
		}
		return miniMapElementSize;
	}
	
	// Use this for initialization
	void Start () 
	{
        if (Network.isServer || Network.isClient)
        {
            MiniMap2D miniMapScript = HelperFunctions.FindObjectOfType<MiniMap2D>();
            if (miniMapScript != null)
            {
                miniMapScript.DisplayOnMiniMap(this);
            }
        }
	}



}
