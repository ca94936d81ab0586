/*
 * Brings a player back after a death. The owner's copy waits respawnDelay seconds, sends
 * "OnRespawnStarted", moves the object to a spawn point of its team (an object tagged
 * spawnPointTagPrefix followed by the suffix that NetworkPlayerScript sets to the team's name), sends
 * "OnRespawn", which refills the DamageReceiver's health, and then "OnRespawnComplete".
 */
using UnityEngine;
using System.Collections;

public class Network_RespawnableObject : MonoBehaviour
{
	public float respawnDelay = 3.0f;
	
	private string spawnPointSuffix = string.Empty;
	
	public const string spawnPointTagPrefix = "SpawnPoint_";
	
	// A random one of the spawn points tagged for this suffix, or null if there is none.
	public static Transform FindSpawnPoint(string suffix)
	{
		GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag(spawnPointTagPrefix + suffix);
		
		if (spawnPoints.Length == 0)
			return null;
		
		return spawnPoints[Random.Range(0, spawnPoints.Length)].transform;
	}
	
	public void SetSpawnPointSuffix(string suffix)
	{
		spawnPointSuffix = suffix;
	}
	
	void OnDeath(DamageReceiverComponent.DamageInfo damageInfo)
	{
		if (networkView.isMine)
		{
			StartCoroutine(Respawn());
		}
	}
	
	IEnumerator Respawn()
	{
		yield return new WaitForSeconds(respawnDelay);
		
		SendMessage("OnRespawnStarted", SendMessageOptions.DontRequireReceiver);
		
		Transform spawnPoint = FindSpawnPoint(spawnPointSuffix);
		if (spawnPoint != null)
		{
			transform.position = spawnPoint.position;
			transform.rotation = spawnPoint.rotation;
		}
		
		SendMessage("OnRespawn", SendMessageOptions.DontRequireReceiver);
		SendMessage("OnRespawnComplete", SendMessageOptions.DontRequireReceiver);
	}
}
