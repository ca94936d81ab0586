/*
 * Base component for a networked player object. On network instantiation, the owning instance
 * registers itself with its NetworkPlayerNode and sends its name and team to the other peers by
 * RPC, while each remote copy asks the owner for its name. Subclasses hook in through
 * PlayerScriptStartup, SetLocalPlayerForComponents, DisableRemoteComponents and OnKilledObject,
 * and set the two kill types with SetKillableObjectType. OnDeath builds the kill messages and
 * credits the killer's script when that killer is local.
 */
using UnityEngine;

[RequireComponent(typeof(DamageReceiver))]
public class NetworkPlayerScript : MonoBehaviour
{
	
	public bool localPlayer;
	public DamageReceiver hp;
	
	protected NetworkPlayerNode playerNode;
	public Team team;
	public bool teamRegistered;

	public bool dead;	
	
	/// <summary>
	/// Kill types passed to the killer's OnKilledObject, depending on whether the killer's team
	/// matches this player's.
	/// </summary>
	KillableObjectType sameTeam;
	KillableObjectType enemyTeam;
	
	protected NetworkFlyUpText messsageTextManager;
	public Transform cameraLocation;
	
	public bool usingChat;
	
	/// <summary>
	/// Placeholder until the owner's name arrives through SetName.
	/// </summary>
	public string thisName  = "Bugged name";

	
	void Awake()
	{
		hp = GetComponent<DamageReceiver>();
	}
	//===============Convenience Accessors=============
	public Team GetTeam()
	{
		return team;
	}
	
	public NetworkPlayerNode GetPlayerNode()
	{
		return playerNode;
	}
	
	public Transform GetTransform()
	{
	    return transform;	
	}
	public Transform GetCameraTransform()
	{
	    return cameraLocation;	
	}
	//===============End Convenience Accessors=============
	
	public virtual void OnKilledObject(KillableObjectType type)
	{
	}
	
	protected void SetKillableObjectType(KillableObjectType sameTeam, KillableObjectType enemyTeam)
	{
		this.sameTeam = sameTeam;
		this.enemyTeam = enemyTeam;
	}
	
	public virtual string GetKilledMessage()
	{
		return "killed";
	}
	
	/// <summary>
	/// With a killer, the local victim shows a message-bar line to others and a centre message to
	/// itself. When the killer's script is local, it shows its own centre message and receives
	/// OnKilledObject with the enemy or same-team type. With no killer, only the local victim
	/// announces the death.
	/// </summary>
	public virtual void OnDeath(DamageReceiverComponent.DamageInfo damageInfo)
	{
		print("NetworkPlayerScript OnDeath Called");

		NetworkPlayerNode killer = damageInfo.damageDealer;
		if(killer != null)
		{
			if(localPlayer)
			{
				messsageTextManager.RequestMessageBarText(killer.playerName + " " + GetKilledMessage() + " " + thisName,
					Color.white, NetworkFlyUpText.MessageType.AnyoneKilledEvent, NetworkFlyUpText.FlyUpTextMode.Others);
				messsageTextManager.RequestCenterMessageText(killer.playerName + " " + GetKilledMessage() + " you",
					Color.white, NetworkFlyUpText.MessageType.YouAreKilledEvent, NetworkFlyUpText.FlyUpTextMode.Self);
			}
			if(killer.playerScript != null && killer.playerScript.localPlayer)
			{
				messsageTextManager.RequestCenterMessageText("You " + GetKilledMessage() + " " + thisName,
				    Color.white, NetworkFlyUpText.MessageType.YouKilledSomeoneEvent, NetworkFlyUpText.FlyUpTextMode.Self);
				
				if(killer.GetTeam() != GetTeam())
				{
					killer.playerScript.OnKilledObject(enemyTeam);
				}
				else
				{
					killer.playerScript.OnKilledObject(sameTeam);
				}
			}
		}
		else
		{
			if (localPlayer)
			{
				messsageTextManager.RequestMessageBarText(thisName + " has died ",
					Color.white, NetworkFlyUpText.MessageType.AnyoneKilledEvent, NetworkFlyUpText.FlyUpTextMode.Others);
			}
		}
		
	}
		
	
	/// <summary>
	/// Runs on every peer when the object is network-instantiated; networkView.isMine separates the
	/// owner from remote copies.
	/// </summary>
	void OnNetworkInstantiate (NetworkMessageInfo msg) 
	{
		NetworkPlayerConnectionInfo handler = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
	
		if (networkView.isMine)
		{
			localPlayer = true;
		
			// The owner removes the scene's LevelCamera object and hides its own name plate.
			Destroy (GameObject.Find("LevelCamera"));
	
			playerNode = handler.GetNetworkPlayerNode(Network.player);

			thisName = playerNode.playerName;
		
		    gameObject.transform.Find ("NamePlate").gameObject.SetActiveRecursively(false);
		    
		    networkView.RPC("SetName", RPCMode.Others, thisName);
		    
			if (playerNode == null)
				Debug.LogError("Error getting playerNode");
		
			this.team = playerNode.GetTeam();
			playerNode.playerScript = this;
			
			SetPlayerColor();
			
			// The team travels as a bool, so on remote peers any team other than Red becomes Blue.
			networkView.RPC("RPC_SetTeamForRemotePlayers", RPCMode.Others, 
					(team == Team.Red) ? true : false);
			
			// Lets the other peers attach this script to the owner's NetworkPlayerNode.
			networkView.RPC("RPC_SetPlayerScriptForPlayerNode", RPCMode.Others, Network.player);
			
			Network_RespawnableObject respawnScript = GetComponent<Network_RespawnableObject>();
			if (respawnScript != null) 
			{
				// The spawn point suffix is the team's enum name.
				respawnScript.SetSpawnPointSuffix(team.ToString());
			}
			
			SetLocalPlayerForComponents();
		}
		else
		{			
			// Random.Range with ints excludes 10, so the temporary name is Remote1 to Remote9
			// until SetName replaces it.
			thisName = "Remote" + Random.Range(1, 10);
			name += thisName;
			
			print ("networkplayerscript instantiated by " + msg.sender);			
			
			DisableRemoteComponents();
			
			// The owner answers through AskName, which sends SetName back to this peer only.
			networkView.RPC("AskName", networkView.viewID.owner, Network.player);			

		}
		// Both branches find the message manager before the subclass startup hook runs.
		messsageTextManager = HelperFunctions.FindObjectOfType<NetworkFlyUpText>();
		PlayerScriptStartup();
	}
	
