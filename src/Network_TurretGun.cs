/*
 * Turret weapon whose per-shot damage can be reassigned at runtime. Awake seeds it from the
 * inherited damage.
 */
using UnityEngine;

public class Network_TurretGun : Network_Weapon 
{

	public float damagePerShot = 1.0f;
	public float percentOfDamagePerShotAtMaxRange = 0.5f;


	private void Awake() 
	{
		damagePerShot = damage;
	}
	
	public override float GetDamagePerShot() 
	{
		return damagePerShot;
	}
	
	public void SetDamagePerShot(float damagePerShot)
	{
		this.damagePerShot = damagePerShot;
	}


	public void FireOneTurretShot() 
	{
		Fire();
	}

	public override float GetDamageAtMaxRange() 
	{
		// Example: 0.5 * 2.0 damage gives 1.0 damage at maximum range.
		return percentOfDamagePerShotAtMaxRange * damagePerShot;
	}
	
}
