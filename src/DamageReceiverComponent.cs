/*
 * Base of the components that take hits. DamageInfo is what a hit carries: how much damage and the
 * player who dealt it (null when nobody did, such as a pilot destroying his own car). Damage dealers
 * send it as the "ReceiveDamage" message, and a receiver passes it on with "OnDeath".
 */
using UnityEngine;

public class DamageReceiverComponent : MonoBehaviour
{
	public class DamageInfo
	{
		public float damage;
		public NetworkPlayerNode damageDealer;
		
		public DamageInfo()
		{
		}
		
		public DamageInfo(float damage, NetworkPlayerNode damageDealer)
		{
			this.damage = damage;
			this.damageDealer = damageDealer;
		}
	}
}
