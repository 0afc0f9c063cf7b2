// Stand-in for the Unity 4 engine (not Unity itself): time, input, random, stored preferences,
// resources, the log, screen and quality settings, application and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The fixed game time of one frame, in seconds.</summary>
		public const float step = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		/// <summary>
		/// Advances by the fixed 0.02 s step each frame whatever timeScale is, unlike Unity, where
		/// it follows the wall clock.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Always one fixed step scaled by timeScale in this stub, so a scale of 1 gives 0.02 s and
		/// 0 gives 0; Unity measures the real length of the last frame instead.
		/// </summary>
		public static float deltaTime { get { return step * timeScale; } }
		/// <summary>
		/// Fixed and not settable here, unlike Unity, where fixedDeltaTime can be assigned.
		/// </summary>
		public static float fixedDeltaTime { get { return step; } }
		internal static bool inFixedStep;

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset() { timeScale = 1f; time = 0; realtimeSinceStartup = 0; frameCount = 0; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftAlt = 308
	}

	public static class Input
	{
		private static HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();
		private static HashSet<int> mouse = new HashSet<int>(), wasMouse = new HashSet<int>();
		private static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool anyKey { get { return held.Count > 0 || mouse.Count > 0; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !wasHeld.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && wasHeld.Contains(key); }
		public static bool GetMouseButton(int button) { return mouse.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return mouse.Contains(button) && !wasMouse.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !mouse.Contains(button) && wasMouse.Contains(button); }
		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws for an axis
		/// name not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		// The host's side: the state of the devices for the coming frames.
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool down) { if (down) mouse.Add(button); else mouse.Remove(button); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void EndFrame() { wasHeld = new HashSet<KeyCode>(held); wasMouse = new HashSet<int>(mouse); }
		internal static void Reset() { held.Clear(); wasHeld.Clear(); mouse.Clear(); wasMouse.Clear(); axes.Clear(); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run repeats unless InitState is called, unlike Unity, which
		/// seeds its generator differently on each start.
		/// </summary>
		private static System.Random generator = new System.Random(0);
		/// <summary>Seeds the generator, so a run repeats.</summary>
		public static void InitState(int seed) { generator = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	/// <summary>Kept in a JSON file whose path comes from the PLAYERPREFS_FILE setting (or
	/// FilePath), written on each change.</summary>
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store store;
		private static string filePath;

		public static string FilePath
		{
			get { return filePath ?? (filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"); }
			set { filePath = value; store = null; }
		}

		private static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? System.Text.Json.JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		private static void Save() { File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Data)); }

		public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
		public static void DeleteAll() { store = new Store(); Save(); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.txt beside the program; null when missing.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}

	public static class Debug
	{
		/// <summary>Every error logged since the engine was reset.</summary>
		public static readonly List<string> errors = new List<string>();

		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message)
		{
			errors.Add(Convert.ToString(message));
			Console.WriteLine("ERROR: " + message);
		}

		public static void LogException(Exception exception) { LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
	}

	public struct Resolution
	{
		public int width, height;
		public Resolution(int width, int height) { this.width = width; this.height = height; }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool showCursor = true;

		/// <summary>
		/// A fixed list in this stub, whereas Unity lists the modes the display supports.
		/// </summary>
		public static Resolution[] resolutions { get; } =
		{
			new Resolution(640, 480), new Resolution(800, 600), new Resolution(1024, 768), new Resolution(1152, 864),
			new Resolution(1280, 720), new Resolution(1280, 800), new Resolution(1366, 768), new Resolution(1600, 900), new Resolution(1920, 1080)
		};

		public static Resolution currentResolution { get { return new Resolution(width, height); } }

		/// <summary>Kept for the next start, as the engine keeps it among the preferences.</summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			// The fullscreen argument is ignored in this stub, while Unity switches the display
			// mode with it.
			width = w;
			height = h;
			PlayerPrefs.SetInt("Screenmanager Resolution Width", w);
			PlayerPrefs.SetInt("Screenmanager Resolution Height", h);
		}

		internal static void Reset()
		{
			width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1280);
			height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 720);
			showCursor = true;
		}
	}

	public static class QualitySettings
	{
		/// <summary>
		/// Fixed names here; Unity reads them from the project's quality settings.
		/// </summary>
		public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		/// <summary>Kept for the next start, as the engine keeps it among the preferences.</summary>
		public static int GetQualityLevel() { return PlayerPrefs.GetInt("UnityGraphicsQuality", 3); }
		public static void SetQualityLevel(int index) { PlayerPrefs.SetInt("UnityGraphicsQuality", Mathf.Clamp(index, 0, names.Length - 1)); }
		public static void IncreaseLevel() { SetQualityLevel(GetQualityLevel() + 1); }
		public static void DecreaseLevel() { SetQualityLevel(GetQualityLevel() - 1); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		/// <summary>Set by Quit; the host ends the program.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>Takes effect at the end of the frame, through the host's scene loader.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { quitRequested = true; }
	}

	/// <summary>Draws nothing: it records the labels of each frame, and a button the host clicked
	/// returns true once.</summary>
	public static class GUI
	{
		private static List<string> current = new List<string>();
		private static string pendingClick;
		private static int pendingOccurrence;
		private static int seen;

		/// <summary>The labels of the last frame's buttons and boxes.</summary>
		public static List<string> labels { get; private set; } = new List<string>();

		public static void Click(string label, int occurrence = 1) { pendingClick = label; pendingOccurrence = occurrence; }

		public static bool Button(Rect position, string text)
		{
			current.Add(text);
			if (text != pendingClick || ++seen < pendingOccurrence) return false;
			pendingClick = null;
			return true;
		}

		public static void Box(Rect position, string text) { current.Add(text); }

		internal static void BeginFrame() { current = new List<string>(); seen = 0; }
		internal static void EndFrame() { labels = current; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	/// <summary>There is no collision world: a ray finds nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct LayerMask
	{
		private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Hero", "Ground", "IgnoreCollision" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type requiredType;
		public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class HideInInspector : Attribute { }
}
