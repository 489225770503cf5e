// Part of the stand-in for the Unity engine: Time, Input, Screen, Application, Debug, Resources, yield instructions, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Simulated time: EngineHost.Step advances it, never the wall clock.</summary>
	public static class Time
	{
		static float s_timeScale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedUnscaledDeltaTime { get; internal set; }
		public static float timeScale { get => s_timeScale; set => s_timeScale = Math.Max(0f, value); }
		internal static void Reset()
		{
			time = unscaledTime = realtimeSinceStartup = 0; frameCount = 0; s_timeScale = 1f; fixedDeltaTime = 0.02f;
			deltaTime = smoothDeltaTime = unscaledDeltaTime = EngineHost.frameTime;
		}
	}

	public enum TouchPhase { Began, Moved, Ended }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	/// <summary>Mouse (button 0) and keys fed by EngineHost; touches are never present.</summary>
	public static class Input
	{
		internal static bool held, down, up, pendingDown, pendingUp;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		internal static void BeginFrame()
		{
			down = pendingDown; up = pendingUp; pendingDown = pendingUp = false;
			keys.Clear(); keys.UnionWith(pendingKeys); pendingKeys.Clear();
		}
		internal static void EndFrame() { down = up = false; keys.Clear(); }
		internal static void Reset() { held = down = up = pendingDown = pendingUp = false; keys.Clear(); pendingKeys.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 768;
		public static int height { get; internal set; } = 1360;
		/// <summary>
		/// fullscreen is ignored in this stub; only the stored width and height change.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum NetworkReachability { NotReachable = 0 }

	public static class Application
	{
		/// <summary>
		/// Fixed values: isEditor is true here even where Unity would report a player build, and
		/// internetReachability always says NotReachable.
		/// </summary>
		public static bool isEditor => true;
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
		/// <summary>GAME_DATA_DIR, or "save" under the current directory.</summary>
		public static string persistentDataPath
		{
			get { var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR"); return string.IsNullOrEmpty(d) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : d; }
		}
		/// <summary>Calls OnApplicationQuit on every script in the scene, then sets EngineHost.quitRequested.</summary>
		public static void Quit()
		{
			if (EngineHost.quitRequested) return;
			foreach (var mb in World.behaviours.ToArray())
				if (mb.m_awoken && !mb.m_destroyed && !mb.gameObject.IsAsset) World.Call(mb, "OnApplicationQuit");
			EngineHost.quitRequested = true;
		}
	}

	/// <summary>Writes through EngineHost.log; errors and exceptions are also kept in EngineHost.errors.</summary>
	public static class Debug
	{
		public static void Log(object message) => EngineHost.Write(message?.ToString() ?? "Null");
		public static void LogError(object message) => EngineHost.Error("Error: " + message);
		public static void LogException(Exception e) => EngineHost.Error("Exception: " + e);
	}

	/// <summary>Assets the host registered with EngineHost.RegisterResource.</summary>
	public static class Resources
	{
		public static Object Load(string path) => World.resources.TryGetValue(path, out var o) && o ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal object m_wait;
		internal int m_frame, m_eofFrame;
		internal float m_until;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;
		internal int m_frames;
		internal string m_scene;
		public bool isDone => m_isDone;
		public float progress => m_progress;
	}

	/// <summary>No network here: a request is done at once.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public string url { get; }
		/// <summary>
		/// Nothing is downloaded, so this is a blank 8×8 texture whatever the URL; Unity gives the
		/// image the request fetched.
		/// </summary>
		public Texture2D texture => new Texture2D(8, 8);
		public override bool keepWaiting => false;
		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Scenes are builders the host registered (EngineHost.RegisterScene).</summary>
	public static class SceneManager
	{
		/// <summary>Progress climbs 0.1 a frame to 0.9, then the scene switches at the end of a frame and isDone turns true.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName);
		static AsyncOperation Queue(string sceneName)
		{
			if (!World.scenes.ContainsKey(sceneName)) { Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings"); return null; }
			var op = new AsyncOperation { m_scene = sceneName };
			World.sceneOps.Add(op);
			return op;
		}
	}
}
