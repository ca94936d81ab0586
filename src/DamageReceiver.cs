/*
 * Health of a player, a turret or a node's rubble. A "ReceiveDamage" message is passed to the owner
 * of this object's NetworkView, which alone knows whether an invincibility shield is up, and the
 * owner tells every copy the new health through SetHealth. Health keeps fractions, so healing a
 * little each frame adds up. The copy whose health falls to 0 sends "OnDeath" with the DamageInfo
 * to its object's scripts, once a life; OnRespawn fills the health up again.
 */
using UnityEngine;

public class DamageReceiver : DamageReceiverComponent
{
	private float health = 100;
	public int maxHealth = 100;
	public bool canReceiveDamage = true;
	public int sizeOfLastHealthLoss;
	
	private float invincibleUntil;
	private NetworkPlayerConnectionInfo gameSetupScript;
	
	void Awake()
	{
		health = maxHealth;
	}
	
	public float GetHealth()
	{
		return health;
	}
	
	public int GetHealthForGUI()
	{
		return Mathf.CeilToInt(health);
	}
	
	public bool CheckFullHealth()
	{
		return health >= maxHealth;
	}
	
	public bool IsInvincible()
	{
		return Time.time < invincibleUntil;
	}
	
	public void ApplyInvincibilityShield(float seconds)
	{
		invincibleUntil = Time.time + seconds;
	}
	
	public void ReceiveDamage(DamageInfo info)
	{
		bool hasDealer = info.damageDealer != null;
		NetworkPlayer dealer = hasDealer ? info.damageDealer.networkPlayer : Network.player;
		networkView.RPC("RPC_ReceiveDamage", networkView.viewID.owner, info.damage, hasDealer, dealer);
	}
	
	[RPC]
	void RPC_ReceiveDamage(float damage, bool hasDealer, NetworkPlayer dealer)
	{
		if (!canReceiveDamage || IsInvincible() || health <= 0)
			return;
		
		SetHealth(health - damage, new DamageInfo(damage, hasDealer ? GetPlayerNode(dealer) : null));
	}
	
	public void ApplyHealing(float amount)
	{
		if (health <= 0)
			return;
		
		SetHealth(health + amount, new DamageInfo());
	}
	
	public void OnRespawn()
	{
		SetHealth(maxHealth, new DamageInfo());
	}
	
	public void SetHealth(float value, DamageInfo info)
	{
		bool hasDealer = info.damageDealer != null;
		NetworkPlayer dealer = hasDealer ? info.damageDealer.networkPlayer : Network.player;
		networkView.RPC("RPC_SetHealth", RPCMode.All, Mathf.Clamp(value, 0, maxHealth), info.damage, hasDealer, dealer);
	}
	
	[RPC]
	void RPC_SetHealth(float value, float damage, bool hasDealer, NetworkPlayer dealer)
	{
		float lastHealth = health;
		health = value;
		
		if (health < lastHealth)
		{
			sizeOfLastHealthLoss = Mathf.CeilToInt(lastHealth - health);
		}
		
		if (lastHealth > 0 && health <= 0)
		{
			SendMessage("OnDeath", new DamageInfo(damage, hasDealer ? GetPlayerNode(dealer) : null), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void UpgradeHealth(int maxHealth, int currentHealth)
	{
		this.maxHealth = maxHealth;
		health = currentHealth;
	}
	
	public void UpgradeHealth(float multiplier)
	{
		maxHealth = (int)(maxHealth * multiplier);
		health *= multiplier;
	}
	
	NetworkPlayerNode GetPlayerNode(NetworkPlayer player)
	{
		if (gameSetupScript == null)
		{
			gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
		}
		
		return gameSetupScript.GetNetworkPlayerNode(player);
	}
}
