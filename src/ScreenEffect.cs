using UnityEngine;

/// <summary>
/// Whole-screen fades and the cinematic bars. Each effect is a value that moves from where it is
/// to its new end over the given time (unscaled, so a pause does not hold it): for the darkness 0 is a
/// clear screen and 1 a black one; for the bars 0 is hidden and 1 fully shown.
/// </summary>
public static class ScreenEffect
{
    class Blend
    {
        float from, to, start, time;
        public float Value
        {
            get { return time <= 0 ? to : Mathf.Lerp(from, to, (Time.unscaledTime - start) / time); }
        }
        public void Play(float target, float length)
        {
            from = Value;
            to = target;
            start = Time.unscaledTime;
            time = length;
        }
    }

    static Blend dark = new Blend();
    static Blend bars = new Blend();

    /// <summary>Darkens the screen to black over time seconds.</summary>
    public static void FadeIn(float time)
    {
        dark.Play(1, time);
    }

    /// <summary>Reveals the screen again over time seconds.</summary>
    public static void FadeOut(float time)
    {
        dark.Play(0, time);
    }

    /// <summary>Shows (on) or hides the cinematic bars over time seconds.</summary>
    public static void PlayMovieEffect(bool on, float time)
    {
        bars.Play(on ? 1 : 0, time);
    }
}
