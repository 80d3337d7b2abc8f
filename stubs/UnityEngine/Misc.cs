// Stand-in for the engine's small services and attributes (Screen, SystemInfo, Profiler, ContextMenu,
// RequireComponent, SerializeField, CreateAssetMenu, UnityEngine.SceneManagement): a plain
// replacement so the game's code runs; no rendering/audio. The screen is 1280x720.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class SystemInfo
    {
        static string s_Id;
        // GAME_DEVICE_ID if set, else a SHA-1 of the machine name: stable on one machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                string env = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                if (!string.IsNullOrEmpty(env)) return s_Id = env;
                byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return s_Id = Convert.ToHexString(h).ToLowerInvariant();
            }
        }
    }

    public static class Profiler
    {
        public static int maxNumberOfSamplesPerFrame { get; set; } = 8388608;
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenu : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
