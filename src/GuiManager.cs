/*
 * Tracks the mouse each frame in GUI coordinates and passes its position, left-button state and
 * frame time to every registered GuiObject, while a subclass draws them in OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GuiManager : MonoBehaviour
{
	public GUIStyle defaultGuiStyle;

	protected IntPair mousePosition;
	protected bool isMouseLeftDown;

	protected List<GuiObject> guiObjects;

	protected GuiManager() {}

	void Awake()
	{
		// Unity reports the mouse from the bottom-left and GUI from the top-left, so y is flipped:
		// on a 600-pixel-high screen, mouse y 100 becomes 500.
		mousePosition = new IntPair((int)Input.mousePosition[0], Screen.height - (int)Input.mousePosition[1]);
		isMouseLeftDown = Input.GetMouseButton(0);
		
		guiObjects = new List<GuiObject>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		mousePosition.x = (int)Input.mousePosition[0];
		mousePosition.y = Screen.height - (int)Input.mousePosition[1];
		isMouseLeftDown = Input.GetMouseButton(0);

		foreach (GuiObject o in guiObjects)
		{
			o.Update((int)Input.mousePosition[0], Screen.height - (int)Input.mousePosition[1], Input.GetMouseButton(0), Time.deltaTime);
		}
	}

	public void AddGuiObject(GuiObject _object)
	{
		guiObjects.Add(_object);
	}

	public abstract void OnGUI();
}
