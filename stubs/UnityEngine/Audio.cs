// Stand-in for the engine's audio (AudioSource, AudioClip, AudioListener, UnityEngine.Audio):
// a plain replacement so the game's code runs; no rendering/audio. A source only holds its settings:
// playing it makes no sound.

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public float length { get; private set; }
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioClip clip;
        public void Play() { }
        public void PlayScheduled(double time) { }
        public void Pause() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : UnityEngine.Object
    {
        AudioMixer() { }
    }
}
