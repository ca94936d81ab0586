using UnityEngine;
using System.Collections;

public class FPSItemBox : MonoBehaviour {
	
	//use to add random item
	private Network_ItemManager itemManager;
		
	public Texture fpsItemBoxTex;
	public Texture racerItemBoxTex;
	public Texture puzzleItemBoxTex;		

	//since we have three textures, use an index(0/1/2) to represent the three colors
	private int colorIndex = 0;	
	
	private Vector3 hiddenNode;
	private Vector3 myPos;
	private Transform itemBoxModel;
	private Renderer itemBoxRenderer;	

	public float colorDuration = 2f;

	public AudioClip onCollectSound;
	
	private float itemRespawnDelay = 10.0f;
	
	bool isUsed = false;

    GameMode modeItemIsFor = GameMode.None;
	
	void Start () {		
		//fetch hidden position for respawning boxes, reference to itemManager, etc.
		itemBoxRenderer = transform.Find("itemBoxModel").gameObject.GetComponent<Renderer>();
		itemBoxRenderer.material.mainTexture = fpsItemBoxTex;
		itemRespawnDelay = itemManager.itemRespawnDelay;
		
		StartCoroutine(ChangeColor());
		
		hiddenNode = GameObject.FindWithTag("Hidden_Racer_Charges").transform.position;
		myPos = gameObject.transform.position;
	}
	
	//cycles the 3 colors
	IEnumerator ChangeColor()
	{		
		yield return new WaitForSeconds(colorDuration);
		
		colorIndex++;
		if(colorIndex >= 3)
			colorIndex = 0;
		
		switch(colorIndex)
		{
			case 0:		
				modeItemIsFor = GameMode.FPS;
				itemBoxRenderer.material.mainTexture = fpsItemBoxTex;										
				break;
			case 1:
				modeItemIsFor = GameMode.Racer;
				itemBoxRenderer.material.mainTexture = racerItemBoxTex;
				break;
			case 2:
				modeItemIsFor = GameMode.Puzzle;
				itemBoxRenderer.material.mainTexture = puzzleItemBoxTex;
				break;
		}
		StartCoroutine(ChangeColor());
	}
	
	void Awake()
	{		
		itemManager = HelperFunctions.FindObjectOfType<Network_ItemManager>();	
	}
	
	void OnTriggerEnter(Collider other)
	{		
		if(isUsed)
			return;
				
		Transform hit = other.gameObject.transform.root;	
		GameObject go = hit.gameObject;	        	        
        NetworkFPSPlayerScript script = go.GetComponent<NetworkFPSPlayerScript>();
				
		if (script != null) {	
			
			if(script.localPlayer) {
				//check if the soldier triggering the item box has a high enough level for premium items
				bool isPremium = false;
				
				if(script.GetLevel() >= script.ratingRequiredForPremium)
					isPremium = true;										
				
				NetworkPlayerNode playerNode = script.GetPlayerNode();
				if(playerNode != null)
				{
                    itemManager.AddRandomItem(playerNode.GetTeam(), modeItemIsFor, isPremium, playerNode);
				}
			}

            //once an item is collected, move box to the hidden node.
            //then start a delay to respawn the box
            gameObject.transform.position = hiddenNode;
            isUsed = true;
            Invoke("RespawnWithDelay", itemRespawnDelay);
			
			AudioSource.PlayClipAtPoint(onCollectSound, myPos);						
		}		
	}		
	
	void RespawnWithDelay()
	{
		gameObject.transform.position = myPos;		
		isUsed = false;
	}
}
