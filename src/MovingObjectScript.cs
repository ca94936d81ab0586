/*
 * Slides an object between _startPos and _endPos in fixed steps. While any trigger flag is set,
 * FixedUpdate advances one step per physics tick until _frame reaches _framesToComplete. Once all
 * flags are clear, it steps back until _frame is 0. Each setter changes one flag locally, then
 * sends all three to the other peers through RPCUpdateTriggers.
 */
using UnityEngine;

/*
 * This class provides methods to move
 * an object from point A to point B.
 */

public class MovingObjectScript : MonoBehaviour
{
    public bool _fpsTriggered;
    public bool _racerTriggered;
    public bool _puzzleTriggered;
    public Vector3 _startPos;
    public Vector3 _endPos;
    public int _framesToComplete;
    public int _frame;

    public Vector3 _deltaPos;

    void Start()
    {
        // Start moves the object to _startPos, so a _frame of 0 matches that position.
        _frame = 0;
        InitializeStart();
        CalculateDeltas();
    }

    private void InitializeStart()
    {
        gameObject.transform.position = _startPos;
    }

    private void CalculateDeltas()
    {
        _deltaPos = new Vector3(0, 0, 0);
        // The step points from end to start, which is why Advance subtracts it. Start (0,0,0), end
        // (0,10,0) and 5 frames give (0,-2,0), so each Advance moves 2 units up and five of them
        // reach the end.
        _deltaPos = (_startPos - _endPos) / _framesToComplete;
    }

    void FixedUpdate()
    {
        // The flags act as an OR, so the object keeps moving toward the end while any trigger
        // holds. A move that is only partly done reverses from its current _frame.
        if (_fpsTriggered || _racerTriggered || _puzzleTriggered)
        {
            if (_frame < _framesToComplete)
            {
                Advance();
            }
        }
        else
            if (_frame > 0)
            {
                Rewind();
            }
    }

    /*
     * Advance will move the object from
     * start position to end position.
     */
    private void Advance()
    {
        gameObject.transform.position = (gameObject.transform.position - _deltaPos);
        _frame = _frame + 1;
    }

    /*
     * Rewind will go back to the start
     * position from the end position.
     */
    private void Rewind()
    {
        gameObject.transform.position = (gameObject.transform.position + _deltaPos);
        _frame = _frame - 1;
    }

    public void SetFPSTriggerOn()
    {
        _fpsTriggered = true;
        // The whole flag set is sent, so every peer's copy matches this one instead of toggling a
        // single flag remotely.
        networkView.RPC("RPCUpdateTriggers", RPCMode.Others, _fpsTriggered, _racerTriggered, _puzzleTriggered);
    }

	public void SetFPSTriggerOff()
	{
		_fpsTriggered = false;
		networkView.RPC("RPCUpdateTriggers", RPCMode.Others, _fpsTriggered, _racerTriggered, _puzzleTriggered);
	}
	
	public void SetRacerTriggerOn()
	{
		_racerTriggered = true;
		networkView.RPC("RPCUpdateTriggers", RPCMode.Others, _fpsTriggered, _racerTriggered, _puzzleTriggered);
	}
	
	public void SetRacerTriggerOff()
	{
		_racerTriggered = false;
		networkView.RPC("RPCUpdateTriggers", RPCMode.Others, _fpsTriggered, _racerTriggered, _puzzleTriggered);
	}
	
	public void SetPuzzleTriggerOn()
	{
		_puzzleTriggered = true;
		networkView.RPC("RPCUpdateTriggers", RPCMode.Others, _fpsTriggered, _racerTriggered, _puzzleTriggered);
	}
	
	public void SetPuzzleTriggerOff()
	{
		_puzzleTriggered = false;
		networkView.RPC("RPCUpdateTriggers", RPCMode.Others, _fpsTriggered, _racerTriggered, _puzzleTriggered);
	}

    [RPC]
    private void RPCUpdateTriggers(bool fps, bool racer, bool puzzle)
    {
        // Other peers run this method, and it replaces all three flags with the sender's values.
        _fpsTriggered = fps;
        _racerTriggered = racer;
        _puzzleTriggered = puzzle;
    }
}
