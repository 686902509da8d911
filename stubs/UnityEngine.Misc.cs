// Stand-in for the Unity engine: time, input, logging, application, player prefs, GUI, camera, audio, renderers, web requests, attributes, events, UI text, scenes. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        static float scale = 1f;

        /// <summary>The frame's length in scaled time.</summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        internal static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }

        /// <summary>Draws nothing: there is no scene view.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Fixed at LinuxPlayer whatever the machine; Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool runInBackground { get; set; }
        /// <summary>
        /// A fixed value; Unity returns the application identifier set in the player settings.
        /// </summary>
        public static string identifier { get { return "com.example.game"; } }

        /// <summary>
        /// Only prints the URL to standard output; Unity opens it in the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>Ends the host's loop (Host.QuitRequested).</summary>
        public static void Quit() { Host.quit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed; Unity reports the current screen or window size in pixels.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        /// <summary>
        /// Only stored; on a device Unity uses this value to decide when the screen may dim.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        static string device;

        /// <summary>A hash of this machine's id (/etc/machine-id, else the host name).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (device == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    device = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                }
                return device;
            }
        }
    }

    public static class LayerMask
    {
        /// <summary>Unity's built-in layers and the game's "InGame" (8); -1 for any other name.</summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                // A fixed table; Unity reads layer names from the project's tag and layer
                // settings, so any other custom layer gives -1 here.
                case "InGame": return 8;
                default: return -1;
            }
        }
    }

    public enum KeyCode { Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        static bool held, wasHeld, willHold;

        /// <summary>Where the host put the pointer, in screen pixels.</summary>
        public static Vector3 mousePosition { get; private set; }

        /// <summary>Button 0 is the pointer the host holds: held from the frame after it pressed it.</summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        /// <summary>
        /// Only button 0 exists here; Unity also reports the secondary and middle buttons (1 and
        /// 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        internal static void Press(KeyCode key) { pressed.Add(key); }
        internal static void Point(Vector3 at, bool hold) { mousePosition = at; willHold = hold; }
        internal static void BeginFrame() { down = pressed; pressed = new HashSet<KeyCode>(); wasHeld = held; held = willHold; }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { pressed.Clear(); down.Clear(); held = wasHeld = willHold = false; }
    }

    /// <summary>Keys and values in the file named by PLAYER_PREFS_FILE (default ~/.unity-stub-prefs.txt),
    /// one "key=typed value" line each with \, =, newlines escaped; read on first use, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string Path
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE");
                return string.IsNullOrEmpty(path) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-stub-prefs.txt") : path;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, string>();
                if (File.Exists(Path))
                    foreach (string line in File.ReadAllLines(Path))
                    {
                        int eq = 0;
                        while (eq < line.Length && line[eq] != '=')
                            eq += line[eq] == '\\' ? 2 : 1;
                        if (eq < line.Length)
                            values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                    }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("=", "\\e").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        static void Set(string key, char type, string value)
        {
            Values[key] = type + value;
            Write();
        }

        static string Get(string key, char type)
        {
            return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
        }

        static void Write()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values)
                b.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path, b.ToString());
        }

        internal static void Drop() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Write();
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

        /// <summary>The default when the key is missing or holds another type, as in Unity.</summary>
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> lines = new List<string>();

        /// <summary>Puts the text on the text screen for this frame (Host.Screen shows it as "GUI: text").</summary>
        public static void Label(Rect position, string text, GUIStyle style = null) { lines.Add(text); }
    }

    /// <summary>Portrait 720 × 1280, like Screen; orthographic, looking along +z, orthographicSize half
    /// the height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float WorldPerPixel { get { return orthographicSize * 2f / pixelHeight; } }

        /// <summary>The screen point's z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Only the camera's position is used and its rotation is ignored, whereas Unity
            // applies the camera's full transform and projection.
            return transform.position + new Vector3((p.x - pixelWidth / 2f) * WorldPerPixel, (p.y - pixelHeight / 2f) * WorldPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(d.x / WorldPerPixel + pixelWidth / 2f, d.y / WorldPerPixel + pixelHeight / 2f, d.z);
        }

        /// <summary>From the camera's plane at that point, along +z.</summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }
    }

    public class AudioClip : Object { }

    /// <summary>Keeps its state and plays nothing; a clip never ends by itself.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }

        /// <summary>A one-shot ends at once: it doesn't change isPlaying.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
    }

    public class Renderer : Component
    {
        [SerializeField] Material mMaterial;

        public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] mPositions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            // Grows the array for a larger index; Unity keeps positionCount fixed and reports an
            // error for an index outside it.
            if (index >= mPositions.Length)
                Array.Resize(ref mPositions, index + 1);
            mPositions[index] = position;
        }
    }

    public class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            fields.Append(fields.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
    }

    /// <summary>There is no network here: a request ends at once with an error and empty text.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url, WWWForm form) { error = "No network in the stand-in: " + url; }

        public bool isDone { get { return true; } }
        public string text { get { return ""; } }
        public string error { get; }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly System.Collections.Generic.List<UnityAction> listeners = new System.Collections.Generic.List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] string mText = "";

        public string text { get { return mText; } set { mText = value ?? ""; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int index) { buildIndex = index; }

        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads the scene the host registered for that index at the end of the frame.</summary>
        public static void LoadSceneAsync(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }

        /// <summary>
        /// The mode is always Single here; Unity passes the mode the scene was loaded with.
        /// </summary>
        internal static void Loaded(int index) { sceneLoaded?.Invoke(new Scene(index), LoadSceneMode.Single); }
    }
}
