/*
 * Draws the racing pilot's HUD: level, charge count, health, speed, a wrong-way warning and the
 * pilot minimap. Only the instance whose networkView is locally owned caches its DamageReceiver,
 * Racer_ChargeCounter and NetworkRacerPlayerScript in Start and draws in OnGUI, so the labels
 * depend on Start having run. Style names are a fixed prefix plus a team suffix, so the skin needs
 * matching custom styles for both teams.
 */
using UnityEngine;

public class Racer_GUIScript : MonoBehaviour {


	// GUI textures
    public GUISkin racerGUISkin;
	public Texture2D chargeCounterTexture;
	public Texture2D healthTexture;
	public Texture2D speedTexture;
	public Texture2D levelTexture;
	public Texture2D wrongwayTexture;



	// GUI Positions
	public int chargeCounterX = 40;
	public int chargeCounterY = 600;
	public float healthDamageGUI_duration = 1.0f;
	public int healthX = 40;
	public int healthY = 700;
	public int speedX = 40;
	public int speedY = 800;
	public int levelX = 40;
	public int levelY = 600;
	public int wrongwayX = 300;
	public int wrongwayY = 600;


    // health bar colors
    string guiStyleSuffix = "_Red";

	int prevHP;
	int hp;
	/// <summary>
	/// Seconds since the last health drop; zero means no damage overlay is active.
	/// </summary>
	float healthTimer = 0;

    public int damageNeededForBigHit = 16;
    public int damageNeededForMediumHit = 8;


    // all backend logic pertaining to the health bar
    DamageReceiver myDmgReceiver;


    // all backend logic pertaining to the charge counter
    Racer_ChargeCounter chargeCounter;

    // all backend logic pertaining to a pilot speed and level
    NetworkRacerPlayerScript playerscript;



    public bool isWrongway;

    public MiniMap2D _miniMap;


    
    // Use this for initialization
    void Start () 
	{
		if( networkView.isMine )
		{
			myDmgReceiver = gameObject.GetComponent<DamageReceiver>();
			prevHP = myDmgReceiver.GetHealthForGUI();
			healthTimer = 0;
			
			chargeCounter = gameObject.GetComponent<Racer_ChargeCounter>();

			playerscript = gameObject.GetComponent<NetworkRacerPlayerScript>();

            if (playerscript.GetTeam() == Team.Blue)
            {
                guiStyleSuffix = "_Blue";
            }


            // Found by the object name MiniMap; OnGUI draws it only when this lookup produced a
            // component.
            _miniMap = GameObject.Find("MiniMap").GetComponent<MiniMap2D>();
		}
	}
	
