// Stand-in for the Unity engine: AudioSource; playing a clip writes "sound: <clip name>" to the log.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return m_Volume; } set { m_Volume = value; } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }

        // Until stopped, or until the clip's length has passed when it does not loop.
        public bool isPlaying
        {
            get
            {
                return m_Playing && clip != null
                    && (loop || Time.time < m_StartTime + clip.length / Mathf.Abs(m_Pitch));
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
            Log(clip);
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Log(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            Log(clip);
        }

        private static void Log(AudioClip clip)
        {
            if (clip != null)
            {
                Host.WriteLog("sound: " + clip.name);
            }
        }
    }
}
