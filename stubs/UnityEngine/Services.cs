// Stand-in for Unity's engine (UnityEngine): input, screen, camera, application, PlayerPrefs, Resources,
// WWW, IMGUI and logging, as the console host drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Input as the host sets it: keys by name and the first mouse button; one-frame flags clear after each frame.</summary>
    public static class Input
    {
        public static readonly HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
        public static bool GetKeyUp(string name) { return keysUp.Contains(name); }
        /// <summary>
        /// Only button 0 is modelled; buttons 1 and 2, which Unity reports, always read false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        internal static void EndFrame() { keysDown.Clear(); keysUp.Clear(); mouseDown = mouseUp = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes the host may set, not read from a display as in Unity.
        /// </summary>
        public static int width = 320, height = 480;
    }

    public static class Application
    {
        public static int targetFrameRate = 60;
        public static string temporaryCachePath { get { string p = Path.Combine(Path.GetTempPath(), "game-cache"); Directory.CreateDirectory(p); return p; } }
        public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        /// <summary>
        /// Only logs the URL; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them as they happen.</summary>
        public static Action<string> Sink = Console.WriteLine;
        public static void Log(object message) { Sink?.Invoke("[log] " + message); }
        public static void LogWarning(object message) { Sink?.Invoke("[warning] " + message); }
        public static void LogError(object message) { Sink?.Invoke("[error] " + message); }
    }

    /// <summary>PlayerPrefs kept in a file (PLAYERPREFS_FILE, default ./PlayerPrefs.txt): one "key\ttype\tvalue" line each.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        public static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string value = Uri.UnescapeDataString(p[2]);
                        prefs[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(value) : (object)value;
                    }
                return prefs;
            }
        }
        /// <summary>Forgets what is held in memory, so the next read loads the file again.</summary>
        public static void Reload() { prefs = null; }
        public static IEnumerable<KeyValuePair<string, object>> All { get { return Prefs.OrderBy(p => p.Key, StringComparer.Ordinal); } }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var p in Prefs)
            {
                sb.Append(Uri.EscapeDataString(p.Key)).Append('\t').Append(p.Value is int ? "i" : "s").Append('\t').Append(Uri.EscapeDataString(p.Value.ToString())).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    /// <summary>Resources.Load: a prefab or asset the host registered, else Resources/&lt;path&gt;.txt beside the assemblies.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { assets[path] = asset; }
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object found)) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return null;
        }
    }

    /// <summary>A real HTTP request through HttpClient (which honours http_proxy), done on a background task.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public bool isDone { get { return task.IsCompleted; } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (DictionaryEntry h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key.ToString());
                        request.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
                    }
            task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var response = await client.SendAsync(request))
                {
                    text = Encoding.UTF8.GetString(await response.Content.ReadAsByteArrayAsync());
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
    }

    public class NetworkPlayer
    {
        /// <summary>
        /// Always the loopback address here; Unity reports the machine's external address.
        /// </summary>
        public string externalIP { get { return "127.0.0.1"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get; } = new NetworkPlayer();
    }

    /// <summary>One IMGUI control drawn in the last OnGUI pass, as `show` prints it.</summary>
    public class GuiControl
    {
        public string Kind, Label;
        public override string ToString() { return Kind + " \"" + Label + "\""; }
    }

    /// <summary>Immediate-mode GUI: controls are recorded each pass; buttons and fields answer what the host set.</summary>
    public static class GUI
    {
        public static List<GuiControl> LastPass = new List<GuiControl>();
        static List<GuiControl> current = new List<GuiControl>();
        /// <summary>The label of the button to press in the next pass.</summary>
        public static string PendingButton;
        /// <summary>Text to put into the Nth text field (0-based) in the next pass.</summary>
        public static readonly Dictionary<int, string> PendingFields = new Dictionary<int, string>();
        static int fieldIndex;

        internal static void Reset() { LastPass.Clear(); current.Clear(); PendingButton = null; PendingFields.Clear(); }
        internal static void BeginPass() { current = new List<GuiControl>(); fieldIndex = 0; }
        internal static void EndPass() { LastPass = current; }
        internal static void Record(string kind, string label) { current.Add(new GuiControl { Kind = kind, Label = label }); }

        public static bool Button(Rect position, string text)
        {
            Record("button", text);
            if (PendingButton != text) return false;
            PendingButton = null;
            return true;
        }
        public static void Label(Rect position, string text) { Record("label", text); }
        public static string TextField(Rect position, string text) { return TextField(position, text, int.MaxValue); }
        public static string TextField(Rect position, string text, int maxLength) { return Field("field", text, maxLength, text); }
        public static string PasswordField(Rect position, string password, char maskChar)
        {
            return Field("password", password, int.MaxValue, new string(maskChar, (password ?? "").Length));
        }
        internal static string Field(string kind, string text, int maxLength, string shown)
        {
            int index = fieldIndex++;
            if (PendingFields.TryGetValue(index, out string typed))
            {
                PendingFields.Remove(index);
                text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
                shown = kind == "password" ? new string('*', text.Length) : text;
            }
            Record(kind + " " + index, shown ?? "");
            return text ?? "";
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// These do nothing, so GUILayout controls are recorded and buttons answer but nothing is
        /// arranged, unlike Unity's layout groups.
        /// </summary>
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Label(string text) { GUI.Record("label", text); }
        public static bool Button(string text) { return GUI.Button(new Rect(), text); }
    }

    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
