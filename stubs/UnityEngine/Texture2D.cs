// Stand-in for the Unity engine: Texture2D (placeholder art: a name and a size).
using System;

namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
