// Stand-in for the Unity engine: Animation, which keeps which clips play and moves nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        // A clip is there as soon as it is named (the scenes hold no clip data).
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state))
                {
                    state = new AnimationState(name);
                    m_States[name] = state;
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_States.Values)
                {
                    if (state.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            return this[name].enabled;
        }

        // Plays the clip, stopping the others of its layer.
        public bool Play(string animation)
        {
            AnimationState played = this[animation];
            foreach (AnimationState state in m_States.Values)
            {
                if (state != played && state.layer == played.layer)
                {
                    state.enabled = false;
                }
            }
            played.enabled = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Rewind(string name)
        {
            this[name].time = 0f;
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States.Values)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }
    }
}
