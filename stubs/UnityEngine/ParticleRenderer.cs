// Stand-in for the Unity engine: ParticleRenderer (legacy particles).
using System;

namespace UnityEngine
{
    public class ParticleRenderer : Renderer
    {
    }
}
