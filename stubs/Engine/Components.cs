// Stand-in for the game engine's built-in components and services: time, screen, touch input,
// camera, 2D colliders, animator, audio, particles, renderers, assets, curves, Resources,
// PlayerPrefs, Application, Debug, scene loading and the inspector attributes. Plain state only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches => Engine.touch.HasValue ? new[] { Engine.touch.Value } : new Touch[0];
        public static Touch GetTouch(int index) => touches[index];
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Orthographic: the screen's height in pixels spans twice orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) / unit, Screen.height / 2f + (p.y - c.y) / unit, p.z - c.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal bool Contains(Vector2 point, Vector2 margin)
        {
            var c = transform.position;
            var s = transform.lossyScale;
            float hx = Math.Abs(size.x * s.x) / 2 + margin.x, hy = Math.Abs(size.y * s.y) / 2 + margin.y;
            return Math.Abs(point.x - c.x) <= hx && Math.Abs(point.y - c.y) <= hy;
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            var s = other.transform.lossyScale;
            return Contains(other.transform.position, new Vector2(Math.Abs(other.size.x * s.x) / 2, Math.Abs(other.size.y * s.y) / 2));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: every enabled collider that holds the point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>())
                .Where(c => c.enabled && c.Contains(origin, Vector2.zero)).Select(c => new RaycastHit2D { collider = c }).ToArray();
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float length;
        public float normalizedTime;
        public bool IsName(string stateName) => name == stateName;
    }

    /// <summary>The state is that of the first true bool that names one, else "idle"; time runs with speed.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public float stateLength = 1f;
        List<string> bools = new List<string>();
        List<string> states = new List<string>();
        string exitState, exitTo;
        [NonSerialized] Dictionary<string, bool> values = new Dictionary<string, bool>();
        [NonSerialized] string state = "idle";
        [NonSerialized] float stateTime;

        public int parameterCount => bools.Count;
        public void AddBool(string name, string stateName = null)
        {
            bools.Add(name);
            states.Add(stateName);
        }
        /// <summary>The one transition on exit time: once stateName has played to its end, the
        /// animator goes on into nextState whatever the bools say.</summary>
        public void AddExit(string stateName, string nextState)
        {
            exitState = stateName;
            exitTo = nextState;
        }
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { name = state, length = stateLength, normalizedTime = stateTime / stateLength };

        internal override void Tick(float deltaTime)
        {
            var next = "idle";
            if (state == exitState) next = stateTime < stateLength ? state : exitTo;
            else for (int i = bools.Count - 1; i >= 0; i--)
                if (states[i] != null && GetBool(bools[i])) next = states[i];
            if (next != state) { state = next; stateTime = 0; }
            else stateTime += deltaTime * speed;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        [NonSerialized] public bool isPlaying;
        /// <summary>
        /// Only the flag changes and no sound plays; PlayDelayed ignores its delay, while Unity
        /// starts the clip once the delay has passed.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayDelayed(float delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material instance;
        public Material material
        {
            get => instance ?? (instance = new Material { name = "Default-Material (Instance)" });
            set => instance = value;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite keeps this fixed one-unit box at the origin, whereas Unity derives a
        /// sprite's bounds from its rect, pivot and pixels per unit.
        /// </summary>
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode;
    }

    /// <summary>Alive for its duration after it starts, or always when it loops.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public float startSize = 1f;
        public MinMaxGradient startColor;
        [NonSerialized] float age;

        public MainModule main => new MainModule(this);
        /// <summary>
        /// Clear does nothing here; Unity's removes every live particle.
        /// </summary>
        public void Clear() { }
        /// <summary>
        /// Age only grows and is never reset, so a non-looping system dies once and stays dead;
        /// Unity's IsAlive depends on whether it still emits or has living particles.
        /// </summary>
        public bool IsAlive() => loop || age < duration;
        internal override void Tick(float deltaTime) => age += deltaTime;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AnimationClip : Object { }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Linear between its keys, flat outside them.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>
        /// Unity interpolates between keys with their tangents, not in straight lines, so eased
        /// curves give other values here.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0) };
        GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0) };
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
        public Color Evaluate(float t)
        {
            var color = Between(colorKeys.Select(k => (k.time, k.color)).ToArray(), t);
            color.a = new AnimationCurve(alphaKeys.Select(k => new Keyframe(k.time, k.alpha)).ToArray()).Evaluate(t);
            return color;
        }
        static Color Between((float time, Color color)[] keys, float t)
        {
            if (t <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Color.Lerp(keys[i - 1].color, keys[i].color, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].color;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitWhile
    {
        internal Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>Prefabs and shared assets registered by the host; text files from the game's
    /// Resources folder; blank placeholder sprites, clips and materials named after their path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;
        internal static void Clear() => assets.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset))
                return asset;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                // Only .xml, .txt and .json files are looked for; Unity also loads text assets
                // with other extensions such as .bytes and .csv.
                var file = new[] { ".xml", ".txt", ".json" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
                if (file != null)
                    return assets[path] = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            // For these types a blank object is made and cached for any path, so such loads never
            // fail, whereas Unity returns null when nothing is at the path.
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Audio.AudioMixer))
            {
                var placeholder = (Object)Activator.CreateInstance(type);
                placeholder.name = path.Split('/').Last();
                return assets[path] = placeholder;
            }
            return null;
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string File_ => Path.Combine(Application.persistentDataPath, "prefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != File_)
                {
                    loadedFrom = File_;
                    values = File.Exists(File_)
                        ? File.ReadAllLines(File_).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value.Replace('\t', ' ').Replace('\n', ' ');
            // Each set rewrites the whole file, and tabs and line breaks in values become spaces;
            // Unity keeps values as given and writes to disk on quit or on PlayerPrefs.Save.
            File.WriteAllLines(File_, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        /// <summary>./save under the working directory unless set (tests set their own folder).</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
        /// <summary>
        /// Always Linux here; Unity reports the platform the player really runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// The URL is only logged; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("OpenURL: " + url);
    }

    public static class SystemInfo
    {
        /// <summary>This machine's id; settable so a test can play another device.</summary>
        public static string deviceUniqueIdentifier { get; set; } =
            File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void LogWarning(object message) => Engine.Log("Warning: " + message);
        public static void LogError(object message) => Engine.Log("Error: " + message);
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [System.NonSerialized] System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
        /// <summary>
        /// Both always return true, and GetFloat gives 0 for a name never set; Unity's return false
        /// when the mixer exposes no parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) { floats.TryGetValue(name, out value); return true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    public static class SceneManager
    {
        /// <summary>The named scene is swapped in at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.LoadSceneLater(sceneName);
            return new AsyncOperation();
        }
    }
}