	public virtual void PlayerScriptStartup()
	{
	}
	
	public virtual void SetLocalPlayerForComponents()
	{
	}
	
	public virtual void DisableRemoteComponents()
	{
	}
	
	public virtual string GetPlayerNamePlateData()
	{
		return string.Empty;
	}
	
	public virtual void OnUsingChat()
	{
		usingChat = true;
	}
	public virtual void OnNotUsingChat()
	{
		usingChat = false;
	}
	
	//===============Network Sync Functions=================
	[RPC]
    void SetName(string name)
    {
		// Updates the name plate text when a NamePlate component is found.
		thisName = name;
		NamePlate playerNamePlate = gameObject.transform.Find("NamePlate").GetComponent<NamePlate>();
	    
		if (playerNamePlate != null) 
		{
			playerNamePlate.SetText(thisName);        	
        }
    }
	
	[RPC]
	void AskName(NetworkPlayer asker)
	{
		networkView.RPC("SetName", asker, thisName);
	}
	
	
	[RPC]
	void RPC_SetTeamForRemotePlayers(bool isRed)
	{
		// Applies the team to missile targeting, the minimap and the name-plate colour, then
		// recolours the model.
		if (isRed)
			team = Team.Red;
		else
			team = Team.Blue;
        
		Racer_Missile_Target missileTarget = gameObject.GetComponent< Racer_Missile_Target >();
		if (missileTarget != null) 
		{
			missileTarget.targetTeam = team;
		}
        
		MiniMapElement miniMapElement = gameObject.GetComponent< MiniMapElement >();       
		if (miniMapElement != null) 
		{
			miniMapElement.team = team;
		}
		
		NamePlate playerNamePlate = gameObject.transform.Find("NamePlate").GetComponent< NamePlate >();
		if (playerNamePlate != null) 
		{
			if (isRed)
				playerNamePlate.SetColor(Color.red); 
			else
				playerNamePlate.SetColor(Color.blue);
			 
        }
        SetPlayerColor();
	}
	
	[RPC]
	void RPC_SetPlayerScriptForPlayerNode(NetworkPlayer ownerOfScript)
	{
		NetworkPlayerConnectionInfo handler = HelperFunctions.FindObjectOfType<NetworkPlayerConnectionInfo>();
		playerNode = handler.GetNetworkPlayerNode(ownerOfScript);
		playerNode.playerScript = this;
	}
	//===============End Network Sync Functions=================
	void SetPlayerColor()
	{
		// Looks the colour script up on this object or its children, and logs when it is absent.
		SetPlayerModelColorScript colorScript = (SetPlayerModelColorScript)transform.GetComponentInChildren(typeof(SetPlayerModelColorScript));
		
		if (colorScript != null) 
		{
			colorScript.SetColorBasedOnMode(gameObject);
		}
		else
		{
			print ("colorScript not found");
		}
	}
}
