// Stand-in for the Unity engine's runtime services: Time, Input, Application, Screen, Cursor,
// PlayerPrefs, Debug, Resources, GUI, attributes, SceneManager and UnityEvent. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return EngineHost.time; } }
		public static int frameCount { get { return EngineHost.frameCount; } }
		public static float deltaTime { get { return EngineHost.inFixedStep ? fixedDeltaTime : EngineHost.deltaTime; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
		/// <summary>
		/// Fixed at 0.02 and read-only here, unlike Unity, where it defaults to 0.02 but can be
		/// set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return EngineHost.realtime; } }
		public static float timeSinceLevelLoad { get { return EngineHost.timeSinceLevelLoad; } }
		public static float timeScale { get { return EngineHost.timeScale; } set { EngineHost.timeScale = Math.Max(0f, value); } }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return EngineHost.currentKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.currentKeys.Contains(key) && !EngineHost.previousKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !EngineHost.currentKeys.Contains(key) && EngineHost.previousKeys.Contains(key); }
		/// <summary>The keys down this frame (for input plug-ins that listen for any key).</summary>
		public static IEnumerable<KeyCode> keysHeld { get { return EngineHost.currentKeys; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, LinuxPlayer = 13, PSM = 26 }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "data" : path);
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static SystemLanguage systemLanguage
		{
			get
			{
				var lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				if (lang.StartsWith("fr")) return SystemLanguage.French;
				if (lang.StartsWith("de")) return SystemLanguage.German;
				if (lang.StartsWith("it")) return SystemLanguage.Italian;
				if (lang.StartsWith("pt")) return SystemLanguage.Portuguese;
				if (lang.StartsWith("ru")) return SystemLanguage.Russian;
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				if (lang.StartsWith("en")) return SystemLanguage.English;
				return SystemLanguage.Unknown;
			}
		}
		public static void Quit() { EngineHost.quitRequested = true; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return EngineHost.buildScenes.Contains(levelName); }
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		/// <summary>
		/// Always 1920 by 1080 here, unlike Unity, which reports the display's real mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Cursor { public static bool visible { get; set; } = true; }

	public static class ScreenCapture
	{
		/// <summary>Nothing is drawn, so nothing is written; the path asked for is kept.</summary>
		public static string lastRequested { get; private set; }
		public static void CaptureScreenshot(string filename) { lastRequested = filename; }
	}

	/// <summary>Kept as JSON in playerprefs.json in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, string> Read()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}
		public static bool HasKey(string key) { return Read().ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Read().TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value)
		{
			var all = Read();
			all[key] = value;
			// Each SetString reads and rewrites the whole file at once, unlike Unity, which keeps
			// changes in memory until PlayerPrefs.Save or quit.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Resources/&lt;path&gt;.xml or .txt beside the game assembly, else null.</summary>
		public static T Load<T>(string path) where T : Object
		{
			// Any type other than TextAsset gives null here, unlike Unity, which loads prefabs,
			// textures and other asset types.
			if (typeof(T) != typeof(TextAsset)) return null;
			foreach (var ext in new[] { ".xml", ".txt" })
			{
				var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
			}
			return null;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never gives null here, unlike Unity, which returns null for a shader name it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
	}

	[Serializable]
	public class GUIStyle { }

	public static class GUI
	{
		/// <summary>Nothing is drawn; the last label is kept.</summary>
		public static string lastLabel { get; private set; }
		public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get { return buildIndex >= 0 && buildIndex < EngineHost.buildScenes.Count ? EngineHost.buildScenes[buildIndex] : ""; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { buildIndex = EngineHost.activeScene }; }
		/// <summary>Only the active scene is ever loaded.</summary>
		public static Scene GetSceneAt(int index)
		{
			if (index != 0) throw new ArgumentException("Index " + index + " is out of range: one scene is loaded.");
			return GetActiveScene();
		}
		public static void LoadScene(string sceneName) { EngineHost.RequestLoad(EngineHost.buildScenes.IndexOf(sceneName)); }
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestLoad(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestLoadAsync(EngineHost.buildScenes.IndexOf(sceneName)); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>Calls its listeners in the order they were added.</summary>
	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
}
