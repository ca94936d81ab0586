// Stand-in for the Unity engine: GUIText, screen text that keeps its text and draws nothing.
using System;

namespace UnityEngine
{
    public sealed class GUIText : GUIElement
    {
        public string text { get; set; }
        public Material material { get; set; }
    }
}
