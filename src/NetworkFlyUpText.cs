/*
 * Shows three kinds of timed text, each of which can be raised locally, sent to every other peer,
 * or both. Fly-up texts are kept in a list, and each slides from a start to an end position before
 * being dropped, so many can be on screen at once. The message bar and the centre notice each hold
 * one message; a new request replaces the old one, which shows until its hide time passes. The
 * Request methods branch on FlyUpTextMode, and remote copies arrive through the RPC methods, which
 * build the same objects. Sending with Others or All therefore needs a NetworkView on this
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class NetworkFlyUpText : MonoBehaviour 
{
    /// <summary>
    /// Self draws only here, Others sends an RPC to every other peer without drawing here, and All
    /// does both.
    /// </summary>
    public enum FlyUpTextMode{Self, Others, All}
    
    public GUIStyle flyUpTextStyle;
    public GUIStyle messageBoardGUIStyle;
    public GUIStyle centerMessageBoardGUIStyle;
    
    /// <summary>
    /// Fraction of the path added per second. At 0.3 a text takes about 1/0.3 ≈ 3.3 seconds; it
    /// advances on the repaint event only, however many GUI events a frame brings.
    /// </summary>
    public float flyUpTextSpeed = 0.3f;
    public float messageBarTextDuration = 4f;
    public float centerScreenTextDuration = 4f;
    
    public Vector2 flyUpTextStartLocation = new Vector2(550, 500);
    public Vector2 flyUpTextEndLocation = new Vector2(500, 100);
    
    /// <summary>
    /// Static so the nested classes can read it; x is the width per character.
    /// </summary>
    public static Vector2 flyupCharacterSize = new Vector2(100,100);
    
    public bool showFlyUpText = true;
    
    //These variables mark position (top left) of MessageBar
    public Vector2 messageBoardPosition = new Vector2(54.0f, 175.0f);
    public static Vector2 messageCharacterDimensions = new Vector2(25,50);
    
    //Position of centerMessageBar
    public Vector2 centerMessageBoardPosition = new Vector2(350f, 500f);
    public static Vector2 centerMessageCharacterDimensions = new Vector2(25,50);
    
    /// <summary>
    /// Fly-up texts still moving; entries are marked invisible when they reach the end and are
    /// removed in OnGUI.
    /// </summary>
    List<FlyUpText> flyUpTexts = new List<FlyUpText>();
    private MessageBarText messageBarText;
    private CenterScreenMessageText centerScreenMessageText;
    
    /// <summary>
    /// One moving label; t grows from 0 and sets the position along the straight path from location
    /// to endLocation.
    /// </summary>
    private class FlyUpText
    {
        public string text;
        public Vector2 location;
        public Vector2 endLocation;
        public Color textColor;
        
        public bool visible;
        
        public float t;
        public float textLength;
        
        public FlyUpText(string textToDisplay, Color textColor, Vector2 textStartLoc, Vector2 textEndLoc)
        {
            this.text = textToDisplay;
            this.location = textStartLoc;
            this.endLocation = textEndLoc;
            this.visible = true;
            this.textColor = textColor;
            // Width grows with character count: "+50" gives 100 × 3 = 300 units.
            this.textLength = flyupCharacterSize.x * textToDisplay.Length;
            t = 0f;
        } 
    }
    
    /// <summary>
    /// The hide time is fixed at creation as Time.time plus the duration, so a message made at 10 s
    /// with the default 4 s shows until 14 s.
    /// </summary>
    private class MessageBarText
    {
        public string text;
        public Color textColor;
        public float textDuration;
        public float timeToHideMessage;
        public float textLength;
        public MessageType messageType;

        public MessageBarText(string textToDisplay, Color textColor, MessageType messageType, float textDuration)
        {
            this.text = textToDisplay;
            this.textColor = textColor;
            this.textDuration = textDuration;
            this.messageType = messageType;
            this.textLength = messageCharacterDimensions.x * textToDisplay.Length;
            this.timeToHideMessage =  Time.time + textDuration;
        }
    }
    
    /// <summary>
    /// Same shape as MessageBarText, but sized with centerMessageCharacterDimensions and drawn at
    /// the centre board position.
    /// </summary>
    private class CenterScreenMessageText
    {
        public string text;
        public Color textColor;
        public float textDuration;
        public float timeToHideMessage;
        public float textLength;
        public MessageType messageType;

        public CenterScreenMessageText(string textToDisplay, Color textColor, MessageType messageType, float textDuration)
        {
            this.text = textToDisplay;
            this.textColor = textColor;
            this.textDuration = textDuration;
            this.messageType = messageType;
            this.textLength = centerMessageCharacterDimensions.x * textToDisplay.Length;
            this.timeToHideMessage =  Time.time + textDuration;
        }
    }

    public enum MessageType{ItemPickUpEvent, ItemUseEvent, AnyoneKilledEvent, HighLevelHackerLoginEvent, SoldierKillingSpreeEvent, PilotFullChargesEvent, HackerNodeCooldownEvent, YouKilledSomeoneEvent, YouAreKilledEvent, HackerNodeUnlockedEvent}
    
    /// <summary>
    /// Decided once, in Awake: if this object wakes before any connection exists, nothing is drawn,
    /// even after a later connect.
    /// </summary>
    void Awake()
    {
        if(Network.isServer || Network.isClient)
        {
            showFlyUpText = true;
        }
        else
        {
            showFlyUpText = false;
        }
    }
    
    void OnGUI()
    {
        if(showFlyUpText)
        {

           // Same scaling as the menu, so the positions here are in native-resolution units.
           GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(Screen.width/GUIGlobals.nativeHorizontalResolution, Screen.height/GUIGlobals.nativeVerticalResolution, 1.0f));
            
            GUI.depth = 0;
    
            bool shouldICheckInvisible = false;
            // Each visible entry is drawn at its current lerp position, and then, on the frame's
            // repaint event, its t advances by the frame's deltaTime.
            for (int j = 0; j < flyUpTexts.Count; j++)
            {
                FlyUpText aFlyUpText = flyUpTexts[j];
                
                if (aFlyUpText.visible)
                {
                    Vector2 newPos = Vector2.Lerp(aFlyUpText.location, aFlyUpText.endLocation, aFlyUpText.t);

                    // The shared style's colour is overwritten for each entry, so it must be set
                    // just before that entry's label.
                    flyUpTextStyle.normal.textColor = aFlyUpText.textColor;

                    GUI.Label(new Rect(newPos.x, newPos.y, aFlyUpText.textLength, flyupCharacterSize.y), aFlyUpText.text, flyUpTextStyle);
                    if (Event.current.type == EventType.Repaint)
                        aFlyUpText.t += Time.deltaTime*flyUpTextSpeed;

                    // Reaching 1 marks the entry hidden rather than removing it inside the loop,
                    // which keeps the loop's indices valid.
                    if (aFlyUpText.t >= 1.0f)
                    {
                        aFlyUpText.visible = false;
                        shouldICheckInvisible = true;
                    }
                }
            }

            // RemoveAll runs only on calls where some entry has just finished.
            if(shouldICheckInvisible)
                flyUpTexts.RemoveAll(RemoveInvisibleFlyUps);
                
                
            // An expired message stays in the field; only the time check decides whether it shows.
            if(messageBarText != null && Time.time < messageBarText.timeToHideMessage)
            {
                Rect messageTextRect = new Rect(messageBoardPosition.x, messageBoardPosition.y, messageBarText.textLength, messageCharacterDimensions.y);

                GUI.Label(messageTextRect, messageBarText.text, messageBoardGUIStyle);
            }
            
            if(centerScreenMessageText != null && Time.time < centerScreenMessageText.timeToHideMessage)
            {
                Rect centerMessageTextRect = new Rect(centerMessageBoardPosition.x, centerMessageBoardPosition.y, centerScreenMessageText.textLength, centerMessageCharacterDimensions.y);

                GUI.Label(centerMessageTextRect, centerScreenMessageText.text, centerMessageBoardGUIStyle);
            }
        }
    }
    
    bool RemoveInvisibleFlyUps(FlyUpText text)
    {
        return !text.visible;
    }
    
    /// <summary>
    /// For local entries the Vector3 positions are converted to Vector2, dropping z; the RPC sends
    /// them as Vector3.
    /// </summary>
    public void RequestFlyUpText(string text, Color textColor, Vector3 startPos, Vector3 endPos, FlyUpTextMode mode)
    {
        switch(mode)
        {
        case FlyUpTextMode.Self:
            flyUpTexts.Add(new FlyUpText(text, textColor, startPos, endPos));
            break;
        case FlyUpTextMode.Others:
            // The colour travels as three floats (r, g and b), and the receiver sets alpha to 1.
            networkView.RPC("RPCAddFlyUpText", RPCMode.Others, text, textColor.r, textColor.g, textColor.b, startPos, endPos);
            break;
        case FlyUpTextMode.All:
            flyUpTexts.Add(new FlyUpText(text, textColor, startPos, endPos));
            networkView.RPC("RPCAddFlyUpText", RPCMode.Others, text, textColor.r, textColor.g, textColor.b, startPos, endPos);
            break;
        }
    }
    
    /// <summary>
    /// Always uses the default start and end locations: Self mode when localOnly, so the text shows
    /// only here, else All mode, so it shows here and is sent to every other peer.
    /// </summary>
    public void RequestFlyUpText(string text, Color textColor, bool localOnly)
    {
        RequestFlyUpText(text, textColor, flyUpTextStartLocation, flyUpTextEndLocation, localOnly ? FlyUpTextMode.Self : FlyUpTextMode.All);
    }
    
    /// <summary>
    /// Called by remote peers through the NetworkView; it adds the entry without sending it on
    /// again.
    /// </summary>
    [RPC]
    void RPCAddFlyUpText(string text, float r, float g, float b, Vector3 startPos, Vector3 endPos)
    {
        Color textColor = new Color(r, g, b, 1);
        flyUpTexts.Add(new FlyUpText(text, textColor, startPos, endPos));
    }
    
    public void RequestMessageBarText(string textToDisplay, Color textColor, MessageType messageType, FlyUpTextMode mode)
    {
        switch(mode)
        {
        case FlyUpTextMode.Self:
            messageBarText = new MessageBarText(textToDisplay, textColor, messageType, messageBarTextDuration);
            break;
        case FlyUpTextMode.Others:
            // The enum is sent as its int value and turned back into MessageType on arrival.
            networkView.RPC("RPCAddMessageBarText", RPCMode.Others, textToDisplay, textColor.r, textColor.g, textColor.b, (int)messageType);
            break;
        case FlyUpTextMode.All:
            messageBarText = new MessageBarText(textToDisplay, textColor, messageType, messageBarTextDuration);
            networkView.RPC("RPCAddMessageBarText", RPCMode.Others, textToDisplay, textColor.r, textColor.g, textColor.b, (int)messageType);
            break;
        }
    }
    
    [RPC]
    void RPCAddMessageBarText(string textToDisplay, float r, float g, float b, int messageTypeInt)
    {
        Color textColor = new Color(r, g, b, 1);
        // Enum.ToObject does not check the range, so an int outside the named values still yields
        // a MessageType.
        MessageType messageType = (MessageType)System.Enum.ToObject(typeof(MessageType), messageTypeInt);

        // Uses this peer's own messageBarTextDuration rather than a value from the sender.
        messageBarText = new MessageBarText(textToDisplay, textColor, messageType, messageBarTextDuration);
    }
    
    public void RequestCenterMessageText(string textToDisplay, Color textColor, MessageType messageType, FlyUpTextMode mode)
    {
        switch(mode)
        {
        case FlyUpTextMode.Self:
            centerScreenMessageText = new CenterScreenMessageText(textToDisplay, textColor, messageType, centerScreenTextDuration);
            break;
        case FlyUpTextMode.Others:
            networkView.RPC("RPCAddCenterMessageText", RPCMode.Others, textToDisplay, textColor.r, textColor.g, textColor.b, (int)messageType);
            break;
        case FlyUpTextMode.All:
            centerScreenMessageText = new CenterScreenMessageText(textToDisplay, textColor, messageType, centerScreenTextDuration);
            networkView.RPC("RPCAddCenterMessageText", RPCMode.Others, textToDisplay, textColor.r, textColor.g, textColor.b, (int)messageType);
            break;
        }
    }
    
    [RPC]
    void RPCAddCenterMessageText(string textToDisplay, float r, float g, float b, int messageTypeInt)
    {
        Color textColor = new Color(r, g, b, 1);
        MessageType messageType = (MessageType)System.Enum.ToObject(typeof(MessageType), messageTypeInt);
        
        // Replaces any current centre message and restarts its display time from now.
        centerScreenMessageText = new CenterScreenMessageText(textToDisplay, textColor, messageType, centerScreenTextDuration);
    }
}
