// Stand-in for the Unity engine: AnimationBlendMode.
using System;

namespace UnityEngine
{
    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }
}
