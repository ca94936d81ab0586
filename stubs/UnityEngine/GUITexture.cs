// Stand-in for the Unity engine: GUITexture, a screen image that keeps its texture and draws nothing.
using System;

namespace UnityEngine
{
    public sealed class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
    }
}
