/*
 * Carries the local on-foot player from this pad to jumpPadEndPoint. Entering the trigger disables
 * the player's FPS_Walker_CS and registers the pad with the player script. Each FixedUpdate then
 * eases the player toward the end point until within range, re-enables the walker with movement
 * blocked and tells the player script it is off the pad. Movement comes back after
 * freefallDuration. The pad holds one player reference at a time, so a later entry replaces an
 * earlier one.
 */
using UnityEngine;

public class JumpPadScript : MonoBehaviour {

    GameObject player;
    NetworkFPSPlayerScript fpsPlayerScript;
    public AudioClip jumppadSound;

    bool onJumpPad = false;

    public Transform jumpPadEndPoint;
    public float jumpPadSpeed = 8f;
    public float jumpPadDuration = 1f;
    public float freefallDuration = 0.2f;
    public float squareMagNeededToBeConsideredAtDest = 1f;

    public void OnTriggerEnter(Collider collider)
    {
        GameObject thingCollided = collider.gameObject;

        GameObject go;

        go = thingCollided.transform.root.gameObject;

        NetworkFPSPlayerScript myFPSPlayerScript = go.GetComponent<NetworkFPSPlayerScript>();

        if (myFPSPlayerScript != null && myFPSPlayerScript.localPlayer)
        {
            player = go;
            fpsPlayerScript = myFPSPlayerScript;

            player.GetComponent<FPS_Walker_CS>().enabled = false;

            onJumpPad = true;

            fpsPlayerScript.SetOnJumpPad(this);

            AudioSource.PlayClipAtPoint(jumppadSound, transform.position);
        }
    }

    public void PlayerDiedWhileOnJumpPad()
    {
        onJumpPad = false;
    }


    public void FixedUpdate()
    {
        if (onJumpPad && fpsPlayerScript.localPlayer)
        {
            Vector3 difference = player.transform.position - jumpPadEndPoint.position;

            float sqrDistance = difference.sqrMagnitude;

            // This is a squared distance, so the default of 1 means within 1 unit.
            if (sqrDistance <= squareMagNeededToBeConsideredAtDest)
            {
                onJumpPad = false;
                player.GetComponent<FPS_Walker_CS>().enabled = true;

                player.GetComponent<FPS_Walker_CS>().SetAllowMovement(false);

                fpsPlayerScript.SetOffJumpPad();


                Invoke("SetNotGrounded", freefallDuration);
            }
            else
            {
                // Each step closes Time.deltaTime * jumpPadSpeed of the remaining gap; with a 0.02
                // s fixed step and speed 8 that is 16 percent, so the approach slows near the end
                // and the threshold above ends it.
                player.transform.position = Vector3.Lerp(player.transform.position, jumpPadEndPoint.position, Time.deltaTime * jumpPadSpeed);
            }
        }
    }

    public void SetNotGrounded()
    {
        player.GetComponent<FPS_Walker_CS>().SetAllowMovement(true);
    }
 
}
