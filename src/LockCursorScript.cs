/*
 * Locks the mouse cursor for the player who owns this object's network view. In Update, Escape
 * releases the cursor and a left click locks it again. The chat methods set the debugging flag,
 * which stops that key and click handling until the flag is cleared.
 */
using UnityEngine;

public class LockCursorScript : MonoBehaviour
{
	public bool unlockCursorForDebugging = false;
	
    private bool wasLocked = false;

	void Start() {
		if(networkView.isMine) {
			Screen.lockCursor = true;
		}
	}
	
	public void ShowCursorForChat() {
		unlockCursorForDebugging = true;
		Screen.lockCursor = false;
	}
	
	public void HideCursorForChat() {
		unlockCursorForDebugging = false;
		Screen.lockCursor = true;
	}
	
	//Check for player's current mouse position and lock it accordingly
	void Update()
	{
		if(networkView.isMine && !unlockCursorForDebugging) {
	        if( Input.GetKeyDown( "escape" ) )
	        {
	            // Turn off the screen lock
	            Screen.lockCursor = false;
	        }
	
	        if ( Input.GetMouseButton( 0 ) )
	        {
	            Screen.lockCursor = true;
	        }

	        // wasLocked makes each hook fire once per change rather than every frame, and the
	        // first owned Update after Start calls DidLockCursor.
	        if( !Screen.lockCursor && wasLocked )
	        {
	            wasLocked = false;
	            
	            DidUnlockCursor();
	        }
	        else if( Screen.lockCursor && !wasLocked )
	        {
	            wasLocked = true;
	            
	            DidLockCursor();
	        }
        }
    }
    
    void DidLockCursor()
    {
    }
    
    void DidUnlockCursor()
    {
    }
}
