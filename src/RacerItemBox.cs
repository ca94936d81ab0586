/*
 * A racer pickup box tied to one game mode. Start textures it by modeItemIsFor, copies the respawn
 * delay from the item manager, and records both its spawn point and the hidden position. When a
 * racer drives through, only the local racer's client requests a random item for that mode. Every
 * client hides the box and returns it after the delay.
 */
using UnityEngine;

public class RacerItemBox : MonoBehaviour {
	
	//use to add random item
	private Network_ItemManager itemManager;
			
	private Texture colorOfBox;				
	public Texture fpsItemBoxTex;
	public Texture racerItemBoxTex;
	public Texture puzzleItemBoxTex;		
	private Vector3 hiddenNode;
	private Vector3 myPos; 
	
	public AudioClip onCollectSound;

    /// <summary>
    /// This is set in the inspector; None matches no case in Start's switch, which leaves
    /// colorOfBox unassigned.
    /// </summary>
    public GameMode modeItemIsFor = GameMode.None;
	
	private float itemRespawnDelay = 10.0f;
	
	bool isUsed = false;
	
	void Awake()
	{		
		itemManager = HelperFunctions.FindObjectOfType<Network_ItemManager>();	
	}
	
	// Use this for initialization
	void Start () {
		switch(modeItemIsFor)
		{
			case GameMode.FPS: 		colorOfBox = fpsItemBoxTex;		break;
			case GameMode.Racer: 	colorOfBox = racerItemBoxTex;	break;
			case GameMode.Puzzle: 	colorOfBox = puzzleItemBoxTex;	break;
		}
		
		Renderer itemBoxRenderer = transform.Find("racerItemBox").gameObject.GetComponent<Renderer>();
		itemBoxRenderer.material.mainTexture = colorOfBox;
		
		// This relies on Awake having already found the item manager.
		itemRespawnDelay = itemManager.itemRespawnDelay;
		
		hiddenNode = GameObject.FindWithTag("Hidden_Racer_Charges").transform.position;
		myPos 	   = this.gameObject.transform.position;
	}
	
		
	void OnTriggerEnter(Collider other)
	{		
		if(isUsed)
			return;
		
		Transform hit = other.gameObject.transform.root;	
		GameObject go = hit.gameObject;	        	               
		NetworkRacerPlayerScript racerScript = go.GetComponent<NetworkRacerPlayerScript>();
						
		if (racerScript != null) {	
			
			if(racerScript.localPlayer)
			{
				// For example, at speed 18 with a maximum of 20 the ratio is 0.9, which counts as
				// premium if speedRatioForPremium is at most 0.9.
				float speedRatio = racerScript.GetCurrentSpeed() / racerScript.GetMaxSpeed();
				bool isPremium = false;
				
				if(speedRatio >= racerScript.speedRatioForPremium)
					isPremium = true;										
								
				NetworkPlayerNode playerNode = racerScript.GetPlayerNode();
				if(playerNode != null)
				{
					itemManager.AddRandomItem(playerNode.GetTeam(), modeItemIsFor, isPremium, playerNode);
				}
			}
			
			//once an item is collected, move box to the hidden node.
			//then start a delay to respawn the box
			this.gameObject.transform.position = hiddenNode;
			// While isUsed is set, further triggers return early, so nothing happens until
			// RespawnWithDelay moves the box back and clears the flag.
			isUsed = true;
			Invoke("RespawnWithDelay", itemRespawnDelay);
			
			AudioSource.PlayClipAtPoint(onCollectSound, myPos);						
		}		
	}		
	
	void RespawnWithDelay()
	{
		this.gameObject.transform.position = myPos;		
		isUsed = false;
	}
	
}
