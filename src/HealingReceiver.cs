/*
 * Lets a player draw healing from nearby teammates. Once NetworkPlayerScript reports a team, the
 * owning client walks that team's TeamTracker list each frame. Every teammate with a HealingSender
 * in range adds distance-scaled healing through this player's DamageReceiver.
 */
using UnityEngine;

public class HealingReceiver : MonoBehaviour {

	private TeamTracker tracker;
	#region Network Synchronized Variables
    public Team team;
	#endregion
	
	private bool teamRegistered = false;
	private DamageReceiver receiver;
	void Start () {
		tracker = GameObject.Find("Generalscripts").GetComponent<TeamTracker>();
		receiver = gameObject.GetComponent<DamageReceiver>();
	}
	
	void Update () {	
		// Healing runs only on the owning instance, and only below full health. The team is read
		// in the else branch, so it can only change on a frame when healing does not run.
		if(networkView.isMine && teamRegistered && !gameObject.GetComponent<DamageReceiver>().CheckFullHealth()){
			DeliciousHealing();
		}
		else if(gameObject.GetComponent<NetworkPlayerScript>().GetTeam() != Team.None){
			team = gameObject.GetComponent<NetworkPlayerScript>().GetTeam();
			teamRegistered = true;
		}
	}
	
	/*
	 * Calls GetHealing on every fellow
	 * teammate of the player that still
	 * exists and is not the player itself.
	 */
	private void DeliciousHealing(){
		if(team == Team.Blue){
			foreach(GameObject g in tracker.blueTeam){ 
				if(g != null && g != gameObject){
					GetHealing(g);
				}
			}
		}
		else if(team == Team.Red){
			foreach(GameObject g in tracker.redTeam){ 
				if(g != null && g != gameObject){
					GetHealing(g);
				}
			}
		}
	}
	
	/*
	 * Get player's healing sender script.
	 * Get distance. If distance is within healing
	 * range, calculate distance scaled healing
	 * from the supporting player. Apply the healing
	 * to this player.
	 */
	private void GetHealing(GameObject player){
		HealingSender support = player.GetComponent<HealingSender>();
		if(support != null){
			float distance = Vector3.Distance(gameObject.transform.position, player.transform.position);
			if(distance < support.maxRange){
				// With amount 20 and healPerUnit 2, a teammate 4 units away heals 12 HP per
				// second. Each frame's share keeps its fraction, so small shares add up.
				float healthIncrease = (support.amount - distance*support.healPerUnit)*Time.deltaTime;
				receiver.ApplyHealing(healthIncrease);
			}
		}
	}
}
