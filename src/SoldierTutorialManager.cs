/*
 * Sets up the soldier tutorial by showing the first instruction and hiding the item, minimap,
 * nameplate, scoreboard and soldier HUDs. It then changes the instruction text as the base class
 * moves the state forward. Each HUD helper finds its scene object by name or tag on every call and
 * switches that component's GUI off or on.
 */
using UnityEngine;

public class SoldierTutorialManager : TutorialManager {

	/// <summary>
	/// Called once from the base class Start, so every object the helpers look up must already be
	/// in the scene by then.
	/// </summary>
	public override void StartTutorial() {
			
		_instructions.text = "Use A S W D to move around.";
		TurnOffItemGUI();
		TurnOffMiniMap();
		TurnOffNamePlates();
		TurnOffScoreboard();
		TurnOffSoldierGUI();
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Runs after AdvanceState has set _state one higher. Only state 1 sets new text, so every
	/// other state keeps the previous instruction showing.
	/// </summary>
	public override void InitializeNewState() {
		switch (_state) {
		case 0:
			break;
		case 1:
			_instructions.text = "Use your mouse to look around.";
			
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			break;
		case 6:
			break;
		case 7:
			break;
		case 8:
			break;
		case 9:
			break;
		case 10:
			break;
		case 11:
			break;
		case 12:
			break;
		default:
			break;
		}
	}

	void TurnOffItemGUI () {
		GameObject.Find("Itemscripts").GetComponent<Network_ItemManager>().TurnGUIOff();
	}
	void TurnOnItemGUI () {
		GameObject.Find("Itemscripts").GetComponent<Network_ItemManager>().TurnGUIOn();
	}

	void TurnOffMiniMap () {
		GameObject.Find("MiniMap").GetComponent<MiniMap2D>().TurnGUIOff();
	}
	void TurnOnMiniMap () {
		GameObject.Find("MiniMap").GetComponent<MiniMap2D>().TurnGUIOn();
	}

	void TurnOffScoreboard () {
		GameObject.Find("Generalscripts").GetComponent<NetworkScoreBoard>().TurnGUIOff();
	}
	void TurnOnScoreboard () {
		GameObject.Find("Generalscripts").GetComponent<NetworkScoreBoard>().TurnGUIOn();
	}

	void TurnOffNamePlates () {
		GameObject.Find("Generalscripts").GetComponent<NetworkNamePlateDisplay>().TurnGUIOff();
	}
	void TurnOnNamePlates () {
		GameObject.Find("Generalscripts").GetComponent<NetworkNamePlateDisplay>().TurnGUIOn();
	}

	void TurnOffSoldierGUI () {
		GameObject.FindGameObjectWithTag("GameModePlayer").GetComponent<Soldier_GUIScript>().TurnGUIOff();
	}
	void TurnOnSoldierGUI () {
		GameObject.FindGameObjectWithTag("GameModePlayer").GetComponent<Soldier_GUIScript>().TurnGUIOn();
	}
}
