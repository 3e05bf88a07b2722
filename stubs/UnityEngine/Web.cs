// Stand-in for the Unity engine's WWW, WWWForm, AssetBundle and Caching: real HTTP through HttpClient (which follows HTTP_PROXY), file:// reads, a download cache in the persistent data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        internal static readonly HttpClient s_Client = new HttpClient();

        volatile bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        Texture2D m_Texture;
        string m_CacheFile;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(url, postData, headers));
        }
        WWW(string url, string cacheFile)
        {
            this.url = url;
            m_CacheFile = cacheFile;
            Task.Run(() => Fetch(url, null, null));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (m_CacheFile != null && File.Exists(m_CacheFile)) m_Bytes = File.ReadAllBytes(m_CacheFile);
                else if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring(5).TrimStart('/'));
                    path = "/" + path;
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                }
                else
                {
                    var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        string type;
                        if (headers == null || !headers.TryGetValue("Content-Type", out type)) type = "application/x-www-form-urlencoded";
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    if (headers != null)
                        foreach (var h in headers) if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage response = await s_Client.SendAsync(request))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync();
                        responseHeaders = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(", ", h.Value));
                        if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        else if (m_CacheFile != null)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(m_CacheFile));
                            File.WriteAllBytes(m_CacheFile, m_Bytes);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = (e.InnerException ?? e).Message;
            }
            m_Done = true;
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public override bool keepWaiting { get { return !m_Done; } }
        /// <summary>
        /// Only ever 0 or 1 in this stub; Unity's WWW reports fractional download progress while
        /// the request runs.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(8, 8);
                    if (!m_Texture.LoadImage(bytes)) m_Texture = new Texture2D(8, 8);
                }
                return m_Texture;
            }
        }
        public AssetBundle assetBundle { get { return m_Done && m_Error == null ? AssetBundle.FromText(url, text) : null; } }
        public void Dispose() { }


        // Reads the bundle from the download cache, or downloads it into the cache.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, Caching.FileFor(url, version));
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        /// <summary>
        /// The encoding is ignored here, and data always sends UTF-8, whereas Unity encodes the
        /// field's value with the given encoding.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); }
        }
    }

    // A bundle file is text: one asset name a line. The models are art, so an asset is a blank placeholder
    // GameObject of that name with a BoxCollider and a "Directional light" child, kept under an inactive root.
    public class AssetBundle : Object
    {
        string[] m_Names;
        GameObject m_Holder;

        internal static AssetBundle FromText(string url, string text)
        {
            string[] names = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            return new AssetBundle { m_Names = names, name = url };
        }

        public bool Contains(string n) { return m_Names.Contains(n); }
        public Object LoadAsset(string n) { return LoadAsset(n, typeof(GameObject)); }
        public T LoadAsset<T>(string n) where T : Object { return (T)LoadAsset(n, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string n, Type type) { return new AssetBundleRequest { asset = LoadAsset(n, type), m_IsDone = true }; }
        public Object LoadAsset(string n, Type type)
        {
            if (!Contains(n)) return null;
            if (type == typeof(TextAsset)) return new TextAsset { name = n };
            if (m_Holder == null) { m_Holder = new GameObject("AssetBundle " + name); m_Holder.SetActive(false); }
            Transform existing = m_Holder.transform.Find(n);
            if (existing != null) return existing.gameObject;
            var model = new GameObject(n);
            model.transform.SetParent(m_Holder.transform, false);
            model.AddComponent<BoxCollider>();
            var light = new GameObject("Directional light");
            light.AddComponent<Light>();
            light.transform.SetParent(model.transform, false);
            return model;
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Holder != null) Destroy(m_Holder);
            m_Holder = null;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class TextAsset : Object
    {
        /// <summary>
        /// Always empty in this stub; Unity's TextAsset.text returns the content of the asset's
        /// file.
        /// </summary>
        public string text { get { return ""; } }
    }

    public static class Caching
    {
        static string Folder { get { return Path.Combine(Application.persistentDataPath, "cache"); } }

        internal static string FileFor(string url, int version)
        {
            string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
            return Path.Combine(Folder, hash + "_" + version);
        }

        public static long spaceOccupied
        {
            get { return Directory.Exists(Folder) ? new DirectoryInfo(Folder).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0; }
        }
        public static bool CleanCache()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            return true;
        }
        public static bool ready { get { return true; } }
    }
}

namespace UnityEngine.Networking
{
    // Named by the app's using directives; nothing calls it.
    public class UnityWebRequest
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // Named by the app's using directives; nothing calls it.
    public static class SceneManager
    {
    }
}
