// Stand-in for the Unity engine (not Unity): time, input, saved preferences, resources, scene
// loading, HTTP, logging and the immediate-mode GUI, as the scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		internal static float unscaledDeltaTime;
		static float scale = 1;
		/// <summary>0 stops scaled time: deltaTime is 0 and WaitForSeconds does not end.</summary>
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * scale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = unscaledDeltaTime = 0;
			frameCount = 0;
			scale = 1;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }
	}

	/// <summary>What the host set for this frame.</summary>
	public static class Input
	{
		internal static Touch[] touches = new Touch[0];
		internal static bool mouseDown, mouseUp;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read as not held, unlike Unity,
		/// which reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseUp = false;
		}

		internal static void Reset()
		{
			EndFrame();
			touches = new Touch[0];
			mouseDown = false;
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}

	/// <summary>Kept in memory, written to EngineHost.PrefsFile by Save and read back from it on first use.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(EngineHost.PrefsFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(EngineHost.PrefsFile)) : new Store();
				return store;
			}
		}

		internal static void Forget() => store = null;

		public static int GetInt(string key) => Data.Ints.TryGetValue(key, out int v) ? v : 0;
		public static float GetFloat(string key) => Data.Floats.TryGetValue(key, out float v) ? v : 0;
		public static string GetString(string key) => Data.Strings.TryGetValue(key, out string v) ? v : "";
		public static void SetInt(string key, int value) => Data.Ints[key] = value;
		public static void SetString(string key, string value) => Data.Strings[key] = value;
		public static void DeleteAll() => store = new Store();
		public static void Save() => File.WriteAllText(EngineHost.PrefsFile, JsonSerializer.Serialize(Data));
	}

	public static class Resources
	{
		/// <summary>The asset the host registered under that path, else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = EngineHost.LoadResource(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>Loads run at the end of the frame through the scene builders the host registered.</summary>
	public static class Application
	{
		internal static readonly List<string> openedUrls = new List<string>();
		public static RuntimePlatform platform => EngineHost.Platform;
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => EngineHost.pendingLoads.Count > 0;

		public static void LoadLevel(string name) => Queue(name, false);
		public static AsyncOperation LoadLevelAsync(string name) => Queue(name, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Queue(name, true);
		/// <summary>Kept, not opened.</summary>
		public static void OpenURL(string url) => openedUrls.Add(url);

		static AsyncOperation Queue(string name, bool additive)
		{
			var op = new AsyncOperation();
			EngineHost.pendingLoads.Add((name, additive, op));
			return op;
		}
	}

	/// <summary>A real HTTP GET.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<(string text, string error)> request;

		public WWW(string url) { request = Get(url); }

		static async Task<(string, string)> Get(string url)
		{
			try
			{
				using HttpResponseMessage response = await client.GetAsync(url);
				string body = await response.Content.ReadAsStringAsync();
				return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
			}
			catch (Exception e)
			{
				return ("", e.Message);
			}
		}

		public bool isDone => request.IsCompleted;
		public string text => isDone ? request.Result.text : "";
		public string error => isDone ? request.Result.error : null;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Nothing is written unless the host sets LogToConsole, whereas Unity always logs the
			// message.
			if (EngineHost.LogToConsole) Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable numbers that change only when code assigns them, while Unity's
		/// are read-only and follow the real screen.
		/// </summary>
		public static int width = 960, height = 640;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class GUIUtility
	{
		public static int hotControl;
	}

	/// <summary>Answers the clicks and typing the host queued on a control's Rect.</summary>
	public static class GUI
	{
		internal static readonly List<Rect> clicks = new List<Rect>();
		internal static readonly Dictionary<Rect, string> typed = new Dictionary<Rect, string>();

		public static bool Button(Rect position, string text) => clicks.Remove(position);
		/// <summary>
		/// Draws nothing here, unlike Unity, which renders the text.
		/// </summary>
		public static void Label(Rect position, string text) { }

		public static string TextField(Rect position, string text, int maxLength)
		{
			if (!typed.Remove(position, out string input)) return text;
			return input.Length > maxLength ? input.Substring(0, maxLength) : input;
		}

		internal static void Reset()
		{
			clicks.Clear();
			typed.Clear();
			GUIUtility.hotControl = 0;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}
}

namespace UnityEngine.UI
{
	/// <summary>The namespace the CountdownTimer script imports; nothing of it is used.</summary>
	static class Namespace { }
}
