/*
 * Starts a level. When the level has loaded, it spawns this player's chosen kind (the soldier, pilot
 * or hacker prefab; the soldier when no mode was chosen, as in the soldier tutorial) with
 * Network.Instantiate at a spawn point of the player's team, or at this object when the level has
 * none, and tells the persisted NetworkPlayerConnectionInfo that the main game has loaded. Every
 * copy marks the player loaded; once every listed player has loaded, the server tells everyone that
 * play starts (isAllPlayersReady, which weapons, cars and turrets wait for).
 */
using UnityEngine;

public class NetworkMainGameStart : MonoBehaviour
{
	public static bool isAllPlayersReady;
	
	public GameObject soldierPrefab;
	public GameObject pilotPrefab;
	public GameObject hackerPrefab;
	
	private NetworkPlayerConnectionInfo gameSetupScript;
	
	void Awake()
	{
		isAllPlayersReady = false;
		
		gameSetupScript = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
		foreach (NetworkPlayerNode node in gameSetupScript.playerList)
		{
			node.isPlayerGameLoaded = false;
		}
	}
	
	// Called once the level's objects are awake, before any of them starts.
	void OnLevelWasLoaded(int level)
	{
		NetworkPlayerNode playerNode = gameSetupScript.GetNetworkPlayerNode(Network.player);
		
		GameObject playerPrefab = soldierPrefab;
		if (playerNode.GetGameMode() == GameMode.Racer)
		{
			playerPrefab = pilotPrefab;
		}
		else if (playerNode.GetGameMode() == GameMode.Puzzle)
		{
			playerPrefab = hackerPrefab;
		}
		
		Transform spawnPoint = Network_RespawnableObject.FindSpawnPoint(playerNode.GetTeam().ToString());
		if (spawnPoint == null)
		{
			spawnPoint = transform;
		}
		
		Network.Instantiate(playerPrefab, spawnPoint.position, spawnPoint.rotation, 0);
		
		gameSetupScript.MainGameLoaded();
		
		networkView.RPC("RPC_PlayerGameLoaded", RPCMode.All, Network.player);
	}
	
	[RPC]
	void RPC_PlayerGameLoaded(NetworkPlayer player)
	{
		NetworkPlayerNode node = gameSetupScript.GetNetworkPlayerNode(player);
		if (node != null)
		{
			node.isPlayerGameLoaded = true;
		}
		
		if (!Network.isServer)
			return;
		
		foreach (NetworkPlayerNode listedNode in gameSetupScript.playerList)
		{
			if (!listedNode.isPlayerGameLoaded)
				return;
		}
		
		networkView.RPC("RPC_AllPlayersReady", RPCMode.All);
	}
	
	[RPC]
	void RPC_AllPlayersReady()
	{
		isAllPlayersReady = true;
	}
}
