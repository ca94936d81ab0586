/*
 * Drives a light from the scoreboard's team control shares. Start finds the NetworkScoreBoard on
 * the "Generalscripts" object and sets the base intensity, range and team color. Every frame after
 * that, Update rescales the light from one of two sources. A team light uses its own team's share,
 * and a world light uses whichever team leads.
 */
using UnityEngine;

public class DynamicLightScript : MonoBehaviour {
    public Team team;
    public float normalIntensity;
    public float normalRange;
	public NetworkScoreBoard scoreboard;
	public bool worldLight;
	public Color neutralColor = Color.white;
	// Use this for initialization

    /*
     * Get scoreboard
     * Initialize light red or blue based on the team of the light
     */
	void Start () {
		// Find returns null if no object has this name, and the next line would then throw.
		GameObject generalScripts = GameObject.Find("Generalscripts");
		scoreboard = generalScripts.GetComponent<NetworkScoreBoard>();
		InitializeLight();
	}

    /*
     * Set normal intensity of light
     * Set range of light
     * Color light based on team
     */
	private void InitializeLight(){
		gameObject.light.intensity = normalIntensity;
		gameObject.light.range = normalRange;
        // Any team other than Red, Team.None included, gets a blue light.
        if (team == Team.Red)
        {
            gameObject.light.color = Color.red;
        }
        else
        {
            gameObject.light.color = Color.blue;
        }
	}
	
	/*
	 * Lights of a single team are updated by that team's control,
	 * world lights (affected by both teams) by both teams' control.
	 */
	void Update () {
		if(!worldLight)
			UpdateLight();
		else
			UpdateWorldLight();
	}

	/*
	 * This is the update for lights of single teams:
	 * Set intensity to normal intensity scaled by percent control
	 * Set range to normal range scaled by percent control
	 */
	private void UpdateLight(){
		// The scaling is linear. A share of 0.5 with normalIntensity 4 and normalRange 10 gives
		// intensity 2 and range 5.
		gameObject.light.intensity = scoreboard.GetTeamPercentage(team) * normalIntensity;
		gameObject.light.range = scoreboard.GetTeamPercentage(team) * normalRange;
	}

	/*
	 * The leading team's percentage p is turned into
	 * d = (p - 1) / 2.
	 * Intensity is set to normal intensity times (1 + d).
	 * If red leads, the green and blue values of neutralColor
	 * are reduced by the fraction d, shifting the light towards red.
	 * If blue leads, the green and red values are reduced instead,
	 * shifting the light towards blue.
	 * If neither leads, the light keeps the neutral color and
	 * normal intensity.
	 */
	private void UpdateWorldLight(){
		float redpercentage = scoreboard.GetTeamPercentage(Team.Red);
		float bluepercentage = scoreboard.GetTeamPercentage(Team.Blue);
		if(redpercentage > bluepercentage){
			// Color is a struct, so tempColor is a copy. neutralColor stays the same from frame to
			// frame, and alpha is kept.
			Color tempColor = neutralColor;
			// For example, p = 1.4 gives d = 0.2. The intensity becomes 1.2 times normal, and
			// green and blue are multiplied by 0.8.
			float difference = (redpercentage - 1)/2;
			tempColor.g = neutralColor.g - neutralColor.g*difference;
			tempColor.b = neutralColor.b - neutralColor.b*difference;
			gameObject.light.intensity = normalIntensity*(1 + difference);
			gameObject.light.color = tempColor;
		}
		else if(bluepercentage > redpercentage){
			Color tempColor = neutralColor;
			float difference = (bluepercentage - 1)/2;
			tempColor.g = neutralColor.g - neutralColor.g*difference;
			tempColor.r = neutralColor.r - neutralColor.r*difference;
			gameObject.light.intensity = normalIntensity*(1 + difference);
			gameObject.light.color = tempColor;
		}
		else{
			// Equal shares, both zero included, restore the neutral color and normal intensity.
			gameObject.light.color = neutralColor;
			gameObject.light.intensity = normalIntensity;
		}
	}
}
