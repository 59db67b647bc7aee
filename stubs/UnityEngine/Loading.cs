// Stand-in for UnityEngine's loading: SceneManager (a scene change destroys what is not kept by
// DontDestroyOnLoad; a level's own content is missing art), AssetBundle (a placeholder bundle is a
// text file, one asset path a line; a prefab in the host's table comes from there) and WWW / UnityWebRequest (real requests through HttpClient;
// GAME_HOSTS=host=address,... points a host that the scripts name at this machine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(AsyncOperation op, int frame)> loading = new List<(AsyncOperation, int)>();

        /// <summary>
        /// The scene name is not used here: the operation just unloads the current scene a frame
        /// later, unlike Unity, which loads the named scene.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            loading.Add((op, PlayerLoop.frameCount));
            return op;
        }

        // A frame after the request, the scene loads (progress waits at 0.9 while activation is held).
        internal static void Tick()
        {
            foreach (var l in loading.ToArray())
            {
                if (l.frame == PlayerLoop.frameCount) continue;
                l.op.progress0 = 0.9f;
                if (!l.op.allowSceneActivation) continue;
                loading.Remove(l);
                PlayerLoop.UnloadScene();
                l.op.Complete();
            }
        }
    }
}

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string[] paths;
        AssetBundle(string[] paths) { this.paths = paths; }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            string[] lines = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            return new AssetBundle(lines) { name = Path.GetFileName(path) };
        }

        public string[] GetAllAssetNames() { return (string[])paths.Clone(); }

        static Type Kind(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".prefab": return typeof(GameObject);
                case ".png": case ".jpg": case ".tga": return typeof(Sprite);
                case ".mp3": case ".wav": case ".ogg": return typeof(AudioClip);
                case ".mat": return typeof(Material);
                default: return typeof(Object);
            }
        }

        Object Make(string path, Type type)
        {
            Type kind = Kind(path);
            if (!type.IsAssignableFrom(kind)) return null;
            // A prefab that the host lays out (hit boxes, spawn areas) comes from its prefab table.
            if (kind == typeof(GameObject) && Resources.Prefabs?.Invoke(Path.GetFileNameWithoutExtension(path)) is GameObject prefab) return prefab;
            return Resources.Blank(kind, Path.GetFileNameWithoutExtension(path));
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type)
        {
            foreach (string p in paths)
                if (string.Equals(p, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(p), name, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = Make(p, type);
                    if (o != null) return o;
                }
            return null;
        }
        public T[] LoadAllAssets<T>() where T : Object
        {
            return paths.Select(p => Make(p, typeof(T))).Where(o => o != null).Cast<T>().ToArray();
        }
        /// <summary>
        /// This stub does nothing here, unlike Unity, which frees the bundle and, when the argument
        /// is true, also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    // Requests through HttpClient (http, https and file), with the GAME_HOSTS mapping.
    internal static class Web
    {
        /// <summary>
        /// Requests here give up after ten seconds, unlike UnityWebRequest, which has no timeout
        /// unless its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal static string Map(string url)
        {
            string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
            if (string.IsNullOrEmpty(hosts) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
            foreach (string pair in hosts.Split(','))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && string.Equals(kv[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return "http://" + kv[1].Trim() + uri.PathAndQuery;
            }
            return url;
        }

        internal static async Task<(byte[] data, string error)> Get(string url)
        {
            try
            {
                if (url.StartsWith("file://")) return (File.ReadAllBytes(new Uri(url).LocalPath), null);
                if (!url.Contains("://")) return (File.ReadAllBytes(url), null);
                using (HttpResponseMessage r = await client.GetAsync(Map(url)))
                {
                    byte[] data = await r.Content.ReadAsByteArrayAsync();
                    return (data, r.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return (new byte[0], e.InnerException?.Message ?? e.Message);
            }
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly Task<(byte[] data, string error)> task;
        public WWW(string url) { task = Web.Get(url); }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !task.IsCompleted; } }
        /// <summary>
        /// Progress here jumps from 0 to 1 when the request finishes, unlike Unity, which reports
        /// fractions while the download runs.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        public byte[] bytes { get { return isDone ? task.Result.data : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];
        public byte[] data { get { return bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        public DownloadHandler downloadHandler = new DownloadHandler();
        Task<(byte[] data, string error)> task;
        UnityWebRequestAsyncOperation op;
        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            op = new UnityWebRequestAsyncOperation();
            task = Web.Get(url);
            task.ContinueWith(t => PlayerLoop.Post(() => { downloadHandler.bytes = t.Result.data; op.Complete(); }));
            return op;
        }
        public bool isDone { get { return op != null && op.isDone; } }
        public float downloadProgress { get { return isDone ? 1 : 0; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        /// <summary>
        /// Disposing does nothing in this stub, unlike Unity, which frees the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }
}
