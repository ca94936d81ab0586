// Stand-in for the Unity engine: Projector (blob shadows), which keeps its settings.
using System;

namespace UnityEngine
{
    public sealed class Projector : Behaviour
    {
        public int ignoreLayers { get; set; }
    }
}
