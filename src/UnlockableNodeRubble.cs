/*
 * Destructible rubble tied to a hacker node. When destroyed, it unlocks that node for the killer's
 * team, announces it and hides its shell. After timeBeforeLockingAgain seconds, it restores the
 * shell and the server relocks the node.
 */
using UnityEngine;

public class UnlockableNodeRubble : MonoBehaviour 
{
	public NetworkHackerNodeScript hackerNodeAssociated;
	public GameObject nodeShell;

	public float timeBeforeLockingAgain = 60f;

	private bool isDead;

	/// <summary>
	/// Repeated deaths are ignored until RelockNode runs; with no damage dealer, the node unlocks
	/// for Team.None, and only the server performs the unlock.
	/// </summary>
	public void OnDeath(DamageReceiverComponent.DamageInfo damageInfo)
	{
		if (isDead)
			return;

		if (hackerNodeAssociated != null)
		{
			Team team = Team.None;
			if (damageInfo.damageDealer != null)
			{
				team = damageInfo.damageDealer.GetTeam();
			}

			if (Network.isServer)
				hackerNodeAssociated.UnlockForTeam(team);

            NetworkFlyUpText _flyUpTextNode = HelperFunctions.FindObjectOfType<NetworkFlyUpText>();		
            _flyUpTextNode.RequestCenterMessageText("Hacker Node Unlocked for " + (team.ToString()) + " Team", Color.white, NetworkFlyUpText.MessageType.HackerNodeUnlockedEvent, NetworkFlyUpText.FlyUpTextMode.Self);
		}

		isDead = true;
		nodeShell.SetActiveRecursively(false);
		nodeShell.GetComponent<Racer_Missile_Target>().ignoreTeamConsideration = false;

		Invoke("RelockNode", timeBeforeLockingAgain);
	}

	/// <summary>
	/// Only the server respawns the damage receiver and relocks the node, but every peer restores
	/// the shell and clears isDead.
	/// </summary>
	public void RelockNode()
	{
		if (Network.isServer)
		{
			DamageReceiver damageReceiver = gameObject.GetComponent<DamageReceiver>();
			damageReceiver.OnRespawn();

			if (hackerNodeAssociated != null)
			{
				hackerNodeAssociated.RelockNode();
			}
		}


		isDead = false;
		nodeShell.SetActiveRecursively(true);
		nodeShell.GetComponent<Racer_Missile_Target>().ignoreTeamConsideration = true;
	}
}
