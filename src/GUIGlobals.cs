/*
 * Fixed design resolution; GUI code scales its matrix by screen size divided by these.
 */
using UnityEngine;

public class GUIGlobals {
	public static float nativeHorizontalResolution = 1280.0f;
	public static float nativeVerticalResolution = 1024.0f;
}
