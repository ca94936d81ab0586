/*
 * The local soldier's HUD, as Racer_GUIScript is the pilot's: level, health, ammo (blank for a
 * weapon with infinite ammo), the weapon held, whether a charge is carried, and the radar drawn by
 * MiniMap2D.DrawSoldierGUI. Styles come from soldierGUISkin and end in the team's suffix (_Red or
 * _Blue). TurnGUIOff hides the whole HUD until TurnGUIOn, as the tutorial does.
 */
using UnityEngine;

public class Soldier_GUIScript : MonoBehaviour {
	public GUISkin soldierGUISkin;
	
	// GUI Positions
	public int levelX = 40;
	public int levelY = 600;
	public int healthX = 40;
	public int healthY = 700;
	public int ammoX = 40;
	public int ammoY = 800;
	public int weaponX = 40;
	public int weaponY = 900;
	public int chargeX = 300;
	public int chargeY = 900;
	public int labelWidth = 200;
	public int labelHeight = 80;
	
	string guiStyleSuffix = "_Red";
	bool showGUI = true;
	
	DamageReceiver myDmgReceiver;
	NetworkFPSPlayerScript playerscript;
	MiniMap2D _miniMap;
	
	void Start()
	{
		if( networkView.isMine )
		{
			myDmgReceiver = gameObject.GetComponent<DamageReceiver>();
			playerscript = gameObject.GetComponent<NetworkFPSPlayerScript>();
			
			if (playerscript.GetTeam() == Team.Blue)
			{
				guiStyleSuffix = "_Blue";
			}
			
			_miniMap = GameObject.Find("MiniMap").GetComponent<MiniMap2D>();
		}
	}
	
	void OnGUI()
	{
		if( networkView.isMine && showGUI )
		{
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3((float)Screen.width/GUIGlobals.nativeHorizontalResolution, (float)Screen.height/GUIGlobals.nativeVerticalResolution, 1));
			GUI.skin = soldierGUISkin;
			
			GUI.Label(new Rect(levelX, levelY, labelWidth, labelHeight), playerscript.GetLevel().ToString(), "SoldierLevel" + guiStyleSuffix);
			GUI.Label(new Rect(healthX, healthY, labelWidth, labelHeight), myDmgReceiver.GetHealthForGUI().ToString(), "SoldierHealth" + guiStyleSuffix);
			
			int ammo = playerscript.GetAmmoCount();
			GUI.Label(new Rect(ammoX, ammoY, labelWidth, labelHeight), ammo < 0 ? string.Empty : ammo.ToString(), "SoldierAmmo" + guiStyleSuffix);
			GUI.Label(new Rect(weaponX, weaponY, labelWidth, labelHeight), playerscript.GetCurrentWeaponEnum().ToString(), "SoldierWeapon" + guiStyleSuffix);
			
			string chargeStyle = playerscript.HasCharge() ? "SoldierChargeOn" : "SoldierChargeOff";
			GUI.Label(new Rect(chargeX, chargeY, labelWidth, labelHeight), string.Empty, chargeStyle + guiStyleSuffix);
			
			if (_miniMap)
			{
				_miniMap.DrawSoldierGUI(gameObject, playerscript.HasCharge(), playerscript.GetTeam());
			}
		}
	}
	
	public void TurnGUIOn()
	{
		showGUI = true;
	}
	
	public void TurnGUIOff()
	{
		showGUI = false;
	}
}
