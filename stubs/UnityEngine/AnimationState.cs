// Stand-in for the Unity engine: AnimationState, one clip's playback settings (nothing moves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores a clip's settings without playing it; AddMixingTransform only lists transforms, where
    /// Unity limits animation to them.
    /// </summary>
    public sealed class AnimationState
    {
        private float m_Weight = 1f;
        private float m_Speed = 1f;
        private float m_NormalizedSpeed = 1f;
        private List<Transform> m_MixingTransforms = new List<Transform>();

        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get { return m_Weight; } set { m_Weight = value; } }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float normalizedSpeed { get { return m_NormalizedSpeed; } set { m_NormalizedSpeed = value; } }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        public void AddMixingTransform(Transform mix)
        {
            m_MixingTransforms.Add(mix);
        }
    }
}
