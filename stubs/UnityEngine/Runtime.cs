// Stand-in for Unity's runtime services: Application, Time, Screen, Input, Debug, PlayerPrefs, Camera, audio, 2D physics, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, OSXEditor, IPhonePlayer, Android, WebGLPlayer, WindowsPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Chinese, English, Portuguese, French, German, Spanish, Russian, Italian, Dutch,
        ChineseSimplified, ChineseTraditional, Korean, Japanese, Unknown
    }
    public enum ForceMode2D { Force, Impulse }
    public enum TextureFormat { ARGB32, RGBA32, RGB24 }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, while Unity reports the platform the player is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// A fixed value here, unlike Unity, which reports the device's current network state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>From the setting GAME_LANGUAGE, English by default.</summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
        /// <summary>From the setting GAME_DATA_PATH, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Same folder as persistentDataPath here, while Unity's dataPath is the game's own data
        /// folder.
        /// </summary>
        public static string dataPath => persistentDataPath;
        public static bool isQuit;
        public static string lastOpenedURL;
        /// <summary>
        /// Only records and logs the URL here, while Unity opens it in the system's default
        /// handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }
        /// <summary>
        /// Only sets isQuit and logs here, while Unity's Application.Quit shuts the player down.
        /// </summary>
        public static void Quit()
        {
            isQuit = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        internal static bool button;
        /// <summary>
        /// The button index is ignored, so any index reports the one shared flag, while Unity
        /// tracks buttons 0, 1 and 2 separately.
        /// </summary>
        public static bool GetMouseButton(int button) => Input.button;
    }

    public static class Debug
    {
        public static readonly List<string> log = new List<string>();
        static void Write(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) => Write(message?.ToString());
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }
        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }
        static string Get(string key, string prefix) => Values.TryGetValue(key, out var v) && v.StartsWith(prefix) ? v.Substring(2) : null;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string v ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() => System.IO.File.WriteAllText(File, System.Text.Json.JsonSerializer.Serialize(Values));
    }

    /// <summary>An orthographic camera. The renderer is not rebuilt: Render fills the target with the background colour.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;
        public static Camera main => World.AllComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        /// <summary>
        /// Camera rotation is ignored in these conversions, while Unity uses the camera's full
        /// transform.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * HalfWidth, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3(((w.x - p.x) / (2 * HalfWidth) + 0.5f) * Screen.width, ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
        }
        public void Render()
        {
            var t = targetTexture;
            if (t == null) return;
            for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = backgroundColor;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Plays a clip for its length; the sound itself is not produced.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        float startedAt = float.NaN;
        public bool isPlaying => !float.IsNaN(startedAt) && clip != null && Time.time >= startedAt - 1e-5f && (loop || Time.time < startedAt + clip.length);
        public void Play() => startedAt = Time.time;
        public void Stop() => startedAt = float.NaN;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>With a zero direction: the first enabled box collider that holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and only enabled box colliders that hold the origin are
            // hit, while Unity casts along the direction against every 2D collider type.
            foreach (var box in World.AllComponents().OfType<BoxCollider2D>().Reverse())
            {
                if (!box.enabled) continue;
                var p = box.transform.InverseTransformPoint(origin);
                if (Math.Abs(p.x - box.offset.x) <= box.size.x / 2 && Math.Abs(p.y - box.offset.y) <= box.size.y / 2)
                    return new RaycastHit2D { collider = box };
            }
            return new RaycastHit2D();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>
        /// Mass is ignored and Force mode scales by Time.deltaTime, while Unity divides by mass and
        /// applies Force over the physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity = velocity + force * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        internal void Step(float dt)
        {
            velocity = velocity + Physics2D.gravity * gravityScale * dt;
            transform.position = transform.position + (Vector3)(velocity * dt);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : MonoBehaviour
    {
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        void Awake() { if (playOnAwake) isPlaying = true; }
        public void Play() => isPlaying = true;
    }

    /// <summary>Records the state it was asked to cross-fade to.</summary>
    public class Animator : Behaviour
    {
        public string currentState;
        public void CrossFade(string stateName, float transitionDuration)
        {
            // The transition duration is ignored and the state changes at once, while Unity blends
            // into the new state over that time.
            currentState = stateName;
        }
    }

    /// <summary>A real HTTP GET; the setting http_proxy points it at a proxy.</summary>
    public class WWW
    {
        readonly Task task;
        public string url { get; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public bool isDone => task.IsCompleted;

        public WWW(string url)
        {
            this.url = url;
            task = Get();
        }
        async Task Get()
        {
            try
            {
                var proxy = Environment.GetEnvironmentVariable("http_proxy");
                var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                using (var response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
    }
}
