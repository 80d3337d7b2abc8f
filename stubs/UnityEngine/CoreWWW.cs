// Stand-in for the engine's WWW download and AssetBundle: a plain replacement so the game's code runs; no rendering/audio.
// http(s) URLs are really fetched (HttpClient on a background task); file:// URLs read the file.
// Art and sound results are blank placeholders named after the URL's last part.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task m_Task;
        readonly string m_Url;
        byte[] m_Bytes;
        string m_Error;

        public WWW(string url)
        {
            m_Url = url;
            m_Task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                        m_Bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
                    else
                    {
                        using var resp = await s_Http.GetAsync(url).ConfigureAwait(false);
                        var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        m_Bytes = body;
                    }
                }
                catch (Exception e) { m_Error = e.GetBaseException().Message; m_Bytes = Array.Empty<byte>(); }
            });
        }

        public bool isDone => m_Task.IsCompleted;
        public string error { get { Wait(); return m_Error; } }
        public byte[] bytes { get { Wait(); return m_Bytes ?? Array.Empty<byte>(); } }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        string LastPart => Path.GetFileNameWithoutExtension(m_Url.Split('?')[0]);
        public Texture2D texture => Assets.Placeholder<Texture2D>(LastPart);
        public AudioClip audioClip => GetAudioClip(true);
        public AudioClip GetAudioClip(bool threeD) => Assets.Placeholder<AudioClip>(LastPart);
        public AssetBundle assetBundle => new AssetBundle { name = LastPart };
        // As in the engine, reading a result before the download ends blocks until it does.
        void Wait() { try { m_Task.Wait(); } catch (AggregateException) { } }
    }

    public sealed class AssetBundle : Object
    {
        internal AssetBundle() { }
        /// <summary>No bundle content is shipped: there is no main asset.</summary>
        public Object mainAsset => null;
    }
}
