// Stand-in for the Unity engine: MeshRenderer.
using System;

namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
