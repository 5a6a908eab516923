// Stand-in of the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		public virtual string name { get; set; } = "";
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
		public static void Destroy(Object obj) => Engine.Destroy(obj);
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray<Object>();
		/// <summary>
		/// Gives only the name here; Unity's text also names the type.
		/// </summary>
		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool inScene = true;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		[Obsolete("use SetActive")]
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			Engine.ActivationChanged(this, before);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(TextMesh) && GetComponent(typeof(Renderer)) == null) AddComponent(typeof(MeshRenderer));
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Added(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);
		public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true);

		/// <summary>
		/// Only a whole name matches here; Unity also takes a path with '/' and walks the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		// The copy that Instantiate makes of an engine component.
		internal virtual Component CloneFor(GameObject go)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting it here only stores the flag; Unity also calls OnEnable or OnDisable when it
		/// changes on an active object.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened, started;
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;
	}

	public class Transform : Component
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRotationValue = Quaternion.identity;
		Vector3? eulerHint = Vector3.zero;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Quaternion localRotation
		{
			get => localRotationValue;
			set { localRotationValue = value; eulerHint = null; }
		}
		// Unity keeps the angles it was given, so that they read back as set (in 0..360).
		public Vector3 localEulerAngles
		{
			get => eulerHint.HasValue ? Mathf.Repeat360(eulerHint.Value) : localRotationValue.eulerAngles;
			set { localRotationValue = Quaternion.Euler(value); eulerHint = value; }
		}

		public Transform parent
		{
			get => parentValue;
			set
			{
				if (value == parentValue) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool before = gameObject.activeInHierarchy;
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
				position = pos;
				rotation = rot;
				localScale = value == null ? scale : new Vector3(scale.x / value.lossyScale.x, scale.y / value.lossyScale.y, scale.z / value.lossyScale.z);
				Engine.ActivationChanged(gameObject, before);
			}
		}

		public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
		public Quaternion rotation
		{
			get => parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
			set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parentValue == null ? localPosition : parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, localPosition);
			set
			{
				if (parentValue == null) { localPosition = value; return; }
				var p = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
				var s = parentValue.lossyScale;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 eulers) { localRotation = localRotationValue * Quaternion.Euler(eulers); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		[Obsolete("use Find")]
		public Transform FindChild(string name) => Find(name);
		public int childCount => children.Count;
	}
}
