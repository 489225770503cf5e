// Part of the stand-in for the Unity engine: the world's state, life cycle, coroutines, Instantiate and the serializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Static, resettable state of the simulated world (EngineHost drives it).</summary>
	internal static class World
	{
		internal static HashSet<Object> all = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		internal static List<GameObject> gameObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static List<AsyncOperation> sceneOps = new List<AsyncOperation>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static bool inEndOfFrame, inFrame;
		static int deferDepth;
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> pendingSet = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);

		internal static void Register(Object o) => all.Add(o);

		internal static void Clear()
		{
			foreach (var o in all) o.m_destroyed = true;
			all.Clear(); gameObjects.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear();
			destroyQueue.Clear(); sceneOps.Clear(); scenes.Clear(); resources.Clear(); pending.Clear(); pendingSet.Clear();
			deferDepth = 0; inEndOfFrame = inFrame = false;
		}

		internal static IEnumerable<GameObject> SceneObjects() { foreach (var g in gameObjects.ToArray()) if (!g.m_destroyed && !g.IsAsset) yield return g; }
		internal static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (var c in go.transform.m_children.ToArray())
				foreach (var g in Hierarchy(c.gameObject)) yield return g;
		}
		internal static IEnumerable<T> ActiveComponents<T>() where T : Component
		{
			foreach (var g in SceneObjects()) if (g.activeInHierarchy) foreach (var c in g.m_components.ToArray()) if (c is T t && !c.m_destroyed) yield return t;
		}
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (var g in SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.m_components.ToArray()) if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
			}
		}

		// ---- life cycle ----
		internal static void BeginDefer() => deferDepth++;
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			deferDepth = 0;
			while (pending.Count > 0)
			{
				var list = pending.OrderBy(m => m.m_id).ToList();
				pending.Clear(); pendingSet.Clear();
				foreach (var m in list) SyncComponent(m);
			}
		}

		internal static Component CreateComponent(Type type, GameObject go)
		{
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			c.m_go = go;
			go.m_components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			return c;
		}

		internal static void SyncHierarchy(GameObject go)
		{
			foreach (var g in Hierarchy(go).ToArray())
				foreach (var c in g.m_components.ToArray())
					if (c is MonoBehaviour mb) SyncComponent(mb);
		}

		/// <summary>Brings a script's Awake/OnEnable/OnDisable state in line with its object's activity.</summary>
		internal static void SyncComponent(MonoBehaviour mb)
		{
			if (mb.m_destroyed) return;
			var go = mb.m_go;
			bool live = go.activeInHierarchy && !go.IsAsset;
			if (live && deferDepth > 0 && (!mb.m_awoken || (mb.m_enabled && !mb.m_onEnabled)))
			{
				if (pendingSet.Add(mb)) pending.Add(mb);
				return;
			}
			if (live && !mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
				if (mb.m_destroyed) return;
				live = go.activeInHierarchy && !go.IsAsset;
			}
			bool want = live && mb.m_enabled;
			if (want && !mb.m_onEnabled)
			{
				mb.m_onEnabled = true;
				if (!mb.m_started) startQueue.Add(mb);
				Call(mb, "OnEnable");
			}
			else if (!want && mb.m_onEnabled)
			{
				mb.m_onEnabled = false;
				Call(mb, "OnDisable");
			}
			if (!live) StopCoroutines(mb);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static MethodInfo[] Methods(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out var ms)) return ms;
			var list = new List<MethodInfo>();
			for (var b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component); b = b.BaseType)
				list.AddRange(b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
			return methodCache[(t, name)] = list.ToArray();
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			var m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			return m == null ? null : Invoke(mb, m, null);
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			if (go.activeInHierarchy)
				foreach (var c in go.m_components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
					var ms = Methods(mb.GetType(), name);
					var m1 = ms.FirstOrDefault(x => x.GetParameters().Length == 1);
					var m0 = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
					if (hasValue && m1 != null) { any = true; Invoke(mb, m1, new[] { value }); }
					else if (m0 != null) { any = true; Invoke(mb, m0, null); }
					else if (m1 != null) { any = true; var pt = m1.GetParameters()[0].ParameterType; Invoke(mb, m1, new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null }); }
				}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {name} has no receiver!");
			return any;
		}

		internal static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				var list = startQueue.ToArray();
				startQueue.Clear();
				foreach (var mb in list)
				{
					if (mb.m_started || !mb.m_onEnabled || mb.m_destroyed) continue;
					mb.m_started = true;
					if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
				}
			}
		}

		internal static void Broadcast(string name)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.m_started && mb.m_onEnabled && !mb.m_destroyed) Call(mb, name);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
		{
			var co = new Coroutine { m_owner = mb };
			co.m_stack.Push(e);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines) if (ReferenceEquals(c.m_owner, mb)) c.m_done = true; }

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				var top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_done = true; break; }
				if (co.m_done) break;
				if (!more) { co.m_stack.Pop(); if (co.m_stack.Count == 0) co.m_done = true; continue; }
				var cur = top.Current;
				if (cur is IEnumerator inner) { co.m_stack.Push(inner); continue; }
				co.m_wait = cur;
				co.m_frame = inFrame ? Time.frameCount : Time.frameCount - 1;
				co.m_eofFrame = inEndOfFrame ? Time.frameCount : Time.frameCount - 1;
				if (cur is WaitForSeconds w) co.m_until = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool eof)
		{
			var w = co.m_wait;
			if (w is WaitForEndOfFrame) return eof && Time.frameCount > co.m_eofFrame;
			if (eof || Time.frameCount <= co.m_frame) return false;
			switch (w)
			{
				case WaitForSeconds _: return Time.time >= co.m_until - 1e-5f;
				case AsyncOperation a: return a.isDone;
				case Coroutine c: return c.m_done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				default: return true;
			}
		}

		internal static void RunCoroutines(bool eof)
		{
			inEndOfFrame = eof;
			foreach (var co in coroutines.ToArray())
			{
				if (co.m_done) continue;
				var o = co.m_owner;
				if (o.m_destroyed || !o.gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (Ready(co, eof)) Advance(co);
			}
			coroutines.RemoveAll(c => c.m_done);
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object o, float t) => destroyQueue.Add((o, Time.time + t));

		internal static void ProcessDestroys()
		{
			while (true)
			{
				var due = destroyQueue.Where(d => d.at <= Time.time + 1e-6f).ToList();
				if (due.Count == 0) return;
				destroyQueue.RemoveAll(d => d.at <= Time.time + 1e-6f);
				foreach (var d in due) DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is GameObject go)
			{
				var list = Hierarchy(go).ToList();
				var scripts = list.SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();
				foreach (var mb in scripts)
				{
					if (mb.m_onEnabled) { mb.m_onEnabled = false; Call(mb, "OnDisable"); }
					StopCoroutines(mb);
				}
				foreach (var mb in scripts) if (mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy");
				go.transform.m_parent?.m_children.Remove(go.transform);
				foreach (var g in list)
				{
					foreach (var c in g.m_components) { c.m_destroyed = true; all.Remove(c); }
					g.m_destroyed = true; all.Remove(g);
				}
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.m_onEnabled) { mb.m_onEnabled = false; Call(mb, "OnDisable"); }
					StopCoroutines(mb);
					if (mb.m_awoken) Call(mb, "OnDestroy");
				}
				c.m_go.m_components.Remove(c);
				c.m_destroyed = true; all.Remove(c);
			}
			else { o.m_destroyed = true; all.Remove(o); }
		}

		internal static void Compact()
		{
			gameObjects.RemoveAll(g => g.m_destroyed);
			behaviours.RemoveAll(b => b.m_destroyed);
		}

		// ---- scenes ----
		internal static void LoadSceneNow(string name)
		{
			if (!scenes.TryGetValue(name, out var builder)) throw new ArgumentException($"Scene '{name}' is not registered (EngineHost.RegisterScene)");
			foreach (var g in SceneObjects().ToArray())
				if (g.transform.m_parent == null && !g.m_dontDestroy) DestroyNow(g);
			BeginDefer();
			try { builder(); } finally { EndDefer(); }
		}

		/// <summary>
		/// Unlike Unity, where load time depends on the scene's content, every load here takes the
		/// same ten calls: progress reads 0.1, 0.2 … 0.9 over the first nine, and the tenth builds
		/// the scene and sets isDone.
		/// </summary>
		internal static void RunSceneOps()
		{
			foreach (var op in sceneOps.ToArray())
			{
				op.m_frames++;
				if (op.m_frames > 9)
				{
					sceneOps.Remove(op);
					LoadSceneNow(op.m_scene);
					op.m_progress = 1f; op.m_isDone = true;
				}
				else op.m_progress = Math.Min(0.9f, op.m_frames / 10f);
			}
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var a = original.CloneAsset(); a.name = original.name + "(Clone)"; return a; }
			BeginDefer();
			try
			{
				var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				var pairs = new List<(Component, Component)>();
				var root = CloneTree(src, map, pairs);
				root.m_name = src.name + "(Clone)";
				foreach (var (s, d) in pairs) { Serializer.Copy(s, d, map); Serializer.Fill(d); }
				var rt = root.transform;
				if (parent == null || worldSpace) { rt.m_localPosition = src.transform.position; rt.m_localRotation = src.transform.rotation; }
				if (parent != null) rt.SetParent(parent, worldSpace);
				if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
				SyncHierarchy(root);
				return original is GameObject ? root : (Object)map[original];
			}
			finally { EndDefer(); }
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var st = src.transform;
			var go = st is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.m_active = src.m_active;
			var t = go.transform;
			t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
			map[src] = go; map[st] = t;
			foreach (var c in src.m_components.ToArray())
			{
				if (c is Transform) continue;
				var d = CreateComponent(c.GetType(), go);
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (var ch in st.m_children.ToArray())
			{
				var cg = CloneTree(ch.gameObject, map, pairs);
				cg.transform.m_parent = t;
				t.m_children.Add(cg.transform);
			}
			return go;
		}

		/// <summary>What Unity's serializer does: fills null serialized fields and copies them for Instantiate.</summary>
		internal static class Serializer
		{
			const int MaxDepth = 7;
			static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

			internal static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
			static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			static bool IsBase(Type t) => t == null || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object) || t == typeof(ValueType);

			static bool IsSerializableClass(Type t) =>
				!t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

			static bool CanSerialize(Type t, bool collections = true)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
				if (t.IsArray) return collections && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), false);
				if (IsList(t)) return collections && CanSerialize(t.GetGenericArguments()[0], false);
				if (t.IsValueType) return IsEngine(t) || IsSerializableClass(t);
				return IsSerializableClass(t);
			}

			/// <summary>Public or [SerializeField] instance fields, not [NonSerialized], static, readonly or const, of a serializable type.</summary>
			static FieldInfo[] Fields(Type type)
			{
				if (fieldCache.TryGetValue(type, out var fs)) return fs;
				var list = new List<FieldInfo>();
				for (var t = type; !IsBase(t); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType))
							list.Add(f);
				return fieldCache[type] = list.ToArray();
			}

			/// <summary>Every instance field of an engine component below Component (its whole state).</summary>
			static IEnumerable<FieldInfo> EngineFields(Type type)
			{
				for (var t = type; !IsBase(t); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly) yield return f;
			}

			internal static void Fill(Component c) { if (!IsEngine(c.GetType())) FillFields(c, 0); }

			static void FillFields(object obj, int depth)
			{
				foreach (var f in Fields(obj.GetType()))
				{
					var v0 = f.GetValue(obj);
					var v1 = FillValue(v0, f.FieldType, depth);
					if (!ReferenceEquals(v0, v1) || f.FieldType.IsValueType) f.SetValue(obj, v1);
				}
			}

			static object FillValue(object v, Type t, int depth)
			{
				if (t == typeof(string)) return v ?? "";
				if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return v;
				if (t.IsArray || IsList(t))
				{
					var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					var l = (IList)v ?? (t.IsArray ? Array.CreateInstance(et, 0) : (IList)Activator.CreateInstance(t));
					if (!et.IsPrimitive && !et.IsEnum && !typeof(Object).IsAssignableFrom(et))
						for (int i = 0; i < l.Count; i++) l[i] = FillValue(l[i], et, depth + 1);
					return l;
				}
				if (depth >= MaxDepth || (t.IsValueType && IsEngine(t))) return v;
				if (v == null)
				{
					if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
					v = Activator.CreateInstance(t, true);
				}
				FillFields(v, depth + 1);
				return v;
			}

			internal static void Copy(Component src, Component dst, Dictionary<object, object> map)
			{
				var t = src.GetType();
				foreach (var f in IsEngine(t) ? EngineFields(t) : Fields(t))
				{
					var v = CopyValue(f.GetValue(src), map, 0);
					if (v != Skip) f.SetValue(dst, v);
				}
				if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
			}

			static readonly object Skip = new object();

			/// <summary>The copy of a serialized value, or Skip for what the serializer leaves alone.</summary>
			static object CopyValue(object v, Dictionary<object, object> map, int depth)
			{
				if (v == null) return null;
				if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
				var t = v.GetType();
				if (t.IsPrimitive || t.IsEnum || v is string) return v;
				if (t.IsArray)
				{
					var a = (Array)v;
					var n = Array.CreateInstance(t.GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) { var x = CopyValue(a.GetValue(i), map, depth + 1); if (x != Skip) n.SetValue(x, i); }
					return n;
				}
				if (IsList(t))
				{
					var n = (IList)Activator.CreateInstance(t);
					foreach (var x in (IList)v) { var y = CopyValue(x, map, depth + 1); n.Add(y == Skip ? null : y); }
					return n;
				}
				if (t.IsValueType && IsEngine(t)) return v;
				if (depth >= MaxDepth || !IsSerializableClass(t)) return t.IsValueType ? v : Skip;
				var copy = t.IsValueType ? RuntimeHelpers.GetObjectValue(v) : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
				foreach (var f in Fields(t)) { var x = CopyValue(f.GetValue(v), map, depth + 1); if (x != Skip) f.SetValue(copy, x); }
				return copy;
			}
		}
	}
}
