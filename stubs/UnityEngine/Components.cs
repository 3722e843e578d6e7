// Stand-in for the Unity engine: components that only hold their state for the host to read
// (cameras, lights, animators, audio, UI), assets, input, application settings, PlayerPrefs and
// scene loading. Plain replacement, not Unity's code; nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Setters only store values for the host or later reads to return, with no rendering, audio,
    /// asset database or UI events behind them, so Resources.Load, ScreenPointToRay, triggers and
    /// axes follow the simpler rules noted on them rather than Unity's systems.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object { public int width, height; }
    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; name = width + "x" + height; }
        /// <summary>Nothing is rendered, so there is nothing to free.</summary>
        public void Release() { }
    }
    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.json beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only a TextAsset can be loaded, and only from a .json file; any other type or a
            // missing file gives null, whereas Unity loads every asset type placed in a Resources
            // folder.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (typeof(T) == typeof(TextAsset) && File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
            return null;
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public float orthographicSize = 5;
        /// <summary>An orthographic ray through the screen point, along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // Every camera is treated as orthographic with the whole screen as its viewport, while
            // Unity casts a perspective ray unless the camera is set to orthographic and honours
            // the camera's viewport rect.
            float s = 2 * orthographicSize / Screen.height;
            Vector3 o = transform.position + transform.right * ((pos.x - Screen.width / 2f) * s) + transform.up * ((pos.y - Screen.height / 2f) * s);
            return new Ray(o, transform.forward);
        }
    }
    public class Light : Behaviour { public float intensity = 1; }
    public class Canvas : Behaviour { public int sortingOrder; }
    public class SpriteRenderer : Component { public Sprite sprite; }
    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
        /// <summary>
        /// A trigger stays true here until ResetTrigger, while Unity clears a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
    }
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("[audio] " + (clip ? clip.name : "null")); }
    }

    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    /// <summary>Settings from the environment: GAME_DATA (data folder), GAME_VERSION, GAME_DEVICE_ID.</summary>
    public static class Application
    {
        static string Env(string name, string fallback) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? fallback : v; }
        public static string dataPath
        {
            get { string p = Path.GetFullPath(Env("GAME_DATA", "data")); Directory.CreateDirectory(p); return p; }
        }
        public static string version { get { return Env("GAME_VERSION", "1.0.3"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = -1;
        public static void Quit() { Host.Quit(); }
        public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
        internal static string DeviceId { get { return Env("GAME_DEVICE_ID", "device-0001"); } }
    }
    public static class SystemInfo { public static string deviceUniqueIdentifier { get { return Application.DeviceId; } } }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        static int level;
        public static int vSyncCount;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    /// <summary>Kept in PlayerPrefs.json in Application.dataPath, written at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, int> Ints
        {
            get
            {
                if (ints == null) ints = File.Exists(FilePath) ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                return ints;
            }
        }
        public static void SetInt(string key, int value) { Ints[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { int v; return Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Ints.ContainsKey(key); }
        public static void Save() { File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(Ints)); }
        /// <summary>Forgets what was read, so the next call reads the file again (a new run).</summary>
        public static void Reload() { ints = null; }
    }

    public enum KeyCode
    {
        Backspace = 8, Escape = 27, Space = 32, BackQuote = 96,
        A = 97, D = 100, E = 101, I = 105, O = 111, P = 112, Q = 113, S = 115, U = 117, W = 119,
        KeypadEnter = 271, LeftShift = 304
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static int touchCount { get { return Host.TouchCount; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        /// <summary>
        /// No smoothing: the raw value comes back at once, while Unity's GetAxis eases keyboard
        /// axes toward the target by the axis sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        internal bool isDone;
        public float progress { get { return isDone ? 1f : 0.9f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; public string name; }

    public static class SceneManager
    {
        /// <summary>
        /// The name is built from the build index, not taken from the scene file as in Unity.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene, name = "Scene" + Host.activeScene }; }
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
        /// <summary>As in Unity, the load goes on in later frames: from the next frame on, progress stays 0.9 until allowSceneActivation; the scene is switched on the frame after.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            GameObject runner = new GameObject("SceneLoader");
            Object.DontDestroyOnLoad(runner);
            runner.AddComponent<Loader>().StartCoroutine(Loader.Wait(op, sceneBuildIndex, runner));
            return op;
        }
        class Loader : MonoBehaviour
        {
            internal static System.Collections.IEnumerator Wait(AsyncOperation op, int index, GameObject runner)
            {
                do yield return null; while (!op.allowSceneActivation);
                LoadScene(index);
                yield return null;
                op.isDone = true;
                Object.Destroy(runner);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public struct RaycastResult { public GameObject gameObject; }

    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position, delta, pressPosition;
        public RaycastResult pointerCurrentRaycast;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
    public class RawImage : Graphic { public Texture texture; }
    public class Text : Graphic
    {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
        public int fontSize = 14;
    }
    public class Selectable : Behaviour { }
    public class Button : Selectable { }
    public class InputField : Selectable
    {
        public enum ContentType { Standard, IntegerNumber, Password }
        string value = "";
        public ContentType contentType;
        public string text { get { return value; } set { this.value = value ?? ""; } }
    }
    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float v;
        public float value { get { return v; } set { v = Mathf.Clamp(value, minValue, maxValue); } }
    }
    public class Dropdown : Selectable
    {
        public List<string> options = new List<string>();
        public int value;
    }
}