	void OnGUI()
	{
		// inform the GUI of the resolution to account for any resolution-dependent changes
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3((float)Screen.width/GUIGlobals.nativeHorizontalResolution, (float)Screen.height/GUIGlobals.nativeVerticalResolution, 1));
		// Labels are drawn in this order, so later ones paint over earlier ones where they
		// overlap; the minimap sets GUI.matrix again before drawing.
		if( networkView.isMine )
		{	
            GUI.skin = racerGUISkin;
            DisplayLevel();
			DisplayChargeCounter();
			DisplayHealth();
            DisplaySpeed();
			DisplayWrongway();



            if (_miniMap)
            {
                _miniMap.DrawPilotGUI();
            }
		}
	}

	public void Update()
	{
		if( networkView.isMine )
		{
			// Advances only a timer that DisplayHealth has started, so the overlay lasts
			// healthDamageGUI_duration seconds of frame time.
			if( healthTimer > 0 )
			{
				healthTimer += Time.deltaTime;
			}
		}
    }




    private float Convert_Meters_Per_Second_To_Miles_Per_Hour(float value)
    {
        // Metres per second to miles per hour; 1 m/s is about 2.237 mph, so 30 m/s is shown as 67.
        return value * 2.2369362920544f;
    }


    private void DisplayHealth()
    {
        hp = myDmgReceiver.GetHealthForGUI();
        // OnGUI can run several times a frame, so a drop is caught on the first call after it
        // happens, and prevHP then matches. A small positive value starts the timer, because
        // Update ignores zero.
        if (hp < prevHP)
        {
            healthTimer = 0.005f;
        }
        if (healthTimer > 0.0f && healthTimer < healthDamageGUI_duration)
        {
            // draw damage overlay
            GUI.Label(new Rect(healthX, healthY, healthTexture.width, healthTexture.height), hp.ToString(), "PilotHealth_Damaged");

            int dmg = myDmgReceiver.sizeOfLastHealthLoss;
            // Overlay strength follows the size of the latest loss; with the defaults, 16 or more
            // is large, a loss of 10 is medium and anything under 8 is small.
            if (dmg >= damageNeededForBigHit)
            {
                GUI.Label(new Rect(0, 0, GUIGlobals.nativeHorizontalResolution, GUIGlobals.nativeVerticalResolution), string.Empty, "LargeDamageOverlayStyle" );
            }
            else if(dmg >= damageNeededForMediumHit)
            {
                GUI.Label(new Rect(0, 0, GUIGlobals.nativeHorizontalResolution, GUIGlobals.nativeVerticalResolution), string.Empty, "MediumDamageOverlayStyle");
            }
            else
            {
                GUI.Label(new Rect(0, 0, GUIGlobals.nativeHorizontalResolution, GUIGlobals.nativeVerticalResolution), string.Empty, "SmallDamageOverlayStyle");
            }
        }
        else
        {
            if (myDmgReceiver.IsInvincible())
            {
                GUI.Label(new Rect(healthX, healthY, healthTexture.width, healthTexture.height), hp.ToString(), "PilotHealth_Shielded" + guiStyleSuffix);
            }
            else
            {
                GUI.Label(new Rect(healthX, healthY, healthTexture.width, healthTexture.height), hp.ToString(), "PilotHealth" + guiStyleSuffix);
            }
            // Reset once the overlay has expired or when no hit is pending, so Update stops
            // counting.
            healthTimer = 0;
        }
        prevHP = hp;
    }

    private void DisplayChargeCounter()
    {
        int numCharges = chargeCounter.GetNumCharges();
        if (numCharges > 0)
        {
            GUI.Label(new Rect(chargeCounterX, chargeCounterY, chargeCounterTexture.width, chargeCounterTexture.height), numCharges.ToString(), "PilotChargeOn" + guiStyleSuffix);
        }
        else
        {
            GUI.Label(new Rect(chargeCounterX, chargeCounterY, chargeCounterTexture.width, chargeCounterTexture.height), numCharges.ToString(), "PilotChargeOff" + guiStyleSuffix);
        }
    }

    private void DisplayLevel()
    {
        int level = playerscript.GetLevel();
        GUI.Label(new Rect(levelX, levelY, levelTexture.width, levelTexture.height), level.ToString(), "PilotLevel" + guiStyleSuffix);
    }

    private void DisplaySpeed()
    {
        float speed = playerscript.GetCurrentSpeed();
        float speedRatio = speed / playerscript.GetMaxSpeed();
        int displayedSpeed = (int)Convert_Meters_Per_Second_To_Miles_Per_Hour(speed);
        // Premium style once the speed reaches the player script's speedRatioForPremium share of
        // max speed.
        if (speedRatio >= playerscript.speedRatioForPremium)
        {
            GUI.Label(new Rect(speedX, speedY, speedTexture.width, speedTexture.height), displayedSpeed.ToString(), "PilotSpeed_Premium" + guiStyleSuffix);
        }
        else
        {
            GUI.Label(new Rect(speedX, speedY, speedTexture.width, speedTexture.height), displayedSpeed.ToString(), "PilotSpeed" + guiStyleSuffix);
        }
    }

    private void DisplayWrongway()
    {
        // Shown only while isWrongway is set; this class itself never changes it.
        if (isWrongway)
        {
            GUI.Label(new Rect(wrongwayX, wrongwayY, wrongwayTexture.width, wrongwayTexture.height), string.Empty, "PilotWrongway");
        }
    }
}
