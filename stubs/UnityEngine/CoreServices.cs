// Stand-in for the engine's services (Time, Debug, Application, Input) plus the host-side frame loop: a plain replacement so the game's code runs; no rendering/audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float s_Delta, s_Unscaled, s_Time, s_UnscaledTime, s_TimeScale = 1f;
        static int s_Frame;
        internal static bool s_InFixed;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float unscaledDeltaTime => s_Unscaled;
        public static float time => s_Time;
        public static float unscaledTime => s_UnscaledTime;
        public static int frameCount => s_Frame;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get => s_TimeScale;
            set { if (value < 0) Debug.LogError("Time.timeScale is out of range."); else s_TimeScale = value; }
        }

        internal static void BeginFrame(float dt)
        {
            dt = Math.Max(0f, Math.Min(dt, 1f / 3f)); // the engine's maximum delta time
            s_Unscaled = dt;
            s_Delta = dt * s_TimeScale;
            s_Time += s_Delta;
            s_UnscaledTime += dt;
            s_Frame++;
        }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            if (!Internal.Player.QuietLog) Console.Error.WriteLine(kind + (message ?? "Null"));
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17
    }

    public static class Application
    {
        public static bool isEditor => false;
        // The player is the game's Android build; no product name is set for it.
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string productName => "";
        public static string version => Internal.Player.Version;
        public static int targetFrameRate { get; set; } = -1;
        // There is no browser: the link only goes to the log.
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit()
        {
            PlayerPrefs.Save();
            Internal.Player.QuitRequested = true;
        }
        // As in the engine, the load happens at the end of the current frame.
        public static void LoadLevel(int index) => Internal.Player.RequestLoad(index);
        public static AsyncOperation LoadLevelAsync(int index) => Internal.Player.RequestLoad(index);
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
        static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => Internal.HostInput.mousePosition;
        public static bool GetMouseButton(int button) => s_Held[button];
        public static bool GetMouseButtonDown(int button) => s_Down[button];
        public static bool GetMouseButtonUp(int button) => s_Up[button];
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
        public static bool anyKey => s_KeysHeld.Count > 0 || s_Held[0] || s_Held[1] || s_Held[2];
        public static bool anyKeyDown => s_KeysDown.Count > 0 || s_Down[0] || s_Down[1] || s_Down[2];
        public static Touch[] touches => (Touch[])(Internal.HostInput.touches ?? Array.Empty<Touch>()).Clone();
        public static int touchCount => Internal.HostInput.touches?.Length ?? 0;
        public static Touch GetTouch(int index) => Internal.HostInput.touches[index];

        // Latches what the host reported since the last frame, so a press and release between two
        // frames still shows as Down and Up in one frame.
        internal static void BeginFrame()
        {
            var h = Internal.HostInput.s_Pending;
            for (int b = 0; b < 3; b++)
            {
                s_Down[b] = h.down[b]; s_Up[b] = h.up[b];
                s_Held[b] = h.held[b] || h.down[b];
                h.down[b] = h.up[b] = false;
            }
            s_KeysDown.Clear(); s_KeysDown.UnionWith(h.keysDown); h.keysDown.Clear();
            s_KeysHeld.Clear(); s_KeysHeld.UnionWith(h.keysHeld); s_KeysHeld.UnionWith(s_KeysDown);
        }
    }
}

namespace UnityEngine.Internal
{
    /// <summary>Input as the host program reports it; read by Input at the start of each frame.</summary>
    public static class HostInput
    {
        internal sealed class State
        {
            public readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
            public readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        }
        internal static readonly State s_Pending = new State();

        public static Vector3 mousePosition { get; set; }
        /// <summary>The touches of the coming frames (null = none).</summary>
        public static Touch[] touches { get; set; }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (s_Pending.held[button] == pressed) return;
            s_Pending.held[button] = pressed;
            if (pressed) s_Pending.down[button] = true; else s_Pending.up[button] = true;
        }
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_Pending.keysHeld.Add(key)) s_Pending.keysDown.Add(key);
            if (!pressed) s_Pending.keysHeld.Remove(key);
        }
    }

    /// <summary>The host program's handle on the engine stand-in: frame loop, scenes, quit, settings.</summary>
    public static class Player
    {
        public static bool QuietLog { get; set; }
        public static string Version { get; set; } = "";
        public static bool QuitRequested { get; internal set; }

        /// <summary>Builds scene N into the (empty) scene: creates its GameObjects.</summary>
        public static Action<int> SceneBuilder { get; set; }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt) => Runtime.Step(dt);
        /// <summary>Closes the player as the engine does when it quits: every object is disabled and destroyed.</summary>
        public static void Shutdown()
        {
            if (!QuitRequested) Application.Quit();
            Runtime.ClearScene(true);
            PlayerPrefs.Save();
        }
        /// <summary>Tears the current scene down and builds scene N at once.</summary>
        public static void LoadScene(int index)
        {
            Runtime.ClearScene();
            SceneBuilder?.Invoke(index);
        }

        static readonly List<(int, AsyncOperation)> s_Pending = new List<(int, AsyncOperation)>();
        internal static AsyncOperation RequestLoad(int index)
        {
            var op = new AsyncOperation();
            s_Pending.Add((index, op));
            return op;
        }
        internal static void RunPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                var (index, op) = s_Pending[0];
                s_Pending.RemoveAt(0);
                LoadScene(index);
                op.m_Done = true;
            }
        }
    }
}
