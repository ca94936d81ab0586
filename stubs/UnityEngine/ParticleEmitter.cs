// Stand-in for the Unity engine: ParticleEmitter (legacy particles), which keeps its settings.
using System;

namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        private bool m_Emit = true;

        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public bool useWorldSpace { get; set; }

        /// <summary>
        /// Both Emit overloads spawn nothing here, unlike Unity, which emits particles.
        /// </summary>
        public void Emit()
        {
        }

        public void Emit(int count)
        {
        }
    }
}
