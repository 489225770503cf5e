// Part of the stand-in for the Unity engine: camera projection, renderers, materials, textures, sprites, animator, audio (no device, no renderer).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Looks along its +Z; screen origin bottom-left; screen/viewport z is the distance along forward.</summary>
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float aspect => (float)pixelWidth / pixelHeight;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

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
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_materials = new Material[0];
		public Material sharedMaterial
		{
			get => m_materials.Length > 0 ? m_materials[0] : null;
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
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
	}

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader here, so the result is never null; Unity returns null for
		/// a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	/// <summary>Properties are kept by name; colours read back white when never set.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
		}
		internal override Object CloneAsset() => new Material(this);
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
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
		/// <summary>
		/// pixelsPerUnit is ignored here, while Unity uses it to size the sprite in world units.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>No animation runs; CrossFade records the state in currentState.</summary>
	public class Animator : Behaviour
	{
		public string currentState;
		public void CrossFade(string stateName, float transitionDuration) => CrossFade(stateName, transitionDuration, -1);
		public void CrossFade(string stateName, float transitionDuration, int layer) { currentState = stateName; }
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor;
		public static Material skybox;
		internal static void Reset() { ambientSkyColor = ambientEquatorColor = ambientGroundColor = Color.black; skybox = null; }
	}
	public sealed class LightmapData
	{
		public Texture2D lightmapColor;
	}
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
	}
	/// <summary>No audio device: nothing is played.</summary>
	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Empty here; Unity creates a temporary object that plays the clip at the position and
		/// then removes itself.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
	}
}
