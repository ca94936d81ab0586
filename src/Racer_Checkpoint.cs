/*
 * Feeds a racer's lap counter when the car's collider named Collider_Top passes through this
 * trigger. The checkpoint counts as a start line only for the team whose flag is set. It passes on
 * its number and reset flag, then hands over the up axis of its child named normal, flattened onto
 * the ground plane, as the direction for the lap counter's wrong-way check.
 */
using UnityEngine;

public class Racer_Checkpoint : MonoBehaviour
{
    public Team CheckpointTeam;
    public int CheckpointType;
    public bool redStartLine;
    public bool blueStartLine;
    public bool resetToOne;
    
    public void OnTriggerEnter(Collider collision)
    {
        GameObject goCollider = collision.gameObject;
        // Because only this one named collider reacts, the car's other colliders do not each
        // report the same crossing.
        if (goCollider.name == "Collider_Top")
        {
            NetworkRacerPlayerScript racerPlayerScript = goCollider.transform.root.GetComponentInChildren<NetworkRacerPlayerScript>();
            if (racerPlayerScript)
            {
                Racer_LapCounter racerLapCounter = racerPlayerScript.gameObject.GetComponent<Racer_LapCounter>();
                if (racerLapCounter)
                {
                    bool isStartLine = false;

                    if(racerPlayerScript.GetTeam() == Team.Blue && blueStartLine)
                    {
                        isStartLine = true;
                    }

                    if (racerPlayerScript.GetTeam() == Team.Red && redStartLine)
                    {
                        isStartLine = true;
                    }

                    racerLapCounter.CheckpointCounter(CheckpointType, isStartLine, resetToOne);

					Transform normalTransform = transform.Find("normal");
					// Zeroing y before normalising keeps only the horizontal heading.
					Vector3 upVec = normalTransform.up;
					upVec.y = 0f;
					upVec = upVec.normalized;
					racerLapCounter.SetCurrCPDirection(upVec);
                }
            }
        }
    }
}
