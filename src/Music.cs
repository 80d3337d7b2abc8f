/*
 * Plays one background track at a time, each on an AudioSource created for it on a hidden
 * GameObject. Awake registers SettingClips by name and sets the static instance that runs the fade
 * coroutines, so it must run before Play or Stop. Starting a track fades the old source out and
 * the new one in. A track with a loop clip plays its intro once, and PlayLoop then swaps in a
 * looping source. Volume is shared by all sources and pauses or resumes the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;
public class Music : MonoBehaviour
{
    static Music main;
    static float _Volume = 1f;
    /// <summary>
    /// Applies to the current source at once; 0 pauses it and any other value calls Play on it.
    /// </summary>
    public static float Volume
    {
        get
        {
            return _Volume;
        }
        set
        {
            _Volume = value;
            if (CurrentPlay != null)
            {
                CurrentPlay.volume = _Volume;
                if (_Volume == 0f)
                {
                    CurrentPlay.Pause();
                }
                else
                {
                    CurrentPlay.Play();
                }                
            }
        }
    }
    static float scale = 1f;

    public static string CurrentMusicName;
    static AudioSource CurrentPlay = null;
    static Dictionary<string, SoundClip> Clips = new Dictionary<string, SoundClip>();
    public List<SoundClip> SettingClips;
    public static void Play(string sound, float fadeInTime)
    {
        Play(sound, fadeInTime, true);
    }
    /// <summary>
    /// An unknown name fades the current track out over 0.5 s and plays nothing. Otherwise the old
    /// source fades out over the same time the new one fades in.
    /// </summary>
    public static void Play(string sound, float fadeInTime, bool isLoop)
    {
        if (!Clips.ContainsKey(sound))
        {
            Stop(0.5f);
            return;           
        }
        if (CurrentPlay != null)
        {
            Stop(fadeInTime);
        }
        AudioClip clip = Clips[sound].clip;
        CurrentMusicName = sound;
        // loop loads loopPath on each access and is null when nothing loads, which selects plain
        // playback.
        if (Clips[sound].loop == null)
        {

            CurrentPlay = CreateClip(clip, isLoop);
            main.StartCoroutine(main.FadeIn(CurrentPlay, fadeInTime));
        }
        else
        {
            CurrentPlay = CreateClip(clip, false);
            main.StartCoroutine(main.FadeIn(CurrentPlay, fadeInTime));
            main.StartCoroutine(main.PlayLoop(CurrentPlay, Clips[sound]));
        }
    }
    /// <summary>
    /// CurrentPlay is cleared at once, so PlayLoop for the faded track finds it is no longer
    /// current and does not start its loop.
    /// </summary>
    public static void Stop(float fadeOutTime)
    {
        if (CurrentPlay == null)
            return;
        main.StartCoroutine(main.FadeOut(CurrentPlay, fadeOutTime));
        CurrentPlay = null;
        CurrentMusicName = string.Empty;
    }
    void Awake()
    {
        main = this;
        foreach (SoundClip c in SettingClips)
        {
            Clips[c.name] = c;
        }
    }
    static AudioSource CreateClip(AudioClip clip, bool isLoop)
    {
        GameObject obj = new GameObject("music:" + clip.name);
        obj.hideFlags = HideFlags.HideInHierarchy;
        AudioSource source = obj.AddComponent<AudioSource>();
        // Starting volume only; FadeIn overwrites it each frame.
        source.volume = _Volume * scale;
        source.clip = clip;
        source.loop = isLoop;
        return source;
    }
    /// <summary>
    /// Scales volume linearly from its start value to 0, advancing by BulletTime.NormalTime; with
    /// time 1, the volume at 0.25 is 0.75 of the start. A time of 0 gives one frame at full volume,
    /// then the source is destroyed.
    /// </summary>
    IEnumerator FadeOut(AudioSource sourse, float time)
    {
        float StartVolume = sourse.volume;
        float timer = 0f;
        while (timer <= time)
        {
            float port = 0f;
            if (time == 0f)
                port = 1f;
            else
                port = Mathf.Clamp(1f - (timer / time), 0f, 1f);
            if (sourse != null)
            {
                sourse.volume = Mathf.Clamp(StartVolume * port, 0f, 1f);
            }
            yield return 0;
            timer += BulletTime.NormalTime;
        }
        if (sourse != null)
        {
            Destroy(sourse.gameObject);
        }
        
    }
    IEnumerator FadeIn(AudioSource sourse, float time)
    {
        // Playback and the ramp to _Volume × scale wait until the clip data is loaded.
        yield return AudioLoaded(sourse.clip);
        sourse.Play();
        float timer = 0f;
        while (timer <= time)
        {
            float port = 0f;
            if (time == 0f)
                port = 1f;
            else
                port = Mathf.Clamp(timer / time, 0f, 1f);
            if (sourse != null)
            {
                sourse.volume = Mathf.Clamp(_Volume * scale * port, 0f, 1f);
            }
            yield return 0;
            timer += BulletTime.NormalTime;
        }

        if (sourse != null)
        {
            sourse.volume = _Volume * scale;
        }
        
    }
    /// <summary>
    /// Once the intro's length has passed, destroys the intro source. If the same track is still
    /// current, it replaces it with a looping source for the loop clip, paused when volume is 0.
    /// </summary>
    IEnumerator PlayLoop(AudioSource sourse, SoundClip clip)
    {
        yield return AudioLoaded(sourse.clip);
        float timer = 0f;
        while (timer <= clip.clip.length)
        {
            yield return 0;
            timer += BulletTime.NormalTime;
        }
        if (sourse != null)
        {
            Destroy(sourse.gameObject);
        }
        if (clip.name == CurrentMusicName && System.Object.ReferenceEquals(sourse, CurrentPlay))
        {
            
            CurrentPlay = CreateClip(clip.loop, true);
            yield return AudioLoaded(CurrentPlay.clip);
            if (CurrentPlay.volume == 0)
                CurrentPlay.Pause();
            else
                CurrentPlay.Play();
        }
    }
    /// <summary>
    /// Polls once per frame; a clip whose loadState never reaches Loaded keeps the waiting
    /// coroutine alive.
    /// </summary>
    IEnumerator AudioLoaded(AudioClip audio)
    {
        while (audio.loadState != AudioDataLoadState.Loaded)
        {
            yield return 0;
        }
    }
    [System.Serializable]
    public class SoundClip
    {
        public string name;
        public string clipPath = string.Empty;
        public string loopPath = string.Empty;
        public AudioClip clip { get { return Resources.Load<AudioClip>(clipPath); } }
        public AudioClip loop { get { return Resources.Load<AudioClip>(loopPath); } }
    }
}
