// Part of the stand-in for the Unity engine: camera projection, renderers, materials, textures, sprites, animator, audio (no device, no renderer).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Looks along its +Z; screen origin bottom-left; screen/viewport z is the distance along forward.</summary>
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public float aspect => (float)pixelWidth / pixelHeight;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		/// <summary>The first active, enabled camera tagged "MainCamera".</summary>
		public static Camera main => World.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		void HalfSize(float z, out float hw, out float hh)
		{
			hh = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			hw = hh * aspect;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			HalfSize(v.z, out var hw, out var hh);
			return new Vector3((v.x / hw + 1f) * 0.5f, (v.y / hh + 1f) * 0.5f, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			HalfSize(v.z, out var hw, out var hh);
			return transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
		public Ray ViewportPointToRay(Vector3 v)
		{
			var near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_materials = new Material[0];
		bool m_instanced;
		public Material sharedMaterial
		{
			get => m_materials.Length > 0 ? m_materials[0] : null;
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; m_instanced = false; }
		}
		public Material[] sharedMaterials { get => (Material[])m_materials.Clone(); set { m_materials = (Material[])(value ?? new Material[0]).Clone(); m_instanced = false; } }
		/// <summary>Like Unity: the first read makes this renderer its own copy of the shared materials.</summary>
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; m_instanced = true; }
		}
		public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; m_instanced = true; } }
		void Instance()
		{
			if (m_instanced) return;
			m_instanced = true;
			for (int i = 0; i < m_materials.Length; i++) if (m_materials[i] != null) m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public bool emitting = true;
		public int clearCount;
		public void Clear() { clearCount++; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	/// <summary>Properties are kept by name; colours read back white when never set.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}
		internal override Object CloneAsset() => new Material(this);
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
		public void SetTexture(string name, Texture value) => textures[name] = value;
		public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>No animation runs; CrossFade/Play record the state in currentState.</summary>
	public class Animator : Behaviour
	{
		public string currentState;
		public float lastTransitionDuration;
		public void CrossFade(string stateName, float transitionDuration) => CrossFade(stateName, transitionDuration, -1);
		public void CrossFade(string stateName, float transitionDuration, int layer) { currentState = stateName; lastTransitionDuration = transitionDuration; }
		public void Play(string stateName) => Play(stateName, -1);
		public void Play(string stateName, int layer) { currentState = stateName; lastTransitionDuration = 0; }
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor;
		public static Material skybox;
		internal static void Reset() { ambientSkyColor = ambientEquatorColor = ambientGroundColor = Color.black; skybox = null; }
	}
	public sealed class LightmapData
	{
		public Texture2D lightmapColor, lightmapDir;
	}
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}
	/// <summary>No audio device: what is played is recorded in EngineHost.sounds.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { if (clip != null) { isPlaying = true; EngineHost.sounds.Add(clip.name); } }
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) EngineHost.sounds.Add(c.name); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { if (c != null) EngineHost.sounds.Add(c.name); }
	}
}
