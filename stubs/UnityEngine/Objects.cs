// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour), so the game's scripts run under dotnet. Engine.cs drives their messages.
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

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed or missing object is false and compares equal to null, as in the engine.
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }
		public override string ToString () { return name; }

		internal Object ShallowCopy () { return (Object)MemberwiseClone (); }

		public static Object Instantiate (Object original) { return Engine.Clone (original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, position, rotation); }
		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { Engine.Destroy (obj, t); }
		/// <summary>
		/// Here any object in a hierarchy marks its root to be kept; Unity's DontDestroyOnLoad only
		/// acts on root objects and logs a warning for others.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (var go in Engine.Active ())
				foreach (var c in go.components)
					if (c is T t && !c.destroyed) return t;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool selfActive = true, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }

		internal GameObject (bool bare) { }
		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains (typeof(RectTransform)) ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
			foreach (var t in types)
				if (t != typeof(RectTransform)) AddComponent (t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			if (value == selfActive) return;
			if (value) {
				selfActive = true;
				if (activeInHierarchy) Engine.Activate (this);
			} else {
				if (activeInHierarchy) Engine.Deactivate (this);
				selfActive = false;
			}
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }
		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy) Engine.Wake (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (var c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}
		public T[] GetComponents<T> () { return components.Where (c => !c.destroyed).OfType<T> ().ToArray (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			var found = new List<T> ();
			Collect (this, includeInactive, found);
			return found.ToArray ();
		}
		static void Collect<T> (GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange (go.GetComponents<T> ());
			foreach (var child in go.transform.children)
				Collect (child.gameObject, includeInactive, found);
		}
		public T GetComponentInParent<T> ()
		{
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T> ();
				if (c != null) return c;
			}
			return default(T);
		}

		public bool CompareTag (string value) { return tag == value; }

		// Calls the named method on every script of this object, as the engine's messages do.
		public void SendMessage (string methodName, object value = null)
		{
			foreach (var mb in GetComponents<MonoBehaviour> ())
				Engine.Call (mb, methodName, value);
		}

		/// <summary>
		/// Names are matched whole here, so a name containing '/' is not walked as a path, whereas
		/// Unity follows such a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Engine.Active ().FirstOrDefault (go => go.name == name); }
		/// <summary>
		/// A tag that no object has gives null here, and an empty array in the next method, even
		/// when the tag is not defined; Unity throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Active ().FirstOrDefault (go => go.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Active ().Where (go => go.tag == tag).ToArray (); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public bool CompareTag (string value) { return gameObject.tag == value; }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }

		// Engine hooks for the stand-in's own components.
		internal virtual void OnActivate () { }
		internal virtual void AfterCopy () { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					Engine.Call (mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine ((IEnumerator)Engine.Call (this, methodName, null, false)); }

		public void Invoke (string methodName, float time) { Engine.invokes.Add (new Engine.Invocation (this, methodName, time, 0f)); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.invokes.Add (new Engine.Invocation (this, methodName, time, repeatRate)); }
		public void CancelInvoke () { Engine.invokes.RemoveAll (i => i.owner == (object)this); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == (object)this && i.method == methodName); }
		public bool IsInvoking (string methodName) { return Engine.invokes.Any (i => i.owner == (object)this && i.method == methodName); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal double resumeAt;
		internal int resumeFrame;
		internal bool done;
	}
}
