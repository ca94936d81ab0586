using UnityEngine;

public class NetworkSyncAnimation_Racer : MonoBehaviour 
{
	public enum AniStates {charge, carGun, passengerGun} // The possible states we can be in;

	public AniStates currentAnimation = AniStates.carGun;
	public AniStates lastAnimation = AniStates.carGun;
	
	public void SyncAnimation(string animationValue) // Convert animationValue into an animation state, then play the animation if it's not already playing
	{
		currentAnimation = (AniStates)System.Enum.Parse(typeof(AniStates), animationValue);
	}
	
	// Update is called once per frame
	void Update () // Check whether currentAnimation and lastAnimation are different, if so play the new animation and update the lastAnimation
	{
		if (lastAnimation!=currentAnimation)
		{
			lastAnimation = currentAnimation;
			
			animation.CrossFade(System.Enum.GetName(typeof(AniStates), currentAnimation));
			animation["carGun"].normalizedSpeed = 1f;
			animation["passengerGun"].normalizedSpeed = 1f;
		}
	}
	
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		if(stream.isWriting)
		{
			char syncStateAsChar = (char)currentAnimation;
			stream.Serialize(ref syncStateAsChar);
		}
		else
		{
			char syncState = '\0';
			stream.Serialize(ref syncState);
			currentAnimation = (AniStates)syncState;
		}
	}
}
