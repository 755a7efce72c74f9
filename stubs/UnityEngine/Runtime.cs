// Stand-in for the Unity engine's static services: Time, Random, Application, Screen, Input, PlayerPrefs,
// Debug, Resources, Handheld, GUI/GUILayout, Android bridge and attributes. Plain; the host sets what a
// device would report (screen size, platform, network, touches, GUI clicks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static double clock, unscaledClock;
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get { return (float)clock; } }
		public static float unscaledTime { get { return (float)unscaledClock; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledClock += dt;
			deltaTime = dt * timeScale;
			clock += deltaTime;
		}
		internal static void Reset() { clock = unscaledClock = 0; deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>An int in [min, max), or min when the range is empty.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }

	public static class Application
	{
		static string dataFolder = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
		/// <summary>The setting PERSISTENT_DATA_PATH, else a folder in the temp directory; the host may set it.</summary>
		public static string persistentDataPath
		{
			get { return dataFolder ?? Path.Combine(Path.GetTempPath(), "unity-persistent"); }
			set { dataFolder = value; PlayerPrefs.Reload(); }
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> openedURLs = new List<string>();
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name).frame = -1; }
		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.RequestLoad(levelName); }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1920, height = 1080, sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	/// <summary>Input the host hands in: the touches of the current frame and the mouse position.</summary>
	public static class Input
	{
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	/// <summary>Preferences kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return prefs;
			}
		}
		internal static void Reload() { prefs = null; }
		static void Set(string key, object value)
		{
			Prefs[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			return Prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return Prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
	}

	public static class Debug
	{
		/// <summary>Set false by a host that wants a quiet console.</summary>
		public static bool enabled = Environment.GetEnvironmentVariable("UNITY_LOG") != "0";
		public static void Log(object message) { if (enabled) Console.WriteLine(message); }
	}

	/// <summary>Resources.Load from a registry the host fills (prefabs, text assets).</summary>
	public static class Resources
	{
		public static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return registry.TryGetValue(path, out o) ? o : null; }
	}

	public enum FullScreenMovieControlMode { CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { AspectFit, AspectFill }

	/// <summary>Plays no movie: it records the last one asked for.</summary>
	public static class Handheld
	{
		public static string lastMovie;
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			lastMovie = path;
			Debug.Log("Movie " + path);
			return true;
		}
	}

	/// <summary>Immediate-mode buttons: one returns true in the OnGUI pass after the host queued a click on its text.</summary>
	public static class GUI
	{
		internal static readonly List<string> clicks = new List<string>();
		public static void Click(string text) { clicks.Add(text); }
		public static bool Button(Rect position, string text) { return clicks.Remove(text); }
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return GUI.clicks.Remove(text); }
	}

	/// <summary>No Java here: a call is recorded in calls as the Java name, the method and its arguments.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> calls = new List<string>();
		protected string javaName;
		public void Call(string methodName, params object[] args) { calls.Add(javaName + "." + methodName + "(" + string.Join(", ", args) + ")"); }
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			FieldType value = (FieldType)Activator.CreateInstance(typeof(FieldType));
			AndroidJavaObject field = value as AndroidJavaObject;
			if (field != null) field.javaName = javaName + "." + fieldName;
			return value;
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { javaName = className; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
