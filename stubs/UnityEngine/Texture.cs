// Stand-in for the Unity engine: Texture (a name and a size; no pixels).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
