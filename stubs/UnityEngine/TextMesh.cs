// Stand-in for the Unity engine: TextMesh, 3D text that keeps its text.
using System;

namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }
}
