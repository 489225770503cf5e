// The host's commands: frames, mouse, key, click, and call/set/print on the game's objects, the
// part that PlayMaker's graphs play in the game.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Only public members, instance or static, are visible, so Owner, Get, Call and Set never
	/// reach private fields, properties or methods.
	/// </summary>
	const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

	public static void Run(string line)
	{
		// Runs of spaces count as one separator, so a value given to "set" is rejoined from its
		// words with single spaces.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped.
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try {
			switch (w[0]) {
				case "frames": EngineHost.Step(int.Parse(w[1])); break;
				case "mouse":
					Vector2 p = new Vector2(Num(w[2]), Num(w[3]));
					// Any first word other than down or up moves the pointer, e.g. "mouse move
					// 120.5 40".
					if (w[1] == "down") EngineHost.MouseDown(p);
					else if (w[1] == "up") EngineHost.MouseUp(p);
					else EngineHost.MouseMove(p);
					break;
				case "key": EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
				case "click": EngineHost.Click(Find(w[1])); break;
				case "call": {
					// A non-void method prints its result as JSON, so a null result prints null; a
					// void method prints nothing.
					object result = Call(Find(w[1]), w[2], w.Skip(3).ToArray(), out bool isVoid);
					if (!isVoid) Console.WriteLine(ToJson(result));
					break;
				}
				case "set": Set(Find(w[1]), w[2], string.Join(" ", w.Skip(3))); break;
				case "print": Console.WriteLine(ToJson(Resolve(Find(w[1]), w[2]))); break;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
		}
		catch (Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.WriteLine("error: " + e.Message);
		}
	}

	/// <summary>An object by its name or its path in the hierarchy, active or not.</summary>
	public static GameObject Find(string path)
	{
		// The last segment must equal the object's name, and the hierarchy path must end with the
		// given text. If several objects match, the first in SceneObjects order wins.
		string name = path.Substring(path.LastIndexOf('/') + 1);
		foreach (GameObject go in EngineHost.SceneObjects()) {
			if (go.name == name && PathOf(go.transform).EndsWith(path)) return go;
		}
		throw new ArgumentException("no object " + path);
	}

	static string PathOf(Transform t)
	{
		// Builds the path from the root, e.g. "MenuAnim/Panel".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>The owner of the last step of a dotted path: the component that holds its first
	/// step, then each member's value in turn; [i] indexes a list.</summary>
	static object Owner(GameObject go, string path, out string last)
	{
		// Example: "animData[0].openAnimTime" gives last = "openAnimTime". The owner starts as the
		// component with an animData member, then Get steps into element 0.
		string[] steps = path.Split('.');
		last = steps[steps.Length - 1];
		object owner = null;
		string first = steps[0].Split('[')[0];
		// A lone "gameObject" resolves to the object itself, not a component.
		if (steps.Length == 1 && first == "gameObject") return go;
		foreach (Component c in go.GetComponents<Component>()) {
			// GetMember also matches methods, and the first component in GetComponents order that
			// has the name is used.
			if (c.GetType().GetMember(first, Members).Length > 0) { owner = c; break; }
		}
		if (owner == null) throw new ArgumentException("no member " + first + " on " + go.name);
		// Only the steps before the last are read. The last step is left for the caller to read,
		// set or call.
		for (int i = 0; i < steps.Length - 1; i++) owner = Get(owner, steps[i]);
		return owner;
	}

	static object Get(object owner, string step)
	{
		string name = step.Split('[')[0];
		Type type = owner.GetType();
		object value;
		FieldInfo f = type.GetField(name, Members);
		// A field wins over a property of the same name.
		if (f != null) value = f.GetValue(owner);
		else {
			PropertyInfo p = type.GetProperty(name, Members);
			if (p == null) throw new ArgumentException("no member " + name + " on " + type.Name);
			value = p.GetValue(owner);
		}
		// Each [n] casts the value to IList in turn, so "a[1][0]" indexes twice.
		foreach (string index in step.Split('[').Skip(1)) {
			value = ((IList)value)[int.Parse(index.TrimEnd(']'))];
		}
		return value;
	}

	static object Resolve(GameObject go, string path)
	{
		object owner = Owner(go, path, out string last);
		// For a lone "gameObject", Owner returned go, so it is printed rather than read as a
		// member.
		return last == "gameObject" && owner == (object)go ? go : Get(owner, last);
	}

	static object Call(GameObject go, string path, string[] args, out bool isVoid)
	{
		object owner = Owner(go, path, out string name);
		// Overloads are tried in reflection order, and the first whose arguments all parse is
		// invoked.
		foreach (MethodInfo m in owner.GetType().GetMethods(Members).Where(m => m.Name == name)) {
			ParameterInfo[] ps = m.GetParameters();
			bool rest = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
			// Example: for M(int a, float b = 1, params string[] r) with args ["3"], one argument
			// is required. b takes its default and r becomes an empty array, since Math.Max(0, 1 -
			// 2) = 0.
			if ((args.Length > ps.Length && !rest) || args.Length < ps.Count(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute), false))) continue;
			object[] values = new object[ps.Length];
			try {
				for (int i = 0; i < ps.Length; i++) {
					if (rest && i == ps.Length - 1) {
						Type element = ps[i].ParameterType.GetElementType();
						Array array = Array.CreateInstance(element, Math.Max(0, args.Length - i));
						for (int j = 0; j < array.Length; j++) array.SetValue(Parse(args[i + j], element), j);
						values[i] = array;
					}
					else values[i] = i < args.Length ? Parse(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
				}
			}
			catch (FormatException) { continue; }
			catch (ArgumentException) { continue; }
			isVoid = m.ReturnType == typeof(void);
			// Static methods are invoked with a null target.
			return m.Invoke(m.IsStatic ? null : owner, values);
		}
		throw new ArgumentException("no method " + name + " taking " + args.Length + " arguments");
	}

	static void Set(GameObject go, string path, string value)
	{
		object owner = Owner(go, path, out string name);
		FieldInfo f = owner.GetType().GetField(name, Members);
		if (f != null) f.SetValue(owner, Parse(value, f.FieldType));
		else {
			PropertyInfo p = owner.GetType().GetProperty(name, Members);
			if (p == null) throw new ArgumentException("no member " + name);
			p.SetValue(owner, Parse(value, p.PropertyType));
		}
	}

	/// <summary>Numbers, true/false, enum names, strings, and vectors as x,y or x,y,z.</summary>
	static object Parse(string s, Type type)
	{
		if (type == typeof(string)) return s;
		if (type.IsEnum) return Enum.Parse(type, s);
		if (type == typeof(bool)) return bool.Parse(s);
		if (type == typeof(Vector2) || type == typeof(Vector3)) {
			// "1,2" becomes (1,2,0), and a Vector2 keeps x and y, so a third number is dropped.
			float[] v = s.Split(',').Select(Num).ToArray();
			Vector3 vec = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
			return type == typeof(Vector2) ? (object)(Vector2)vec : vec;
		}
		// Ints, longs, floats and the other primitives use the invariant culture, so "0.5" reads
		// the same everywhere.
		if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
		throw new ArgumentException("can't read " + type.Name);
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Ignore skips a property that points back to an object already being written, instead of
	/// throwing on the loop.
	/// </summary>
	static readonly JsonSerializerSettings json = new JsonSerializerSettings {
		ContractResolver = new UnityResolver(),
		ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
	};

	public static string ToJson(object value)
	{
		return JsonConvert.SerializeObject(value, json);
	}

	/// <summary>Engine objects print as their names, engine structs as arrays of numbers, and
	/// delegates not at all.</summary>
	class UnityResolver : DefaultContractResolver
	{
		protected override JsonContract CreateContract(Type type)
		{
			JsonContract contract = base.CreateContract(type);
			// Engine objects and these four structs are written by UnityConverter instead of
			// member by member.
			if (typeof(UnityEngine.Object).IsAssignableFrom(type) || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color)) {
				contract.Converter = new UnityConverter();
			}
			return contract;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
		{
			JsonProperty p = base.CreateProperty(member, ms);
			// Delegate-typed members, such as callbacks, are left out.
			if (typeof(Delegate).IsAssignableFrom(p.PropertyType)) p.Ignored = true;
			return p;
		}
	}

	class UnityConverter : JsonConverter
	{
		/// <summary>
		/// Accepting any type is harmless because the resolver attaches this converter only to the
		/// chosen contracts.
		/// </summary>
		public override bool CanConvert(Type t) { return true; }
		public override object ReadJson(JsonReader r, Type t, object e, JsonSerializer s) { throw new NotSupportedException(); }

		public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
		{
			switch (value) {
				// This uses Unity's overloaded ==, so a destroyed object writes null rather than a
				// name.
				case UnityEngine.Object o: w.WriteValue(o == null ? null : o.name); break;
				// Example: Vector2(1, 2) is written as [1.0,2.0].
				case Vector2 v: s.Serialize(w, new[] { v.x, v.y }); break;
				case Vector3 v: s.Serialize(w, new[] { v.x, v.y, v.z }); break;
				case Quaternion q: s.Serialize(w, new[] { q.x, q.y, q.z, q.w }); break;
				case Color c: s.Serialize(w, new[] { c.r, c.g, c.b, c.a }); break;
			}
		}
	}
}
