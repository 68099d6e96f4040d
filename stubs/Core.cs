// Stand-in for Unity's static services (not Unity's code): Time, Debug, PlayerPrefs (in memory),
// Input (what the host pressed and touched), Application, scenes, quality, Resources, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time { get { return (float)now; } }
		internal static void Advance(float seconds) { deltaTime = seconds * timeScale; now += deltaTime; }
		internal static void Reset() { now = 0; timeScale = 1; deltaTime = 0; }
	}

	public static class Debug
	{
		/// <summary>Every error logged since the last reset, for the host and tests to read.</summary>
		public static readonly List<string> errors = new List<string>();
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		/// <summary>Kept whole; printed once per distinct first line, as the editor's collapsed console shows it.</summary>
		public static void LogError(object message)
		{
			string line = (message + "").Split('\n')[0];
			if (!errors.Any(e => e.Split('\n')[0] == line)) Console.WriteLine("Error: " + line);
			errors.Add(message + "");
		}
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim() + "\n" + e.StackTrace); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
		static T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>All saved keys and values, for the host's prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() { return values.ToList(); }
	}

	public enum KeyCode { None, Escape, Space, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];
		/// <summary>The host presses a key for the next frame.</summary>
		public static void Press(KeyCode key) { pressed.Add(key); }
		/// <summary>The host puts fingers on the screen until it lifts them with an empty call.</summary>
		public static void SetTouches(params Touch[] current) { touches = current; }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		internal static void EndFrame() { pressed.Clear(); }
		internal static void Clear() { pressed.Clear(); touches = new Touch[0]; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>What the scripts asked of the platform, kept for the host to show.</summary>
		public static bool quitRequested;
		public static string openedURL;
		public static int loadedLevel { get { return Player.sceneIndex; } }
		public static string loadedLevelName { get { return Player.sceneName; } }
		public static void LoadLevel(string name) { Player.pendingScene = name; }
		public static void LoadLevel(int index) { Player.pendingScene = Player.SceneName(index); }
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURL = url; }
		internal static void Reset() { quitRequested = false; openedURL = null; }
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>The host registers an asset under the path the scripts load it by.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path, Type type)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}
		internal static void Clear() { assets.Clear(); }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get { return Player.sceneIndex; } }
		public string name { get { return Player.sceneName; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
	}
}
