/*
 * Counts a racer's laps from checkpoint crossings and raises the wrong-way flag on the racer GUI.
 * The three-argument CheckpointCounter, which Racer_Checkpoint calls, accepts a checkpoint only
 * when its number is one past the last valid one. The single-argument overload keeps a separate
 * in-order and off-order state machine. Only the instance marked isLocalCounter changes the lap
 * count, reports it to the player node and broadcasts it by RPC; other copies only receive it in
 * RPC_SyncLaps.
 */
using UnityEngine;

public class Racer_LapCounter : MonoBehaviour
{
	public int numLapsCompleted = 0;
	private int maxNumOfLaps;
    public int maxLevel = 10;

    private int currCP;
    private int prevCP;
    public int maxNumCP = 3;
    private int currState;
    
    // wrongway
	Transform centerOfMass;
	Transform dummy_backOfCar;
	Vector3 currentCPDirection;
	bool firstCPHit;
	public Racer_GUIScript myGUIscript;

	public int _lastValidCP;

	public NetworkPlayerNode playerNode;
	public bool isLocalCounter;

	public void Start()
	{
		// With the default maxLevel of 10, laps cap at 9, so the reported level (laps + 1) never
		// exceeds maxLevel.
		maxNumOfLaps = maxLevel - 1;
		
		// Requires children named CenterOfMass and dummy_backOfCar; LateUpdate reads both every
		// frame.
		centerOfMass = transform.Find("CenterOfMass").transform;
		dummy_backOfCar = transform.Find("dummy_backOfCar").transform;
        NetworkRacerPlayerScript racerPlayerScript = gameObject.GetComponent<NetworkRacerPlayerScript>();

        firstCPHit = false;
		
		
	}

	public void CheckpointCounter(int cpCounter, bool startLine, bool reset)
	{
		// Example: with _lastValidCP at 2, crossing checkpoint 3 is accepted, while crossing 5 is
		// ignored here unless it is a start line.
		if(cpCounter == _lastValidCP + 1)
		{
			_lastValidCP = cpCounter;

			if(startLine)
			{	
				if(isLocalCounter)
				{
					int prevScore = numLapsCompleted;
					numLapsCompleted++;
					if(numLapsCompleted >= maxNumOfLaps)
					{
						numLapsCompleted = maxNumOfLaps;
					}

                    // The second argument is the change in laps, which is 0 once the cap has been
                    // reached.
                    if(playerNode != null)
                    {
                        // so to be clear level = lap + 1
                        playerNode.TrackLevel(numLapsCompleted + 1, numLapsCompleted - prevScore);
                    }


                    networkView.RPC("RPC_SyncLaps", RPCMode.Others, numLapsCompleted);
                    
				}

			}

			// Setting it back to 0 makes checkpoint 1 the next expected number, which closes the
			// loop.
			if(reset)
			{
				_lastValidCP = 0;
			}

			firstCPHit = true;
        }

        // A start line always resets the expected sequence, even when crossed out of order, but
        // only an in-order crossing above counts a lap.
        if(startLine)
        {
            _lastValidCP = cpCounter;
            firstCPHit = true;
        }

	}


    public void CheckpointCounter(int checkpointType)
    {
        currCP = checkpointType;

        // State 0 means checkpoints are arriving in order; state 1 means one was skipped, and no
        // lap is counted while in it.
        if (currState == 0)
        {
            // deal with the case when we go from the last checkpoing into the first start line
            if (prevCP == maxNumCP && currCP == 1)
            {
                prevCP = 1;

				if(isLocalCounter)
				{
					int prevScore = numLapsCompleted;
					numLapsCompleted ++;
					if(numLapsCompleted >= maxNumOfLaps)
					{
						numLapsCompleted = maxNumOfLaps;
					}
                    if (playerNode != null)
                    {
                        // so to be clear level = lap + 1
                        playerNode.TrackLevel(numLapsCompleted + 1, numLapsCompleted - prevScore);
                    }


                    networkView.RPC("RPC_SyncLaps", RPCMode.Others, numLapsCompleted);
                    
				}
            }
            // if the difference in checkpoints is just 1, we're on the right path
            else if (prevCP == currCP - 1)
            {
                // entered a new checkpoint
                prevCP = currCP;
            }
                // if checkpoints are more than 1 off or didn't progress, we've skipped
            else
            {
                currState = 1;

            }

        }
            // we've skipped to another section didn't progress in checkpoint
        else if (currState == 1)
        {
            if (currCP == prevCP)
            {
                currState = 0;
                // Re-runs the same checkpoint in state 0; that branch never recurses, so the call
                // depth is at most two.
                CheckpointCounter(checkpointType);
            }
            else if (prevCP == currCP - 1)
            {
                currState = 0;
                CheckpointCounter(checkpointType);
            }
			else if(prevCP == maxNumCP && currCP == 1)
			{
                currState = 0;
                CheckpointCounter(checkpointType);
			}
        }

    }

	[RPC]
	void RPC_SyncLaps(int lapNum)
	{
		numLapsCompleted = lapNum;
	}
	
	public void LoseLapsOnDeath(int numLost)
	{
			
		if(isLocalCounter)
		{
			int prevScore = numLapsCompleted;
			// Example: 3 laps losing 2 leaves 1 and reports TrackLevel(2, -2); losing more laps
			// than held clamps the count at 0.
			numLapsCompleted -= numLost;
			if(numLapsCompleted < 0)
			{
				numLapsCompleted = 0;	
			}

            if (playerNode != null)
            {
                // so to be clear level = lap + 1
                playerNode.TrackLevel(numLapsCompleted + 1, numLapsCompleted - prevScore);
            }


            networkView.RPC("RPC_SyncLaps", RPCMode.Others, numLapsCompleted);
            
		}


        // reset here, because we want to make sure that we OWNER also reset, not just when we call
        // lapcounter back face.
        currCP = 0;
        prevCP = 0;
        currState = 0;
	}
	
	public int GetNumLaps()
	{
		return numLapsCompleted;	
	}

	public void SetCurrCPDirection(Vector3 dir)
	{
		currentCPDirection = dir;
	}

	// wrongway check
	public void LateUpdate()
	{
		Vector3 carDir = centerOfMass.position - dummy_backOfCar.position;
		carDir.y = 0f;
		carDir = carDir.normalized;

		// dot product should be 0 if perpendicular
		// 1 if same dir, -1 if totally opp dir
		// use 0.707 = sin or cos of 45 deg

		float val = Vector3.Dot(-1f * currentCPDirection, carDir);

		// firstCPHit keeps the warning off until a checkpoint has supplied a direction. A car
		// pointing exactly against that direction gives 1 and is wrong-way; a car turned 90
		// degrees gives 0 and is not.
		if(firstCPHit && val >= 0.707 && val <= 1f)
		{
			if(myGUIscript)
			{
				myGUIscript.isWrongway = true;
			}
		}
		else
		{
			if(myGUIscript)
			{
				myGUIscript.isWrongway = false;
			}
		}
	}
}
