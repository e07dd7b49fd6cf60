// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// Not Unity: a plain replacement that lets the game's scripts run on .NET; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		/// <summary>A component's name is its object's.</summary>
		public string name
		{
			get => this is Component c ? c.gameObject.name : objectName;
			set => objectName = value;
		}

		static bool Dead (Object o) => o is null || o.destroyed;

		// Unity's rule: a destroyed object equals null.
		public static bool operator == (Object a, Object b) => Dead (a) ? Dead (b) : !Dead (b) && ReferenceEquals (a, b);

		public static bool operator != (Object a, Object b) => !(a == b);

		public static implicit operator bool (Object o) => !Dead (o);

		public override string ToString () => name;

		public static void Destroy (Object o)
		{
			if (!Dead (o))
				Engine.destroyQueue.Add (o);
		}

		public static void DontDestroyOnLoad (Object o) => Engine.kept.Add (((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject);

		/// <summary>
		/// The copy's local position and rotation become world values that are kept under parent;
		/// Unity's Instantiate with a parent keeps them local to the parent instead.
		/// </summary>
		public static T Instantiate<T> (T original, Transform parent) where T : Object
		{
			var map = new Dictionary<Object, Object> ();
			var go = (original as Component)?.gameObject ?? (GameObject)(Object)original;
			var copy = Clone (go, map);
			copy.transform.SetParent (parent);
			foreach (var c in map.Values.OfType<Component> ())
				foreach (var f in Engine.Fields (c.GetType ()))
					if (f.GetValue (c) is Object v && map.TryGetValue (v, out var to))
						f.SetValue (c, to);
			Engine.Awaken (copy);
			return (T)map [original];
		}

		static GameObject Clone (GameObject g, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)g.MemberwiseClone ();
			map [g] = copy;
			copy.components = new List<Component> ();
			foreach (var c in g.components)
			{
				var k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				k.awoken = k.started = false;
				if (k is MonoBehaviour m)
					m.routines = new List<Coroutine> ();
				copy.components.Add (k);
				map [c] = k;
			}
			copy.transform = (Transform)map [g.transform];
			copy.transform.parent = null;
			copy.transform.children = new List<Transform> ();
			Engine.objects.Add (copy);
			foreach (var child in g.transform.children)
			{
				var t = Clone (child.gameObject, map).transform;
				t.parent = copy.transform;
				copy.transform.children.Add (t);
			}
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T ();
			c.gameObject = this;
			components.Add (c);
			Engine.Awaken (this);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T[] GetComponentsInChildren<T> (bool includeInactive) => transform.GetComponentsInChildren<T> (includeInactive);

		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			if (value)
				Engine.Awaken (this);
			else
				foreach (var m in transform.GetComponentsInChildren<MonoBehaviour> (true))
					m.routines.Clear ();
		}

		/// <summary>
		/// A method that no component has is skipped silently here; Unity's SendMessage logs an
		/// error by default when nothing receives it.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (var c in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform => gameObject.transform;

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public bool CompareTag (string tag) => gameObject.tag == tag;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public T GetComponentInParent<T> ()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T> () is T c)
					return c;
			return default;
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			var list = new List<T> ();
			void Walk (Transform t)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy)
					return;
				list.AddRange (t.gameObject.components.OfType<T> ());
				foreach (var child in t.children)
					Walk (child);
			}
			Walk (transform);
			return list.ToArray ();
		}

		public void SendMessage (string methodName, object value = null) => gameObject.SendMessage (methodName, value);

		// One step of an engine-driven component (agent, animator); scripts get Update by name.
		internal virtual void Tick ()
		{
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine> ();

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			var r = new Coroutine { name = methodName, owner = this };
			r.body = (IEnumerator)Engine.Find (GetType (), methodName, value == null ? 0 : 1).Invoke (this, value == null ? null : new [] { value });
			routines.Add (r);
			Engine.Step (r);
			return r;
		}

		public void StopCoroutine (string methodName) => routines.RemoveAll (r => r.name == methodName);

		internal override void Tick () => Engine.Call (this, "Update");
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; internal set; }
		internal List<Transform> children = new List<Transform> ();

		public Transform root => parent == null ? this : parent.root;

		public Vector3 position
		{
			// The parents' scale is ignored here; Unity's position applies each parent's
			// localScale.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;

		// Keeps the world position and rotation, as Unity does.
		public void SetParent (Transform newParent)
		{
			var p = position;
			var r = rotation;
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
			position = p;
			rotation = r;
		}
	}

	public class Coroutine
	{
		internal string name;
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal object wait;
		internal float until;
		internal int frame;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate
	{
	}

	public sealed class WaitForEndOfFrame
	{
	}

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public string menuItem;

		public ContextMenu (string itemName)
		{
			menuItem = itemName;
		}
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here; Unity adds the required component when this one is added.
		/// </summary>
		public RequireComponent (Type type)
		{
		}
	}
}
