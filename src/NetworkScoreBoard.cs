/*
 * Runs the two-team tug-of-war score for a match. Points move between teams: whatever one team
 * earns the other loses, so the sum stays at twice startingScore, and a team at zero or below
 * loses. The scoring peer updates the red energy bar, team percentages and lighting, then sends
 * both totals to the other peers via RPCUpdatePointScore. That RPC repeats the same updates.
 * Either path reports the end of the match to NetworkPlayerConnectionInfo.OnGameFinished.
 */
using UnityEngine;

public class NetworkScoreBoard : MonoBehaviour {
	
	public GUISkin skin;
	
	public Texture2D winTexture;
	public Texture2D loseTexture;
	
	public Texture2D redTeamEnergyBarTexture;
	public Texture2D blueTeamEnergyBarTexture;
	
	GUIText highscoreText;
	private int redTeamScore;
	private int blueTeamScore;
	
	public int startingScore = 500;
	public int energyBarHeight = 2;
	public float energyBarMaxWidth = 1200;
	public float barDropRatePerPoint = 0.1f;
	
	public Vector2 leftEnergyBarPos;
	public Vector2 rightEnergyBarPos;
	
	private EnergyBar redTeamEnergyBar;
	private EnergyBar blueTeamEnergyBar;
	
	public Vector2 redEnergyBarPos;
	public Vector2 blueEnergyBarPos;
	
	public GUIStyle redGuiStyle;
	public GUIStyle blueGuiStyle;
	
	private bool gameOver = false;
	
	/// <summary>
	/// Starts as blue, so any local team other than Red counts as blue when crediting
	/// totalScoreEarned and colouring fly-up text.
	/// </summary>
	private bool isLocalTeamBlue = true;
	
	private string localPlayerName = string.Empty;
	
	public Vector2 selfScoreEarnedTextLocation = new Vector2(1210, 212);
	public GUIStyle selfScoreEarnedTextStyle;
	public int totalScoreEarned;
	
	public bool IsGameOver()
	{
		return gameOver;
	}
	
	NetworkFlyUpText textFlyUpScript;
	
	NetworkPlayerNode playerInstance;
	NetworkPlayerConnectionInfo gameSetupScript;
	
	public float maxRedAmbientLightColorOneToZero = .3f;
	public float maxBlueAmbientLightColorOneToZero= .5f;
	
	public float lightMaxRange = 80;
	public float lightMaxIntensityIncreaseOverOne = 2.0f;
	
	private float redColorMin;
	private float blueColorMin;
	
	public Light redGeneratorLight;
	public Light blueGeneratorLight;
	
	public Color redLightColor;
	public Color blueLightColor;
	
	private Color neutralColor;
	
	public float redPercentage = 1.0f;
	public float bluePercentage = 1.0f;
	
	public bool displayScoreboard = true;
	
	void Awake()
	{
		// Setup runs only while hosting or connected; otherwise the bars stay null and OnGUI draws
		// nothing.
		if(Network.isServer || Network.isClient)
		{
			gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
			
			if(gameSetupScript != null)
			{
				playerInstance = gameSetupScript.GetNetworkPlayerNode(Network.player);
				localPlayerName = playerInstance.playerName;
				
				if(playerInstance.GetTeam() == Team.Red)
				{
					isLocalTeamBlue = false;
				}
			}
			else
			{
				print("error!");
			}
			
			Color ambientColor = RenderSettings.ambientLight;
			
			neutralColor = ambientColor;
			
			// The ambient light at load becomes the neutral colour and the base red and blue
			// channels that UpdateAmbientColor adds to.
			redColorMin = ambientColor.r;
			blueColorMin = ambientColor.b;
			
			highscoreText = GetComponent<GUIText>();
			highscoreText.enabled = false;
			
			redTeamScore = startingScore;
			blueTeamScore = startingScore;
			
			redTeamEnergyBar = new EnergyBar((int)redEnergyBarPos.x, (int)redEnergyBarPos.y, energyBarHeight);
			blueTeamEnergyBar = new EnergyBar((int)blueEnergyBarPos.x, (int)blueEnergyBarPos.y, energyBarHeight);
			
			// Both bars are scaled from their starting width to energyBarMaxWidth with a duration
			// of 0.1, then UpdateEnergyBars(true) sets the red bar to its score share.
			blueTeamEnergyBar.Scale(.1f,blueTeamEnergyBar.GetWidth(),energyBarHeight,(int)energyBarMaxWidth,energyBarHeight);
			redTeamEnergyBar.Scale(.1f,redTeamEnergyBar.GetWidth(),energyBarHeight,(int)energyBarMaxWidth,energyBarHeight);
			
			UpdateEnergyBars(true);
		}
	}
	
