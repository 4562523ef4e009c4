// Stand-in for the player's services the scripts read: Time (a virtual clock advanced by the
// frame loop), Debug (printed and raised to Application.logMessageReceived), Application (a save
// folder the host sets; OpenURL and Quit print what they were asked), Screen, SystemInfo,
// Resources (assets the host registers by path) and PlayerPrefs (kept in a file in the save folder).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedDeltaTime { get { return EngineHost.FrameTime; } set { } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance (float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			unscaledDeltaTime = step;
			unscaledTime += step;
		}

		internal static void ResetClock ()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log (object message) { Write (LogType.Log, message); }
		public static void LogWarning (object message) { Write (LogType.Warning, message); }
		public static void LogError (object message) { Write (LogType.Error, message); }
		public static void LogFormat (string format, params object [] args) { Write (LogType.Log, string.Format (format, args)); }
		public static void LogException (Exception exception) { Write (LogType.Exception, exception); }
		public static void DrawLine (Vector3 start, Vector3 end, Color color = default (Color), float duration = 0f) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color = default (Color), float duration = 0f) { }

		static void Write (LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString ();
			Application.Report (text, type == LogType.Exception ? message.ToString () : "", type);
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public enum SystemLanguage { Korean = 23, English = 10, Indonesian = 20, Unknown = 42 }

	public static class Application
	{
		static string dataPath = Path.Combine (Path.GetTempPath (), "unity-player");

		public delegate void LogCallback (string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>Where every log line goes; the host and tests may replace it. Console by default.</summary>
		public static Action<string> LogWriter = Console.WriteLine;

		internal static void Report (string text, string stack, LogType type)
		{
			LogWriter?.Invoke (type == LogType.Log ? text : type + ": " + text);
			logMessageReceived?.Invoke (text, stack, type);
		}

		public static string persistentDataPath { get { Directory.CreateDirectory (dataPath); return dataPath; } }

		/// <summary>The host's save folder, made absolute as Unity's always is (the game builds file:// URLs on it).</summary>
		public static void SetPersistentDataPath (string path)
		{
			dataPath = Path.GetFullPath (path);
			PlayerPrefs.Reload ();
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static int targetFrameRate { get; set; } = 30;

		public static bool isPlaying { get { return true; } }

		public static bool isQuitting { get; internal set; }

		public static void OpenURL (string url) { Debug.Log ("Application.OpenURL: " + url); }

		public static void Quit ()
		{
			isQuitting = true;
			Debug.Log ("Application.Quit");
		}

		public static void CaptureScreenshot (string filename) { Debug.Log ("Application.CaptureScreenshot: " + filename); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		/// <summary>A device id kept in the save folder, made once per folder.</summary>
		public static string deviceUniqueIdentifier
		{
			get {
				string file = Path.Combine (Application.persistentDataPath, "device-id");
				if (!File.Exists (file)) File.WriteAllText (file, Guid.NewGuid ().ToString ("N"));
				return File.ReadAllText (file).Trim ();
			}
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		/// <summary>The host registers each asset the scripts load by path.</summary>
		public static void Register (string path, Object asset) { assets [path] = asset; }

		public static Object Load (string path)
		{
			Object found;
			return assets.TryGetValue (path, out found) ? found : null;
		}

		public static T Load<T> (string path) where T : Object { return Load (path) as T; }

		public static Object Load (string path, Type type)
		{
			Object found = Load (path);
			return found != null && type.IsInstanceOfType (found) ? found : null;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload () { values = null; }

		static Dictionary<string, object> Values
		{
			get {
				if (values == null)
					values = File.Exists (FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>> (File.ReadAllText (FilePath))
						: new Dictionary<string, object> ();
				return values;
			}
		}

		static void Set (string key, object value)
		{
			Values [key] = value;
			Save ();
		}

		public static void Save () { File.WriteAllText (FilePath, JsonConvert.SerializeObject (Values)); }

		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetFloat (string key, float value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value); }

		public static int GetInt (string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue (key, out v) && (v is long || v is int) ? Convert.ToInt32 (v) : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue (key, out v) && (v is double || v is float) ? Convert.ToSingle (v) : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey (string key) { return Values.ContainsKey (key); }

		public static void DeleteKey (string key)
		{
			Values.Remove (key);
			Save ();
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}
	}
}
