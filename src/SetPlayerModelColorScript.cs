/*
 * Applies team colouring to a spawned player. SetColorBasedOnMode tells an on-foot player from a
 * racer by which script the object carries, checking the FPS script first. It then gives the
 * renderers under that player's model the red or blue texture, and racers also get their bonnet
 * and trail effects coloured by team. SetPlayerModelColor separately switches each renderer's
 * material alpha between fully opaque and fully transparent and keeps its colour.
 */
using UnityEngine;

public class SetPlayerModelColorScript : MonoBehaviour {
	
	public Texture redTex;
	public Texture blueTex;	

    public void SetColorBasedOnMode(GameObject player)
    {
        Transform model = null;

        NetworkFPSPlayerScript myFPSPlayerScript = player.GetComponent<NetworkFPSPlayerScript>();
        NetworkRacerPlayerScript myRacerPlayerScript = player.GetComponent<NetworkRacerPlayerScript>();

        if (myFPSPlayerScript != null)
        {
            // Each path needs the named child; for racers only Body under Model is textured.
            model = player.transform.Find("Model");

            SetPlayerTexture(myFPSPlayerScript.GetTeam(), model);
        }
        else if (myRacerPlayerScript != null)
        {
            model = player.transform.Find("Model/Body");

            SetPlayerTexture(myRacerPlayerScript.GetTeam(), model);
            SetRacerChargeEffectColor(player, myRacerPlayerScript);
        }
    }

	public void SetPlayerModelColor(Team myTeam, Transform myModel, bool isGlowing)
	{
		Renderer[] modelRenders = myModel.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer modelRender in modelRenders)
		{
			if(isGlowing)
			{	
				// Only the alpha channel changes; whether that shows depends on the material's
				// shader.
				Color currColor = modelRender.material.color;
				modelRender.material.color = new Color(currColor[0], currColor[1], currColor[2], 1.0f);
			}
			else
			{
				Color currColor = modelRender.material.color;
				modelRender.material.color = new Color(currColor[0], currColor[1], currColor[2], 0.0f);
			}
			
		}
		
		
	}
	
	public void SetPlayerTexture(Team myTeam, Transform myModel)
	{
		// Covers active renderers on the model and its descendants; a team other than Red or Blue
		// leaves every texture unchanged.
		Renderer[] modelRenders = myModel.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer modelRender in modelRenders)
		{
            // tagged for ignoring color swapping
            if (modelRender.gameObject.tag != "FPSWeaponModel")
            {
                if (myTeam == Team.Red)
                {
                    modelRender.material.mainTexture = redTex;
                }
                else if (myTeam == Team.Blue)
                {
                    modelRender.material.mainTexture = blueTex;
                }
            }
			
		}
	}

    void SetRacerChargeEffectColor(GameObject player, NetworkRacerPlayerScript racerPlayerScript)
    {
        // Missing effect scripts only print a message, so a racer without them still gets its body
        // texture.
        OnBonnetScript onBonnetScript = player.GetComponentInChildren<OnBonnetScript>();

        if (onBonnetScript)
        {
            onBonnetScript.SetColor(racerPlayerScript.GetTeam());
        }
        else
        {
            print("OnBonnetScript not found in Racer player. No such particle effect when collecting charges.");
        }



        TrailingScript trailScript = player.GetComponentInChildren<TrailingScript>();
        if (trailScript)
        {
            trailScript.SetColor(racerPlayerScript.GetTeam());
        }
        else
        {
            print("TrailingScript not found in Racer player. No such particle effect when collecting charges.");
        }
    }
}
