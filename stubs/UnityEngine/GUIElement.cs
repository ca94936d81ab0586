// Stand-in for the Unity engine: GUIElement, the base of GUIText.
using System;

namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }
}