	void Start () 
	{
		textFlyUpScript = gameObject.GetComponent<NetworkFlyUpText>();
	}
	
	class EnergyBar : GuiObject
	{
		public EnergyBar(int _posX, int _posY, int _height)
			:base("Energy Progress Bar", _posX, _posY, 0, _height)
		{
		}
		
		public override void OnScaleFinished()
		{
			
		}
	}
	
	void OnGUI()
	{
		if(redTeamEnergyBar != null && blueTeamEnergyBar != null && displayScoreboard)
		{
			GUI.skin = skin;
			
			// Scales GUI coordinates from the native design resolution to the current screen, so
			// the positions and widths used here are in native pixels.
			GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity,new Vector3(Screen.width/GUIGlobals.nativeHorizontalResolution, Screen.height/GUIGlobals.nativeVerticalResolution, 1));
			
			GUI.depth = 2;
			
			// The blue label spans the full energyBarMaxWidth and the red label is drawn over it
			// at the red bar's current width, so the visible blue remainder is blue's share.
			GUI.Label(new Rect(blueEnergyBarPos.x,blueEnergyBarPos.y,energyBarMaxWidth,blueTeamEnergyBar.GetHeight()),string.Empty,blueGuiStyle);
			
			redTeamEnergyBar.Update(0, 0, false, Time.deltaTime);
			
			GUI.Label(new Rect(redEnergyBarPos.x,redEnergyBarPos.y,redTeamEnergyBar.GetWidth(),redTeamEnergyBar.GetHeight()),string.Empty,redGuiStyle);
		}
	}
	
	public void TurnGUIOff()
	{
		displayScoreboard = false;
	}
	
	public void TurnGUIOn()
	{
		displayScoreboard = true;
	}
	
	void UpdateEnergyBars(bool instant)
	{
		int height = energyBarHeight;
		int newScaleX = redTeamEnergyBar.GetWidth();
		// Red's share of the combined scores times the maximum width: with startingScore 500,
		// energyBarMaxWidth 1200 and redTeamScore 600, 1200*600/1000 gives 720.
		int teamBarWidth = (int)(energyBarMaxWidth*redTeamScore/(startingScore*2));
		// Going from width 600 to 720 with barDropRatePerPoint 0.1 gives 12; a shrinking bar gives
		// a negative value.
		float newDuration = (teamBarWidth-newScaleX)*barDropRatePerPoint;
		
		if(instant)
		{
			newDuration = .01f;
		}
		
		redTeamEnergyBar.Scale(newDuration, newScaleX,height,teamBarWidth,height);
	}
	
	public void EarnTeamPoints(Team team, int pointsEarned)
	{
		EarnTeamPoints(team, pointsEarned, true);
	}
	
	public float GetTeamPercentage(Team team)
	{
		if(team == Team.Blue)
		{
			return bluePercentage;
		}
		
		return redPercentage;
	}
	
	public void EarnTeamPoints(Team team, int pointsEarned, bool displayFlyUpText)
	{
		if(gameOver)
		{
			return;
		}
		
		// Earning p raises the scoring team by p and lowers the other by p; a team other than Red
		// or Blue changes no score.
		switch(team)
		{
			case Team.Red:
			{
				redTeamScore += pointsEarned;
				blueTeamScore -= pointsEarned;
				
				if(!isLocalTeamBlue)
				{
					totalScoreEarned += pointsEarned;
				}
			}
			break;
			case Team.Blue:
			{
				blueTeamScore += pointsEarned;
				redTeamScore -= pointsEarned;
				
				if(isLocalTeamBlue)
				{
					totalScoreEarned += pointsEarned;
				}
			}
			break;
		}
		
		if(displayFlyUpText)
		{
			// The fly-up text uses the local player's team colour and name, not the scoring
			// team's.
			Color textColor = Color.red;
			
			if(isLocalTeamBlue)
			{
				textColor = Color.blue;
			}
			
			textFlyUpScript.RequestFlyUpText("+" + pointsEarned + " " + localPlayerName, textColor, false);
		}
		
		UpdateEnergyBars(false);
		UpdateTeamPercentages();
		UpdateAmbientColor();
		// Sent to Others after the local totals change; receivers overwrite their totals with
		// these values instead of adding.
		networkView.RPC("RPCUpdatePointScore", RPCMode.Others, redTeamScore, blueTeamScore);
		
		if(playerInstance != null)
		{
			playerInstance.TrackPoints(pointsEarned);
		}
		
		Team winningTeam = Team.None;
		
		if(redTeamScore <= 0)
		{
			print("blue team wins");
			winningTeam = Team.Blue;
			gameOver = true;
		}
		else if(blueTeamScore <= 0)
		{
			print("red team wins");
			winningTeam = Team.Red;
			gameOver = true;
		}
		
		// Once gameOver is set, later EarnTeamPoints calls return at the top, so the scores stop
		// changing.
		if(gameOver)
		{
			gameSetupScript.OnGameFinished(winningTeam);
		}
	}
	
	void UpdateTeamPercentages()
	{
		// Example: 600 gives 1.2 and 400 gives 0.8; while the sum holds, each value lies between 0
		// and 2.
		bluePercentage = ((float)blueTeamScore)/startingScore;
		redPercentage = ((float)redTeamScore)/startingScore;
	}
	
	void UpdateAmbientColor()
	{
		if(redTeamScore > blueTeamScore)
		{
			// With startingScore 500 and red at 600: percentage 0.2, oneToZero 0.04, and the red
			// ambient channel becomes 0.04*0.3 + redColorMin at the default maximum.
			float differenceFromStart = redTeamScore - startingScore;
			
			float percentage = differenceFromStart/startingScore;
			
			float oneToZero = (percentage*percentage);
			
			Color tempColor = redLightColor;
			tempColor.r = oneToZero*maxRedAmbientLightColorOneToZero + redColorMin;
			
			RenderSettings.ambientLight = tempColor;
			
			//Light adjustments
			float redLightRange = (lightMaxRange/2)*percentage + (lightMaxRange/2);
			// With lightMaxRange 80, percentage 0.2 and the default increase of 2.0, the red light
			// gets range 48 and intensity 1.4, and the blue light range 32 and intensity 0.96.
			float redLightIntensity = lightMaxIntensityIncreaseOverOne*percentage + 1.0f;
			
			float blueLightRange = (lightMaxRange/2)*(1.0f-percentage);
			float blueLightIntensity = (1.0f-oneToZero);
			
			redGeneratorLight.range = redLightRange;
			redGeneratorLight.intensity = redLightIntensity;
			
			blueGeneratorLight.range = blueLightRange;
			blueGeneratorLight.intensity = blueLightIntensity;
		}
		else if(blueTeamScore > redTeamScore)
		{
			float differenceFromStart = blueTeamScore - startingScore;
			
			float percentage = differenceFromStart/startingScore;
			
			float oneToZero = (percentage*percentage);
			
			Color tempColor = blueLightColor;
			tempColor.b = oneToZero*maxBlueAmbientLightColorOneToZero + blueColorMin;
			// In the blue case green is also scaled by oneToZero and offset by the neutral green.
			tempColor.g = tempColor.g*oneToZero + neutralColor.g;
			
			RenderSettings.ambientLight = tempColor;
			
			//Light adjustments
			float blueLightRange = (lightMaxRange/2)*percentage + (lightMaxRange/2);
			float blueLightIntensity = lightMaxIntensityIncreaseOverOne*percentage + 1.0f;
			
			float redLightRange = (lightMaxRange/2)*(1.0f-percentage);
			float redLightIntensity = (1.0f-oneToZero);
			
			redGeneratorLight.range = redLightRange;
			redGeneratorLight.intensity = redLightIntensity;
			
			blueGeneratorLight.range = blueLightRange;
			blueGeneratorLight.intensity = blueLightIntensity;
		}
		else
		{
			// Tied scores restore the neutral ambient colour and give both lights half the maximum
			// range at intensity 1.
			RenderSettings.ambientLight = neutralColor;
			
			redGeneratorLight.range = lightMaxRange/2;
			redGeneratorLight.intensity = 1.0f;
			
			blueGeneratorLight.range = lightMaxRange/2;
			blueGeneratorLight.intensity = 1.0f;
		}
	}
	
	[RPC]
	void RPCUpdatePointScore(int redTeamPts, int blueTeamPts)
	{
		redTeamScore = redTeamPts;
		blueTeamScore = blueTeamPts;
		UpdateTeamPercentages();
		// Unlike EarnTeamPoints, a receiver checks for the end before updating the bars and
		// lighting and does not stop on an earlier gameOver; OnGameFinished's own guard absorbs
		// repeated reports.
		Team winningTeam = Team.None;
		
		if(redTeamScore <= 0)
		{
			winningTeam = Team.Blue;
			gameOver = true;
		}
		else if(blueTeamScore <= 0)
		{
			winningTeam = Team.Red;
			gameOver = true;
		}
		
		if(gameOver)
		{
			gameSetupScript.OnGameFinished(winningTeam);
		}
		
		UpdateEnergyBars(false);
		UpdateAmbientColor();
	}
}
