// Stand-in for the Unity engine: scenes, PlayerPrefs, Resources, networking, input, physics, camera, audio, sprites, Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The switch happens at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingLoad = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.sceneLoads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        string url;
        HttpMethod method = HttpMethod.Get;
        HttpContent body;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) =>
            new UnityWebRequest { url = uri, method = HttpMethod.Post, body = new FormUrlEncodedContent(formFields) };

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Web.Send(new HttpRequestMessage(method, url) { Content = body }, (code, data, err) =>
            {
                responseCode = code;
                downloadHandler.data = data;
                error = err;
                isDone = op.isDone = true;
                op.progress = 1;
            });
            return op;
        }

        public void Dispose() => body?.Dispose();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
    }

    // Sends on a background task; the result is handed to the main loop at the start of the next frame.
    internal static class Web
    {
        static readonly HttpClient http = new HttpClient();

        internal static void Send(HttpRequestMessage request, Action<long, byte[], string> done)
        {
            Task.Run(async () =>
            {
                long code = 0;
                byte[] data = new byte[0];
                string error = null;
                try
                {
                    using HttpResponseMessage resp = await http.SendAsync(request);
                    code = (long)resp.StatusCode;
                    data = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) error = "HTTP/1.1 " + code + " " + resp.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
                }
                Engine.completions.Enqueue(() => done(code, data, error));
            });
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string url;
        byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            Web.Send(new HttpRequestMessage(HttpMethod.Get, url), (code, bytes, err) => { data = bytes; error = err; isDone = true; });
        }

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public override bool keepWaiting => !isDone;

        /// <summary>A placeholder texture: a PNG's size is read from its header, anything else gives 8x8 (as Unity's "?" texture).</summary>
        public Texture2D texture
        {
            get
            {
                bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
                int w = png ? (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19] : 8;
                int h = png ? (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23] : 8;
                return new Texture2D(w, h) { name = url };
            }
        }

        /// <summary>Lets go of the downloaded bytes.</summary>
        public void Dispose() => data = new byte[0];
    }

    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, object> values;

        // The file is PLAYERPREFS_FILE, or playerprefs.json in the current directory.
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.json";

        static Dictionary<string, object> Values()
        {
            string path = FilePath;
            if (path == loadedPath) return values;
            loadedPath = path;
            values = new Dictionary<string, object>();
            if (File.Exists(path))
                foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                    values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetInt32();
            return values;
        }

        /// <summary>
        /// Each SetString, SetInt or DeleteAll writes the file at once, where Unity writes on Save
        /// or quit.
        /// </summary>
        static void Write() => File.WriteAllText(loadedPath, JsonSerializer.Serialize(values));

        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { Values()[key] = value ?? ""; Write(); }
        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { Values()[key] = value; Write(); }
        public static void DeleteAll() { Values().Clear(); Write(); }
    }

    public static class Resources
    {
        /// <summary>A placeholder asset named after a file under Resources/ whose name (without extension) matches; null if none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string root = null;
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null && root == null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) root = Path.Combine(d.FullName, "Resources");
            if (root == null) return null;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir).Any(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta"))) return null;
            if (typeof(T) == typeof(GameObject))
            {
                var go = new GameObject(file);
                Engine.RemoveRef(Engine.roots, go);
                go.asset = true;
                return (T)(Object)go;
            }
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = file;
            return asset;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Log, LogWarning and LogError all print the same way to the console, with no level
        /// marked, unlike Unity.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.WriteLine(message ?? "Null");
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, up, down;
        internal static Vector3 position;

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static Vector3 mousePosition => position;
        public static int touchCount => held ? 1 : 0;
        /// <summary>
        /// Any index gives a default Touch, where Unity throws for an index at or past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch();
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 whatever the display, where Unity reports the real
        /// one.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Always Android, so code that branches on the platform takes the Android path.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    /// <summary>Moves by its velocity each physics step and falls while useGravity; no collisions.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;

        internal void Step(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            transform.rotation = Quaternion.Euler(transform.rotation.e + angularVelocity * (dt * 180f / (float)Math.PI));
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => Engine.ActiveObjects().Where(go => go.tag == "MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>A simple projection: 1 world unit is a tenth of the screen height, the camera's position at the centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float k = Screen.height / 10f;
            return new Vector3(Screen.width / 2f + d.x * k, Screen.height / 2f + d.y * k, d.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is heard, and isPlaying stays true until Stop; in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>Only logged: "AndroidJavaObject.Call method(arg1, arg2)".</summary>
        public void Call(string methodName, params object[] args) =>
            Debug.Log("AndroidJavaObject.Call " + methodName + "(" + string.Join(", ", args) + ")");

        /// <summary>
        /// Always returns default(T), such as null or 0, after logging the call.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }
    }

    /// <summary>Stands in for the app's MainActivity class; its static fields give the activity object.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default;
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public List<Sprite> sprites = new List<Sprite>();
        public Sprite GetSprite(string name) => sprites.FirstOrDefault(s => s.name == name);
    }
}

namespace UnityEngine.Rendering
{
    // Present so that `using UnityEngine.Rendering;` resolves; the scripts name nothing from it.
    public enum ShadowCastingMode { Off, On }
}
