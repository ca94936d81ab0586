// Stand-in for the Unity engine: AudioClip (a name and a length; no samples).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length = 1f;

        public float length { get { return m_Length; } set { m_Length = value; } }
    }
}
