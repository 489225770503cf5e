// Part of the stand-in for the Unity engine: the host API that tests and the example use to build scenes and step frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Drives the simulated world. A frame (Step): input, Start for new scripts, FixedUpdate and rigid bodies
	/// for each fixed step the scaled time covers, Update, coroutines, LateUpdate, end-of-frame coroutines,
	/// Destroy, scene loads, then Time advances.
	/// </summary>
	public static class EngineHost
	{
		public static float frameTime = 1f / 60f;
		public static Action<string> log = Console.WriteLine;
		public static bool quitRequested;
		/// <summary>Every Debug.LogError / LogException message (also logged) since the last Reset.</summary>
		public static readonly List<string> errors = new List<string>();
		static double fixedAccumulator;

		internal static void Write(string message) => log?.Invoke(message);
		internal static void Error(string message) { errors.Add(message); Write(message); }

		/// <summary>Empty world: every object and asset destroyed (without callbacks), registrations, input and Time cleared.</summary>
		public static void Reset()
		{
			World.Clear();
			Input.Reset();
			Time.Reset();
			fixedAccumulator = 0;
			Screen.SetResolution(768, 1360, true);
			Random.InitState(0);
			RenderSettings.Reset();
			LightmapSettings.lightmaps = new LightmapData[0];
			Physics.gravity = new Vector3(0, -9.81f, 0);
			quitRequested = false;
			errors.Clear();
		}

		public static void RegisterScene(string name, Action builder) => World.scenes[name] = builder;

		/// <summary>Destroys scene objects not marked DontDestroyOnLoad, runs the builder; Awake/OnEnable after it returns, Start next frame.</summary>
		public static void LoadScene(string name) => World.LoadSceneNow(name);

		/// <summary>An asset root: no life cycle, not found by Find*, survives scene loads; its children are assets too.</summary>
		public static GameObject CreatePrefab(string name) => new GameObject(name) { m_assetRoot = true };

		public static void RegisterResource(string path, Object asset) => World.resources[path] = asset;

		/// <summary>The objects of the loaded scenes, active or not (no assets).</summary>
		public static IEnumerable<GameObject> SceneObjects() => World.SceneObjects();

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				World.inFrame = true;
				try { Frame(); } finally { World.inFrame = World.inEndOfFrame = false; }
			}
		}

		static void Frame()
		{
			Time.deltaTime = Time.smoothDeltaTime = frameTime * Time.timeScale;
			Time.unscaledDeltaTime = frameTime;
			Input.BeginFrame();
			World.RunStarts();

			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			Time.fixedUnscaledDeltaTime = Time.timeScale > 0 ? Time.fixedDeltaTime / Time.timeScale : 0;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				World.Broadcast("FixedUpdate");
				foreach (var rb in World.ActiveComponents<Rigidbody>().ToArray()) rb.Integrate(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			World.Broadcast("Update");
			World.RunCoroutines(false);
			World.Broadcast("LateUpdate");
			World.RunCoroutines(true);
			World.ProcessDestroys();
			World.RunSceneOps();
			Input.EndFrame();
			World.Compact();

			Time.time += Time.deltaTime;
			Time.unscaledTime += frameTime;
			Time.realtimeSinceStartup += frameTime;
			Time.frameCount++;
		}

		/// <summary>Button 0 goes down at a screen point (pixels, origin bottom-left): GetMouseButtonDown is true during the next frame.</summary>
		public static void MouseDown(Vector2 screen) { Input.mousePosition = screen; Input.held = true; Input.pendingDown = true; }
		public static void MouseMove(Vector2 screen) { Input.mousePosition = screen; }
		public static void MouseUp(Vector2 screen) { Input.mousePosition = screen; Input.held = false; Input.pendingUp = true; }
		/// <summary>GetKeyDown(key) and GetKey(key) are true during the next frame.</summary>
		public static void KeyDown(KeyCode key) => Input.pendingKeys.Add(key);

		/// <summary>OnMouseDown then OnMouseUpAsButton on the object's scripts, as a tap on its collider.</summary>
		public static void Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (var name in new[] { "OnMouseDown", "OnMouseUpAsButton" })
				foreach (var mb in go.m_components.OfType<MonoBehaviour>().ToArray())
					if (!mb.m_destroyed) World.Call(mb, name);
		}
	}
}
