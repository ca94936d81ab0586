/*
 * Keeps lists of player objects that carry a NetworkPlayerScript and sorts them into blue and red
 * by the team each one reports.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamTracker : MonoBehaviour {

	public List<GameObject> allPlayers = new List<GameObject>(), blueTeam = new List<GameObject>(), redTeam = new List<GameObject>();
	
	// Use this for initialization
	void Start () {

	}
	
	/// <summary>
	/// Applies the same filter as RegisterMe to a whole array, skipping any object without the
	/// script.
	/// </summary>
	void CreateLists (GameObject[] list) {
		foreach (GameObject p in list) {
			NetworkPlayerScript myScript = p.GetComponent<NetworkPlayerScript>();
			//if not a spectator and is an active player
			if (myScript != null) {
				allPlayers.Add(p);
				// A player whose team is neither Blue nor Red stays only in allPlayers.
				if (myScript.GetTeam() == Team.Blue) { blueTeam.Add(p); }
				else if (myScript.GetTeam() == Team.Red) { redTeam.Add(p); }
			}
		}
	}

	public void RegisterMe (GameObject player) {
		NetworkPlayerScript myScript = player.GetComponent<NetworkPlayerScript>();
		//if not a spectator and is an active player
		if (myScript != null) {
			// There is no check for an existing entry, so registering the same object twice lists
			// it twice.
			allPlayers.Add(player);
			if (myScript.GetTeam() == Team.Blue) { blueTeam.Add(player); }
			else if (myScript.GetTeam() == Team.Red) { redTeam.Add(player); }
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
