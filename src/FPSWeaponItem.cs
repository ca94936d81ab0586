using UnityEngine;

/* 
 * A weapon item is a weapon spawn in an itembox or in some other way. When this item-weapon is picked up,
 * remove the fact that the user has a weapon
 * 
 * If you want to add a special type of weapon, you probably want to extend this class
 */
public class FPSWeaponItem : FPSItem {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
