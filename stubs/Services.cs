/*
 * Stand-in for the engine services the scripts call: time, input, logging, saved preferences,
 * resources, scenes, audio, rendering state, the screen and web requests. Each keeps the state the
 * scripts read back; the host sets the settings (paths, clip of time per frame, download base URL).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// The host sets a fixed step here and timeScale is not applied. Unity's deltaTime is the
		/// measured frame time scaled by timeScale.
		/// </summary>
		public static float deltaTime { get { return Engine.StepSeconds; } }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, F2, JoystickButton0, JoystickButton7, JoystickButton16, Joystick1Button0 }

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		/// <summary>The key is down (and held) for the next frame, then up for the frame after.</summary>
		public static void Press(KeyCode key) { down.Add(key); }
		internal static void NextFrame() { up = down; down = new HashSet<KeyCode>(); }
		internal static void Clear() { down.Clear(); up.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// This matches GetKeyDown, so a key counts as held only in the one frame after Press. In
		/// Unity, GetKey stays true for every frame the key is down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>The default axes: arrows give -1 or 1 on "Horizontal" and "Vertical"; other axes are idle.</summary>
		public static float GetAxis(string axisName)
		{
			// The value jumps straight to -1, 0 or 1. Unity's keyboard axes ramp toward these
			// values through their sensitivity and gravity settings.
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("[log] " + message); }
		public static void LogWarning(object message) { Engine.Log("[warning] " + message); }
		public static void LogError(object message) { Engine.Log("[error] " + message); }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}

	/// <summary>Saved preferences, written to the file the host names (kept in memory without one).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		public static void UseFile(string file)
		{
			path = file;
			values = file != null && File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
				: new Dictionary<string, string>();
		}
		public static void Save() { if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(values)); }

		/// <summary>
		/// Each set writes the whole file straight away. Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, string typed) { values[key] = typed; Save(); }
		static string Get(string key, char type)
		{
			return values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;
		}
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class GUISkin : Object { }

	public static class Resources
	{
		/// <summary>The folder that holds the game's resource files (src/Resources).</summary>
		public static string Root = "Resources";
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Makes an asset (a prefab) loadable under a resource path.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (assets.TryGetValue(path, out Object asset)) return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			// Paths that are not registered can give only a TextAsset, read from the first file in
			// Root whose name matches with any extension. Unity's Resources.Load returns assets of
			// every type.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || string.IsNullOrEmpty(path)) return null;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		internal float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application
	{
		public static string dataPath = string.Empty;
		public static string streamingAssetsPath = string.Empty;
		public static string loadedLevelName { get { return Engine.levelName; } }
		/// <summary>Loads the named scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLoad(levelName); }
		public static void Quit() { Engine.Quit(); PlayerPrefs.Save(); }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float startedAt = -1f, pausedAt = -1f;

		public bool isPlaying
		{
			get { return clip != null && startedAt >= 0 && pausedAt < 0 && (loop || Time.time < startedAt + clip.length); }
		}
		public void Play() { startedAt = Time.time; pausedAt = -1f; }
		public void Pause() { if (isPlaying) pausedAt = Time.time; }
		public void UnPause() { if (pausedAt >= 0) { startedAt += Time.time - pausedAt; pausedAt = -1f; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
	}

	public class Renderer : Component
	{
		Material mMaterial;
		/// <summary>The renderer's own material, made on first use.</summary>
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		/// <summary>
		/// The size is a fixed 1920 × 1080 unless the host changes it. Unity reports the real
		/// resolution.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	/// <summary>Immediate-mode drawing: what OnGUI draws is kept as text for the host to print.</summary>
	public static class GUI
	{
		public static readonly List<string> Drawn = new List<string>();
		public static void Label(Rect position, string text) { Drawn.Add(text); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public enum FullScreenMovieControlMode { Full }
	public enum FullScreenMovieScalingMode { AspectFit }

	public static class Handheld
	{
		/// <summary>
		/// The movie is only printed and true is returned at once. Unity plays the movie full
		/// screen on handheld devices.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Engine.Log("[movie] " + path + " full screen, " + controlMode + " controls, " + scalingMode);
			return true;
		}
	}

	/// <summary>A web request, done when made: file:// reads the file, other URLs go over HTTP.</summary>
	public class WWW
	{
		/// <summary>When set, http(s) URLs keep their path and query but go to this base URL instead.</summary>
		public static string BaseUrl;
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get; private set; }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string error { get; private set; }

		/// <summary>
		/// The request finishes inside the constructor, and the BaseUrl redirect exists only in
		/// this stub. Unity's WWW runs in the background, and isDone stays false until the transfer
		/// ends.
		/// </summary>
		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring("file://".Length));
				else
				{
					if (!string.IsNullOrEmpty(BaseUrl)) url = BaseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
					using (HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult())
					{
						if (response.IsSuccessStatusCode) bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						else error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
			bytes = bytes ?? new byte[0];
			isDone = true;
		}

		/// <summary>
		/// Version is ignored and nothing is cached, so each call fetches again. Unity serves a
		/// cached copy whose version matches.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; }
		internal Scene(int buildIndex) { this.buildIndex = buildIndex; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(Engine.levelIndex); }
	}

	public static class SceneUtility
	{
		/// <summary>The path of the build list's scene at that index, whether it is loaded or not; empty past the list.</summary>
		public static string GetScenePathByBuildIndex(int buildIndex)
		{
			return buildIndex >= 0 && buildIndex < Engine.BuildList.Count ? "Assets/Scenes/" + Engine.BuildList[buildIndex] + ".unity" : string.Empty;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
