// Stand-in of the Unity engine: the player loop (lifecycle, frames, coroutines, messages,
// Instantiate, Destroy, serialized defaults) and the few calls the host program makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static bool loaded;
		public static bool quitRequested;
		public static readonly List<string> errors = new List<string>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// A new start: no scene, time at zero, prefs and resources read anew.
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); errors.Clear();
			loaded = quitRequested = false;
			Time.Reset(); Input.EndFrame(); Input.mousePosition = Vector3.zero;
			Screen.SetResolution(720, 1280, true);
			Resources.Reset(); PlayerPrefs.Reset();
		}

		public static void Step()
		{
			if (!loaded) Load();
			Time.Advance();
			foreach (var b in behaviours.ToArray())
				if (b.awakened && !b.started && Live(b))
				{
					b.started = true;
					if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
				}
			foreach (var b in behaviours.ToArray())
				if (b.started && Live(b)) Call(b, "Update");
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.lastFrame == Time.frameCount) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Time.time >= c.resumeAt) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0 && !quitRequested; n--) Step();
		}

		public static void KeyUp(KeyCode key) => Input.keysUp.Add(key);
		public static void MouseDown(GameObject go) => CallAll(go, "OnMouseDown");
		public static void MouseUp(GameObject go) => CallAll(go, "OnMouseUp");

		internal static void CallAll(GameObject go, string method)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.OfType<MonoBehaviour>().ToArray()) if (c.enabled) Call(c, method);
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static void Load()
		{
			loaded = true;
			foreach (var b in behaviours.ToArray()) if (!b.awakened && b.gameObject.activeInHierarchy) Awaken(b);
		}

		static void Awaken(MonoBehaviour b)
		{
			b.awakened = true;
			Call(b, "Awake");
			Call(b, "Main");
			if (b.enabled) Call(b, "OnEnable");
		}

		internal static void Added(MonoBehaviour b)
		{
			SerializedDefaults(b, 0);
			if (!b.gameObject.inScene) return;
			behaviours.Add(b);
			if (loaded && b.gameObject.activeInHierarchy) Awaken(b);
		}

		internal static void ActivationChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before == after || !go.inScene) return;
			var hierarchy = Hierarchy(go).ToList();
			if (!after)
			{
				// Deactivation here only ends the hierarchy's coroutines; Unity also calls
				// OnDisable on each behaviour that goes inactive.
				foreach (var c in coroutines) if (c.owner && hierarchy.Contains(c.owner.gameObject)) c.done = true;
				return;
			}
			if (!loaded) return;
			foreach (var o in hierarchy)
				foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
					if (o.activeInHierarchy && !b.destroyed)
					{
						if (!b.awakened) Awaken(b);
						else if (b.enabled) Call(b, "OnEnable");
					}
		}

		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (var t in go.transform.children.ToArray())
				foreach (var o in Hierarchy(t.gameObject)) yield return o;
		}

		// Methods are looked up by name, public or not, through the base classes.
		static MethodInfo Method(Type type, string name, int parameters)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
				if (m != null) return m;
			}
			return null;
		}

		static object Call(MonoBehaviour b, string name) => Invoke(b, Method(b.GetType(), name, 0), null);

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				var inner = e.InnerException;
				var text = inner.GetType().Name + ": " + inner.Message + " (" + b.GetType().Name + "." + m.Name + ")\n" + inner.StackTrace;
				errors.Add(text);
				Console.Error.WriteLine(text);
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = hasValue ? Method(b.GetType(), name, 1) : null;
				object[] args = null;
				if (m != null)
				{
					var p = m.GetParameters()[0].ParameterType;
					args = new[] { value == null || p.IsInstanceOfType(value) ? value : p.IsEnum ? Enum.ToObject(p, value) : Convert.ChangeType(value, p) };
				}
				else m = Method(b.GetType(), name, 0);
				if (m == null) continue;
				received = true;
				if (Invoke(b, m, args) is IEnumerator e) StartCoroutine(b, e);
			}
			// A missing receiver only gets a log line here; Unity reports it as an error by
			// default.
			if (!received) Debug.Log("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			try { c.done = !c.routine.MoveNext(); }
			catch (Exception e)
			{
				c.done = true;
				errors.Add(e.ToString());
				Console.Error.WriteLine(e);
			}
			// Any yielded value but WaitForSeconds, a Coroutine included, resumes on the next
			// frame here; Unity makes a routine that yields a Coroutine wait until that one ends.
			c.resumeAt = !c.done && c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		// Out of the scene (an asset, or destroyed): found by nothing, never updated.
		internal static void RemoveFromScene(GameObject go)
		{
			foreach (var o in Hierarchy(go))
			{
				o.inScene = false;
				objects.Remove(o);
				foreach (var b in o.components.OfType<MonoBehaviour>()) behaviours.Remove(b);
			}
		}

		/// <summary>
		/// Destruction happens at once here and calls neither OnDisable nor OnDestroy; Unity delays
		/// it to the end of the frame and calls both.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				go.transform.parent = null;
				RemoveFromScene(go);
				foreach (var o in Hierarchy(go))
				{
					o.destroyed = true;
					foreach (var c in o.components) c.destroyed = true;
				}
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour b) behaviours.Remove(b);
				c.destroyed = true;
			}
			else if (obj != null) obj.destroyed = true;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is MonoBehaviour from) CopyFields(from, (MonoBehaviour)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var o in Hierarchy(copy))
				foreach (var b in o.components.OfType<MonoBehaviour>()) behaviours.Add(b);
			if (loaded && copy.activeInHierarchy)
				foreach (var o in Hierarchy(copy))
					foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
						if (o.activeInHierarchy && !b.awakened) Awaken(b);
			return original is GameObject ? copy : map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { activeSelfValue = source.activeSelfValue };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.CloneFor(go);
				n.gameObject = go;
				if (n is Behaviour nb) nb.enabled = ((Behaviour)c).enabled;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var child in source.transform.children) Copy(child.gameObject, go.transform, map);
			return go;
		}

		// Unity serializes public and [SerializeField] fields of the types it can hold.
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine") || typeof(Object).IsAssignableFrom(t)
			|| (t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType())) || SerializableClass(t);

		static bool SerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
			&& !t.IsArray && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null;

		static void SerializedDefaults(object target, int depth)
		{
			if (depth > 7) return;
			foreach (var f in SerializedFields(target.GetType()))
			{
				var t = f.FieldType;
				var v = f.GetValue(target);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = System.Array.CreateInstance(t.GetElementType(), 0);
					else if (SerializableClass(t)) v = Activator.CreateInstance(t);
					f.SetValue(target, v);
				}
				if (v is System.Array a && SerializableClass(t.GetElementType()))
					for (int i = 0; i < a.Length; i++)
					{
						if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(t.GetElementType()), i);
						SerializedDefaults(a.GetValue(i), depth + 1);
					}
				else if (v != null && SerializableClass(v.GetType()))
					SerializedDefaults(v, depth + 1);
			}
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		// Serialized classes and arrays are copied; references into the copied hierarchy point to the copy.
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (v is System.Array a)
			{
				var c = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
				return c;
			}
			if (v != null && SerializableClass(v.GetType()))
			{
				var c = Activator.CreateInstance(v.GetType());
				CopyFields(v, c, map);
				return c;
			}
			return v;
		}
	}
}
