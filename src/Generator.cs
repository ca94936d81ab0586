using UnityEngine;

public class Generator : MonoBehaviour {

	public Team team;
		
	public bool receivesDamageFromSoldierFire = false;
	NetworkScoreBoard theScoreBoard;
	
	//Workin out damage toward generator from soldier's weapon
	public float soldierDamageMultiplier = 0.1f;
    
	//how much damage players do with a charge based on level, currently they are linked
	public float soldierChargesBaseDamage = 75f;
	public float soldierChargesDamageIncreasePerLevel = 8.5f;

	//The damage multiplier (based on UFO level)	
	public float racerDamageBaseMultiplier = 10.0f;
	public float racerDamageMultiplierIncreasePerLevel = 1.2f;	

	void Awake()
	{	
		theScoreBoard = GameObject.Find("Generalscripts").GetComponent<NetworkScoreBoard>();
	}

	public void ReceiveDamageFromRacer(Team racerTeam, int numCharges, int racerLevel)
	{	
		print("numCharges: " + numCharges);
		
		float racerMult = racerDamageBaseMultiplier + racerDamageMultiplierIncreasePerLevel * (racerLevel-1);
		
		print("racerMult: " + racerMult);
		
		float totalVal = numCharges * racerMult;
		
		int scoreToAward = (int)System.Math.Ceiling(totalVal);
		
		theScoreBoard.EarnTeamPoints(racerTeam, scoreToAward);		
	}
	
	public void ReceiveDamageFromFPSCharges(Team fpsTeam, int level)
	{
		print("FPS charge hit Generator!");
		
		float totalDamage = (soldierChargesBaseDamage + soldierChargesDamageIncreasePerLevel * (level-1));
		
		int scoreToAward = (int)System.Math.Ceiling(totalDamage);
		
		theScoreBoard.EarnTeamPoints(fpsTeam, scoreToAward);
	}
}
