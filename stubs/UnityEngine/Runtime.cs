// Stand-in for the game engine (UnityEngine): time, input, screen, application, saved preferences, logging and
// resources. Input is fed by the host (the start or a test) frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Returns deltaTime unchanged here, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		const float FRAME = 1f / 60f;

		internal static void Reset() { timeScale = 1f; deltaTime = 0f; time = 0f; }
		internal static void Advance() {
			// Every frame lasts exactly 1/60 s times timeScale here, unlike Unity, which measures
			// the real time between frames; targetFrameRate has no effect on it.
			deltaTime = FRAME * timeScale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape }

	/// <summary>Touches, mouse and keys of this frame, as the host feeds them.</summary>
	public static class Input
	{
		static List<Touch> touchList = new List<Touch>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool[] held = new bool[3], down = new bool[3], up = new bool[3];

		public static Vector3 mousePosition;
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetMouseButton(int b) { return held[b]; }
		public static bool GetMouseButtonDown(int b) { return down[b]; }
		public static bool GetMouseButtonUp(int b) { return up[b]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>Host: a touch and the matching mouse button 0 event for the next frame.</summary>
		public static void Feed(TouchPhase phase, float x, float y, int fingerId = 0) {
			Vector2 pos = new Vector2(x, y);
			touchList.RemoveAll(t => t.fingerId == fingerId);
			touchList.Add(new Touch { fingerId = fingerId, position = pos, phase = phase });
			mousePosition = new Vector3(x, y, 0);
			if (phase == TouchPhase.Began) { down[0] = true; held[0] = true; }
			if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) { up[0] = true; held[0] = false; }
		}
		/// <summary>Host: a key pressed in the next frame.</summary>
		public static void FeedKey(KeyCode key) { keysDown.Add(key); }

		internal static void Clear() { touchList.Clear(); keysDown.Clear(); held = new bool[3]; down = new bool[3]; up = new bool[3]; }
		internal static void EndFrame() {
			touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToList();
			keysDown.Clear();
			down = new bool[3];
			up = new bool[3];
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed, writable size here, unlike Unity, whose width and height are read-only and
		/// report the actual screen or window.
		/// </summary>
		public static int width = 1136;
		public static int height = 640;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Setting: GAME_OFFLINE=1 makes the network unreachable.</summary>
		public static NetworkReachability internetReachability = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1"
			? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate;

		/// <summary>The folder of saved data: the setting GAME_DATA_DIR, else save/ in the working folder.</summary>
		public static string persistentDataPath {
			get {
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		/// <summary>
		/// Only prints the address here, unlike Unity, which opens it in the browser or matching
		/// app.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { Console.WriteLine("[Quit]"); Host.Quit(); }
	}

	/// <summary>Saved preferences, kept as JSON in PlayerPrefs.json under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }

		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		static void Set(string key, string v) { Values[key] = v; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); int i; return v != null && int.TryParse(v, out i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key); float f; return v != null && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class SystemInfo
	{
		/// <summary>A local id: the machine's name.</summary>
		public static string deviceUniqueIdentifier { get { return "local-" + Environment.MachineName; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with that name here, unlike Unity, which returns null when
		/// no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
		public int renderQueue;
		public Shader shader;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { mainTexture = source.mainTexture; color = source.color; shader = source.shader; renderQueue = source.renderQueue; }
	}

	/// <summary>Data under src/Resources, copied beside the build as Resources/.</summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>A TextAsset for a file of that path; else a blank placeholder of the type (a prefab GameObject by default).</summary>
		public static Object Load(string path, Type type) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file != null && (type == null || type == typeof(TextAsset) || type == typeof(Object)))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			string key = path + "|" + type;
			Object o;
			if (loaded.TryGetValue(key, out o) && o) return o;
			string name = Path.GetFileName(path);
			if (type == null || type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name, false);
			else o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return loaded[key] = o;
		}
		public static void UnloadUnusedAssets() { }
	}
}
