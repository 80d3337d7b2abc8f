// Stand-in for the engine's audio (AudioSource, AudioClip, AudioListener, UnityEngine.Audio):
// a plain replacement so the game's code runs; no rendering/audio. A source only keeps time: it
// "plays" its clip for clip.length / pitch seconds of unscaled time.
using System;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public float length { get; private set; }
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        [NonSerialized] double m_Start = -1;
        [NonSerialized] float m_PausedAt = -1f;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioClip clip { get => m_Clip; set { m_Clip = value; Stop(); } }

        float Rate => Math.Max(Math.Abs(pitch), 1e-6f);
        public bool isPlaying => m_Start >= 0 && m_Clip != null && (loop || (Time.unscaledTime - m_Start) * Rate < m_Clip.length);
        public float time
        {
            get
            {
                if (m_PausedAt >= 0) return m_PausedAt;
                if (!isPlaying) return 0f;
                float e = Math.Max(0f, (float)((Time.unscaledTime - m_Start) * Rate));
                return loop && m_Clip.length > 0 ? e % m_Clip.length : e;
            }
        }
        void Begin(double at)
        {
            float from = m_PausedAt >= 0 ? m_PausedAt : 0f;
            m_PausedAt = -1f;
            m_Start = at - from / Rate;
        }
        public void Play() => Begin(Time.unscaledTime);
        // The argument is an absolute time on the audio clock (unscaled time here); a past time plays at once.
        public void PlayScheduled(double time) => Begin(Math.Max(Time.unscaledTime, time));
        public void Pause() { if (isPlaying) { m_PausedAt = this.time; m_Start = -1; } }
        public void Stop() { m_Start = -1; m_PausedAt = -1f; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : UnityEngine.Object
    {
        AudioMixer() { }
    }
}
