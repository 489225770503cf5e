// Part of the stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }

	/// <summary>Base of engine objects: a destroyed object compares equal to null and is false.</summary>
	public class Object
	{
		static int nextId;
		internal int m_id = ++nextId;
		internal bool m_destroyed;
		internal string m_name = "";

		public Object() { World.Register(this); }

		public virtual string name { get => m_name; set => m_name = value ?? ""; }
		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
		public override int GetHashCode() => m_id;
		public override string ToString() => $"{name} ({GetType().FullName})";

		/// <summary>A copy of a non-scene object (material, texture ...).</summary>
		internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c.m_id = ++nextId; World.Register(c); return c; }

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) World.QueueDestroy(obj, t); }
		/// <summary>
		/// For a child object this marks its root, so the whole hierarchy survives scene loads.
		/// Unity instead warns that DontDestroyOnLoad only works for root GameObjects.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (!IsNull(go)) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)World.Instantiate(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Instantiate(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)World.Instantiate(original, null, false, position, rotation);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => World.FindObjects(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => World.FindObjects(typeof(T)).Cast<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true, m_dontDestroy, m_assetRoot;
		Transform m_transform;
		/// <summary>
		/// Any string is accepted, unlike Unity, which throws when a GameObject's tag is set to a
		/// tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			m_name = name ?? "";
			World.gameObjects.Add(this);
			bool rect = components != null && components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
			m_transform = rect ? new RectTransform() : new Transform();
			m_transform.m_go = this;
			m_components.Add(m_transform);
			if (components != null)
				foreach (var t in components)
					if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform => m_transform;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => !m_destroyed && m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);
		internal bool IsAsset => m_transform.root.gameObject.m_assetRoot;

		public void SetActive(bool value)
		{
			if (m_active == value || m_destroyed) return;
			m_active = value;
			World.SyncHierarchy(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (m_destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (type == typeof(RectTransform) && !(m_transform is RectTransform)) { MakeRectTransform(); return m_transform; }
			if (typeof(Transform).IsAssignableFrom(type) || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{ Debug.LogError("AddComponent: cannot add " + type.Name); return null; }
			var c = World.CreateComponent(type, this);
			World.Serializer.Fill(c);
			if (c is MonoBehaviour mb) World.SyncComponent(mb);
			return c;
		}

		void MakeRectTransform()
		{
			var old = m_transform;
			var rt = new RectTransform { m_go = this, m_localPosition = old.m_localPosition, m_localRotation = old.m_localRotation, m_localScale = old.m_localScale, m_parent = old.m_parent };
			rt.m_children.AddRange(old.m_children);
			foreach (var ch in rt.m_children) ch.m_parent = rt;
			if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
			m_components[0] = rt;
			m_transform = rt;
			old.m_destroyed = true;
		}

		public T GetComponent<T>() { foreach (var c in m_components) if (c is T t) return t; return default; }
		public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(includeInactive).OfType<T>().ToArray();
		IEnumerable<Component> InChildren(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in m_components.ToArray()) yield return c;
			foreach (var ch in m_transform.m_children.ToArray())
				foreach (var c in ch.gameObject.InChildren(includeInactive)) yield return c;
		}

		public void SendMessage(string methodName) => World.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => World.SendMessage(this, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => World.SendMessage(this, methodName, value, true, options);

		public static GameObject Find(string name)
		{
			foreach (var go in World.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains('/'))
				{
					var path = name.TrimStart('/');
					if (go.transform.m_parent != null) continue;
					var i = path.IndexOf('/');
					if (go.name != path.Substring(0, i)) continue;
					var t = go.transform.Find(path.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				else if (go.name == name) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => World.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object
	{
		internal GameObject m_go;
		public GameObject gameObject => m_go;
		public Transform transform => m_go?.transform;
		public override string name { get => m_go != null ? m_go.name : m_name; set { if (m_go != null) m_go.name = value; else m_name = value; } }
		public string tag { get => m_go.tag; set => m_go.tag = value; }
		public T GetComponent<T>() => m_go.GetComponent<T>();
		public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>(false);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Scripts cannot read or change this flag, because the stub exposes no enabled property.
		/// Unity's Behaviour has a public enabled property.
		/// </summary>
		internal bool m_enabled = true;
	}

	/// <summary>Game scripts: the world calls Awake, OnEnable, Start, Update ... on them by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_onEnabled, m_started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			if (m_destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
				return null;
			}
			return World.StartCoroutine(this, routine);
		}
	}

	/// <summary>Position, rotation and scale relative to the parent; world values go through the parent chain.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
		public Quaternion localRotation { get => m_localRotation; set => m_localRotation = Quaternion.Normalize(value); }
		public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
		public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
			set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
			set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(m_localRotation) * (v - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public Transform parent { get => m_parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];
		public IEnumerator GetEnumerator() { for (int i = 0; i < m_children.Count; i++) yield return m_children[i]; }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_parent)) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: a transform cannot be parented under itself"); return; }
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			m_parent?.m_children.Remove(this);
			m_parent = p;
			p?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
			}
			World.SyncHierarchy(gameObject);
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part == "") continue;
				if (part == "..") { t = t.m_parent; if (t == null) return null; continue; }
				Transform hit = null;
				foreach (var c in t.m_children) if (c.name == part) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(Vector3 v, Space relativeTo) => position += relativeTo == Space.World ? v : TransformDirection(v);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	/// <summary>UI transform; the stand-in keeps anchoredPosition in localPosition.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => m_localPosition; set => m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
		public Vector3 anchoredPosition3D { get => m_localPosition; set => m_localPosition = value; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
