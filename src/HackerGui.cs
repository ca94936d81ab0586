/*
 * Draws the hacker's whole screen on each OnGUI pass, picking base, overlay and location-tag
 * textures from the player script's state and team. It also draws the progress bar, the
 * hacker-fight countdown and scores, the level box, the main button with its lock blink, and a
 * short damage flash. OnStart must run first, because OnGUI reads playerScript without a null
 * check. UpdateProgressBar animates the bar through the inherited GuiObject scaling, and the bar's
 * finish comes back through SendProgressBarUpdated to the player script. HackerNodeCoolDownCounter
 * only pairs a node id with a time that its owner sets and reads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HackerGui : GuiManager
{
	public GUISkin hackerGUISkin;
	
	private NetworkPuzzlePlayerScript playerScript;
	
	
	//Progress Bar
	public int progressBarPosX;
	public int progressBarPosY;
	public int progressBarWidth;
	public int progressBarHeight;
	public Texture2D progressBarImage;
	private ProgressBar progressBar;
	
	//Main Background
	public Texture2D LoggedinBaseImageBlue;
	public Texture2D loggedinBaseImageRed;
	
	public Texture2D LoggedinOverlayImageBlue;
	public Texture2D LoggedinOverlayImageRed;
	
	//Logged Out
	public Texture2D LoggedoutBaseImageBlue;
	public Texture2D LoggedoutBaseImageRed;
	public Texture2D LoggedoutOverlayImageBlue;
	public Texture2D LoggedoutOverlayImageRed;
	
	//Fighting
	public Texture2D FightingOverlayImageBlue;
	public Texture2D FightingOverlayImageRed;
	
	public Texture2D HackerFightWinImage;
	public Texture2D HackerBootedImage;
	public Texture2D[] HackerFightCountDownImages;
	
	//Location Tags
	public Texture2D RedBaseTag;
	public Texture2D BlueBaseTag;
	public Texture2D RedMidTag;
	public Texture2D BlueMidTag;
	public Texture2D RedUnlockTag;
	public Texture2D BlueUnlockTag;
	
	private Texture2D baseImage;
	private Texture2D overlayImage;
	private Texture2D tagImage;
	
	//Button Overlay
	public int MainButtonPosX;
	public int MainButtonPosY;
	public int MainButtonWidth;
	public int MainButtonHeight;
	public string MainButtonText;
	
	//Level Panel Style
	public GUIStyle LevelPanelStyle;
	
	//Main Button Style
	public GUIStyle LogoutButtonNormalStyle;
	public GUIStyle LogoutButtonAttackedStyle;
	public GUIStyle LogoutButtonRefreshStyle;
	public GUIStyle ChallengerNameStyle;
	public GUIStyle BlinkButtonStyle;
	
	private GUIStyle logoutButtonStyle;
	
	public GUIStyle DamageOverlayStyle;
	public float healthDamageGUI_duration = 1f;
	private float healthTimer;
	
	public bool _lockBlink = true;
	public float _lockBlinkPeriod;
	private float _lockBlinkTimer;
	public bool testBlink;
	
	public Vector2 levelUpMessagePosition = new Vector2(100, 100);
	public Vector2 levelUpMessageSize = new Vector2(400, 400);
	
	
	/// <summary>
	/// Stores the player script and creates the bar with width 0. It adds the bar to the inherited
	/// guiObjects list, and that part runs before the yield.
	/// </summary>
	public IEnumerator OnStart(NetworkPuzzlePlayerScript _playerScript)
	{
		playerScript = _playerScript;
		progressBar = new ProgressBar(progressBarPosX, progressBarPosY, progressBarHeight,this);
		guiObjects.Add(progressBar);
		yield return new WaitForSeconds(0.05f);
	}
	
	
	public override void OnGUI()
	{
		GUI.skin = hackerGUISkin;
		// Every Rect below is in native-resolution units; this matrix stretches them to the real
		// screen size.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.width / GUIGlobals.nativeHorizontalResolution, Screen.height / GUIGlobals.nativeVerticalResolution, 1));
		
		HackerStateEnum currState = playerScript.GetState();

		// These four states count as logged in. The tag is checked in order: own base, enemy base,
		// unlockable, else mid. Leveling matches neither branch, so baseImage and overlayImage
		// keep the textures from the last pass, since they are fields.
		if(currState == HackerStateEnum.LoggedIn || currState == HackerStateEnum.UnderFire || 
		   currState == HackerStateEnum.LockedIn || currState == HackerStateEnum.HFighting)
		{
			if(playerScript.GetTeam() == Team.Red)
			{
				baseImage = loggedinBaseImageRed;
				if(playerScript.GetIsAtBase())
					tagImage = RedBaseTag;
				else if(playerScript.GetIsAtEnemyBase())
					tagImage = BlueBaseTag;
				else if(playerScript.GetIsAtUnlockable())
					tagImage = RedUnlockTag;
				else
					tagImage = RedMidTag;
			}
			else
			{
				baseImage = LoggedinBaseImageBlue;
				if(playerScript.GetIsAtBase())
					tagImage = BlueBaseTag;
				else if(playerScript.GetIsAtEnemyBase())
					tagImage = RedBaseTag;
				else if(playerScript.GetIsAtUnlockable())
					tagImage = BlueUnlockTag;
				else
					tagImage = BlueMidTag;
			}
			
			if(currState == HackerStateEnum.HFighting)
			{
				if(playerScript.GetTeam() == Team.Red)
				{
					overlayImage = FightingOverlayImageRed;
				}
				else
				{
					overlayImage = FightingOverlayImageBlue;
				}
			}
			else
			{
				if(playerScript.GetTeam() == Team.Red)
				{
					overlayImage = LoggedinOverlayImageRed;
				}
				else
				{
					overlayImage = LoggedinOverlayImageBlue;
				}
			}
		}
		else if(currState == HackerStateEnum.LoggedOut || currState == HackerStateEnum.Booted)
		{
			// LoggedOut and Booted share the logged-out images, and no location tag is set for
			// them.
			if(playerScript.GetTeam() == Team.Red)
			{
				baseImage = LoggedoutBaseImageRed;
				overlayImage = LoggedoutOverlayImageRed;
			}
			else
			{
				baseImage = LoggedoutBaseImageBlue;
				overlayImage = LoggedoutOverlayImageBlue;
			}
		}
		
		//BaseImage
		GUI.depth = 4 + playerScript.baseDepth;

		// While booted, the booted image shows only until the player script's timer passes 3.
		if(currState == HackerStateEnum.Booted && playerScript.GetTimerTime() <= 3)
		{
			GUI.Label(new Rect(0,150, 2048, 2048), HackerBootedImage);
		}
		GUI.Label(new Rect (1, 1, GUIGlobals.nativeHorizontalResolution, GUIGlobals.nativeVerticalResolution), baseImage);
		
		// OnGUI runs more than once a frame, so the damage timer only advances on Repaint events.
		// A value of 0 means no flash, and OnBeingShot restarts it at a small positive value.
		if(healthTimer > 0 && Event.current.type == EventType.Repaint)
			healthTimer += Time.deltaTime;
		
		GUI.depth = 3 + playerScript.baseDepth;
		//Progress Bar Elements
		if(currState == HackerStateEnum.LoggedIn || currState == HackerStateEnum.UnderFire ||
		   currState == HackerStateEnum.LockedIn || currState == HackerStateEnum.HFighting)
		{
			GUI.Label(new Rect(progressBar.GetPosX(), progressBar.GetPosY(), progressBar.GetWidth(),
			                   progressBar.GetHeight()), string.Empty, defaultGuiStyle);
			
			GUI.Label(new Rect(1130, 960, 250, 84), tagImage);
		}
		
		//Draw the overlay (top of background image)
		GUI.depth = 2 + playerScript.baseDepth;
		GUI.Label (new Rect(1, 1, GUIGlobals.nativeHorizontalResolution, GUIGlobals.nativeVerticalResolution), overlayImage);
		
		if(currState == HackerStateEnum.LoggedIn && playerScript.GetIsFromHackerFight() && playerScript.GetTimerTime() <= 2)
		{
			GUI.Label(new Rect(60, 330, 512, 512), HackerFightWinImage);
		}
		else if (currState == HackerStateEnum.HFighting)
		{
			// Countdown images run in reverse index: a timer of 0.5 shows image 2, 1.5 shows image
			// 1 and 2.5 shows image 0. The board is disabled on every pass until the timer reaches
			// 3.
			if(playerScript.GetTimerTime() < 1)
			{
				playerScript.SetBejeweledDisable();
				GUI.Label(new Rect(60, 330, 512, 512), 
				          HackerFightCountDownImages[2]);
				
				GUI.Label(new Rect(60, 330, 512, 512), 
				          playerScript.GetChallengerName(), ChallengerNameStyle);
			}
			else if(playerScript.GetTimerTime() < 2)
			{
				playerScript.SetBejeweledDisable();
				GUI.Label(new Rect(60, 330, 512, 512), 
				          HackerFightCountDownImages[1]);
				
				GUI.Label(new Rect(60, 330, 512, 512), 
				          playerScript.GetChallengerName(), ChallengerNameStyle);
			}
			else if(playerScript.GetTimerTime() < 3)
			{
				playerScript.SetBejeweledDisable();
				GUI.Label(new Rect(60, 330, 512, 512), 
				          HackerFightCountDownImages[0]);
				
				GUI.Label(new Rect(60, 330, 512, 512), 
				          playerScript.GetChallengerName(), ChallengerNameStyle);
			}
			else
			{
				// Once the timer reaches 3, the board restarts only if GetBejeweledEnabled reports
				// it off, and it is then enabled on each pass.
				if(!playerScript.GetBejeweledEnabled())
				{
					playerScript.RestartBejeweled();
				}
				playerScript.SetBejeweledEnable();
			}
			
			GUI.Button(new Rect(16, 840, 100, 100), playerScript.GetRedHackerFightScore().ToString(), LevelPanelStyle);
			GUI.Button(new Rect(530, 840, 100, 100), playerScript.GetBlueHackerFightScore().ToString(), LevelPanelStyle);
		}
		
		//Level Indicator
		GUI.depth = 2 + playerScript.baseDepth;
		GUI.Box(new Rect(14, 932, 80, 80), playerScript.GetLevel().ToString(), LevelPanelStyle);
		
		if(currState == HackerStateEnum.LoggedIn || currState == HackerStateEnum.UnderFire ||
		   currState == HackerStateEnum.LockedIn || currState == HackerStateEnum.HFighting)
		{
			//Select our main button overlay style
			if(currState == HackerStateEnum.LoggedIn || currState == HackerStateEnum.UnderFire)
			{
				// LoggedIn and UnderFire use the normal style, LockedIn the attacked style, and
				// HFighting falls to the refresh style.
				logoutButtonStyle = LogoutButtonNormalStyle;
			}
			else if(currState == HackerStateEnum.LockedIn)
			{
				logoutButtonStyle = LogoutButtonAttackedStyle;
			}
			else
			{
				logoutButtonStyle = LogoutButtonRefreshStyle;
			}
			
			// The button text is a single space, so only the style's textures show. A click is
			// handed straight to the player script.
			if(GUI.Button(new Rect(MainButtonPosX, MainButtonPosY, MainButtonWidth, MainButtonHeight), " ", 
			              logoutButtonStyle))
			{
				playerScript.OnMainButtonClicked();
			}
		}
		
		// The timer advances on Repaint only and flips the highlight each time it reaches
		// _lockBlinkPeriod. With a period of 0.5, the highlight is on for about half a second and
		// off for half a second. testBlink forces this outside LockedIn.
		if(currState == HackerStateEnum.LockedIn || testBlink)
		{
			if(Event.current.type == EventType.Repaint)
				_lockBlinkTimer += Time.deltaTime;
			if(_lockBlinkTimer >= _lockBlinkPeriod)
			{
				ToggleBlink();
			}
			
			if(_lockBlink)
			{
				GUI.Label(new Rect(MainButtonPosX - 10, MainButtonPosY - 10, MainButtonWidth + 20, MainButtonHeight + 20), " ",BlinkButtonStyle);
			}
		}
		
		//Render the damage overlay
		if(healthTimer > 0 && healthTimer < healthDamageGUI_duration)
		{
			// Shows the flash while 0 < healthTimer < healthDamageGUI_duration. Resetting to 0
			// otherwise is what ends the flash, so with a duration of 1 it lasts about a second of
			// repaints after a hit.
			GUI.Label(new Rect(0, 0, GUIGlobals.nativeHorizontalResolution, GUIGlobals.nativeVerticalResolution), string.Empty, DamageOverlayStyle);
		}
		else
		{
			healthTimer = 0;
		}
		
		// The level-up text uses the style named "HackerLevelUp_1", looked up in the current skin
		// (hackerGUISkin).
		if(playerScript.GetState() == HackerStateEnum.Leveling)
		{
			GUI.Label(new Rect(levelUpMessagePosition.x, levelUpMessagePosition.y, levelUpMessageSize.x, levelUpMessageSize.y), playerScript.GetLevel().ToString(), "HackerLevelUp_1");
		}
	}
	
	
	/// <summary>
	/// Resetting the timer here makes each on or off phase last a full period.
	/// </summary>
	public void ToggleBlink()
	{
		if(_lockBlink)
		{
			_lockBlink = false;
		}
		else
		{
			_lockBlink = true;
		}
		
		_lockBlinkTimer = 0;
	}
	
	public void OnBeingShot()
	{
		healthTimer = 0.005f;
	}
	
	/// <summary>
	/// The target width is progressBarWidth × _current / _max. For example, a width of 400 with 30
	/// of 120 gives 100. The bar scales from its present width, with run_length passed on. Nothing
	/// happens before OnStart has made the bar.
	/// </summary>
	public void UpdateProgressBar(float _current, float _max, double run_length)
	{
		if(progressBar == null){return;}
		int _height = progressBarHeight;
		int _width = progressBar.GetWidth();
		int _current_width = (int)(progressBarWidth * _current/_max);
		progressBar.Scale(run_length, _width, _height, _current_width, _height);
	}
	
	public void SendProgressBarUpdated()
	{
		playerScript.OnProgressBarUpdated();
	}
	
	/// <summary>
	/// Created with width 0 by OnStart, the bar grows only through UpdateProgressBar.
	/// </summary>
	private class ProgressBar : GuiObject 
	{
		private HackerGui hackerGui;
		public ProgressBar(int _posX, int _posY, int _height, HackerGui _hackerGui) : base("Progress Bar", _posX, _posY, 0, _height)
		{
			this.hackerGui = _hackerGui;
		}
		
		/// <summary>
		/// When a scale finishes, the bar reports back through HackerGui to the player script's
		/// OnProgressBarUpdated.
		/// </summary>
		public override void OnScaleFinished()
		{
			hackerGui.SendProgressBarUpdated();
		}
	}
}


public class HackerNodeCoolDownCounter
{
	//This object keep track how many seconds left until this node can send another activation message
	//Used to reduce message traffic on the server.

	private float coolDownTime = 0;
	private int nodeId = -1;

	/// <summary>
	/// The time starts at 0. Nothing in this class counts it down, so the owner must lower and
	/// check it through SetTime and GetTime.
	/// </summary>
	public HackerNodeCoolDownCounter(int id)
	{
		nodeId = id;
		coolDownTime = 0;
	}

	public int GetNodeId()
	{
		return nodeId;
	}
	
	public void SetTime(float _time)
	{
		coolDownTime = _time;
	}

	public float GetTime()
	{
		return coolDownTime;
	}
}
