// Stand-in for the Unity engine's player loop: the host API that example/ and tests use to build a
// scene, tick frames on simulated time and reset between runs. Not part of Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>> ();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();
		static int building;
		static double fixedTime;

		// Exceptions the scripts threw; the engine logs them and goes on, as Unity does.
		public static List<Exception> errors = new List<Exception> ();

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
			public Invocation (MonoBehaviour owner, string method, float time, float rate)
			{
				this.owner = owner; this.method = method; this.rate = rate;
				due = Time.timeAsDouble + time;
			}
		}

		internal static IEnumerable<GameObject> Active () { return objects.ToList ().Where (go => go.activeInHierarchy); }

		/// <summary>Loads a level in place of the last: build() creates its objects, which then wake together.</summary>
		public static void Load (int index, string levelName, Action build)
		{
			UnloadScene ();
			Application.loadedLevel = index;
			Application.loadedLevelName = levelName;
			building++;
			try { build (); } finally { building--; }
			foreach (var go in Active ().ToList ())
				foreach (var c in go.components.ToList ())
					if (!(c is MonoBehaviour mb) || !mb.awoken) Wake (c);
		}

		/// <summary>Clears the scene, time, PlayerPrefs and every stand-in's records.</summary>
		public static void Reset ()
		{
			foreach (var go in objects.ToList ()) MarkDestroyed (go);
			coroutines.Clear (); invokes.Clear (); pendingDestroys.Clear (); errors.Clear ();
			building = 0; fixedTime = 0;
			Time.Reset (); PlayerPrefs.DeleteAll (); Input.Reset (); Random.InitState (1);
			Application.Reset (); AndroidJavaClass.calls.Clear ();
			UnityEngine.Analytics.Analytics.events.Clear ();
			UnityEngine.Purchasing.UnityPurchasing.Reset ();
			GameAnalyticsSDK.GameAnalytics.events.Clear ();
			GooglePlayCenterWrapper.calls.Clear ();
			ConsoliAds.Reset ();
		}

		/// <summary>One frame: Start, FixedUpdate, Update, movement, coroutines, invokes, LateUpdate, destroys.</summary>
		public static void Step (float dt = 0.02f)
		{
			Time.Advance (dt);
			foreach (var mb in Scripts ())
				if (!mb.started) { mb.started = true; Call (mb, "Start"); }
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6) {
				fixedTime -= Time.fixedDeltaTime;
				// Rigidbodies move here before each FixedUpdate, whereas Unity runs FixedUpdate
				// first and its internal physics update after it.
				foreach (var rb in Components<Rigidbody> ()) rb.Simulate (Time.fixedDeltaTime);
				foreach (var mb in Scripts ()) Call (mb, "FixedUpdate");
			}
			foreach (var mb in Scripts ()) Call (mb, "Update");
			foreach (var agent in Components<NavMeshAgent> ()) if (agent.enabled) agent.Move (Time.deltaTime);
			foreach (var co in coroutines.ToList ()) {
				if (co.done) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready (co)) Advance (co);
			}
			coroutines.RemoveAll (c => c.done);
			foreach (var inv in invokes.ToList ()) {
				if (!inv.owner) { invokes.Remove (inv); continue; }
				if (Time.timeAsDouble + 1e-6 < inv.due || !inv.owner.gameObject.activeInHierarchy) continue;
				if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove (inv);
				Call (inv.owner, inv.method);
			}
			foreach (var mb in Scripts ()) Call (mb, "LateUpdate");
			foreach (var d in pendingDestroys.ToList ())
				if (d.Value <= Time.timeAsDouble + 1e-6) { pendingDestroys.Remove (d); Remove (d.Key); }
			Input.EndFrame ();
		}

		/// <summary>Plays the given unscaled seconds of frames.</summary>
		public static void Run (float seconds, float dt = 0.02f)
		{
			for (int i = 0, n = (int)Math.Round (seconds / dt); i < n; i++) Step (dt);
		}

		/// <summary>Steps until the condition holds; false when it still fails after maxSeconds.</summary>
		public static bool RunUntil (Func<bool> condition, float maxSeconds, float dt = 0.02f)
		{
			for (float t = 0; t <= maxSeconds; t += dt) {
				if (condition ()) return true;
				Step (dt);
			}
			return condition ();
		}

		/// <summary>Every live component of a type on an active object, for the host's own work.</summary>
		public static T[] FindAll<T> () where T : Component { return Components<T> ().ToArray (); }

		static List<MonoBehaviour> Scripts ()
		{
			return Active ().SelectMany (go => go.components.OfType<MonoBehaviour> ())
				.Where (mb => mb.enabled && !mb.destroyed && mb.awoken).ToList ();
		}

		static List<T> Components<T> () where T : Component
		{
			return Active ().SelectMany (go => go.components.OfType<T> ()).Where (c => !c.destroyed).ToList ();
		}

		// Calls a script's method by name, public or not; a returned IEnumerator runs as a coroutine.
		internal static object Call (MonoBehaviour mb, string name, object arg = null, bool runRoutine = true)
		{
			int argc = arg == null ? 0 : 1;
			var key = (mb.GetType (), name, argc);
			if (!methods.TryGetValue (key, out var m)) {
				for (var t = mb.GetType (); m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == argc);
				methods[key] = m;
			}
			if (m == null) return null;
			try {
				var result = m.Invoke (mb, argc == 0 ? null : new[] { arg });
				if (runRoutine && result is IEnumerator e) StartCoroutine (mb, e);
				return result;
			} catch (TargetInvocationException ex) {
				errors.Add (ex.InnerException);
				Debug.Log ("Exception in " + mb.GetType ().Name + "." + name + ": " + ex.InnerException);
				return null;
			}
		}

		internal static void Wake (Component c)
		{
			if (building > 0) return;
			if (c is MonoBehaviour mb) {
				if (!mb.awoken) { mb.awoken = true; Call (mb, "Awake"); }
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call (mb, "OnEnable");
			} else c.OnActivate ();
		}

		internal static void Activate (GameObject go)
		{
			foreach (var c in go.components.ToList ()) Wake (c);
			foreach (var child in go.transform.children.ToList ())
				if (child.gameObject.selfActive) Activate (child.gameObject);
		}

		internal static void Deactivate (GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour> ().ToList ())
				if (mb.enabled && mb.awoken) Call (mb, "OnDisable");
			foreach (var child in go.transform.children.ToList ())
				if (child.gameObject.selfActive) Deactivate (child.gameObject);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (co);
			Advance (co);
			return co;
		}

		static bool Ready (Coroutine co)
		{
			if (Time.frameCount < co.resumeFrame) return false;
			switch (co.waitingOn) {
			case Coroutine inner: return inner.done;
			case WWW www: www.Wait (); return true;
			default: return Time.timeAsDouble + 1e-6 >= co.resumeAt;
			}
		}

		static void Advance (Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext (); } catch (Exception ex) {
				errors.Add (ex);
				Debug.Log ("Exception in coroutine of " + co.owner.GetType ().Name + ": " + ex);
				more = false;
			}
			if (!more) { co.done = true; return; }
			var current = co.routine.Current;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeAt = 0;
			co.waitingOn = current;
			if (current is WaitForSeconds w) co.resumeAt = Time.timeAsDouble + w.seconds;
			else if (current is IEnumerator nested) co.waitingOn = StartCoroutine (co.owner, nested);
		}

		internal static void Destroy (Object obj, float t)
		{
			if (obj) pendingDestroys.Add (new KeyValuePair<Object, double> (obj, Time.timeAsDouble + t));
		}

		/// <summary>
		/// A destroyed GameObject or component gets only OnDisable and is marked destroyed; this
		/// stub never calls OnDestroy, unlike Unity, which calls it on every awoken script that is
		/// destroyed.
		/// </summary>
		static void Remove (Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) {
				if (go.activeInHierarchy) Deactivate (go);
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
				MarkDestroyed (go);
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb && mb.enabled && mb.awoken && c.gameObject.activeInHierarchy) Call (mb, "OnDisable");
				c.gameObject.components.Remove (c);
				c.destroyed = true;
			} else obj.destroyed = true;
		}

		static void MarkDestroyed (GameObject go)
		{
			go.destroyed = true;
			objects.Remove (go);
			foreach (var c in go.components) c.destroyed = true;
			foreach (var child in go.transform.children) MarkDestroyed (child.gameObject);
		}

		/// <summary>Application.LoadLevel: every object not kept by DontDestroyOnLoad goes.</summary>
		internal static void UnloadScene ()
		{
			foreach (var go in objects.ToList ())
				if (go.transform.parent == null && !go.keep) Remove (go);
		}

		// Instantiate: copies a GameObject with its children and components; references inside the
		// copy point into the copy.
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try { copy = Copy (source, null, map); } finally { building--; }
			foreach (var c in map.Values.OfType<Component> ()) Remap (c, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			if (copy.activeInHierarchy) Activate (copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject (true) { name = source.name, tag = source.tag, layer = source.layer, selfActive = source.selfActive };
			map[source] = copy;
			objects.Add (copy);
			foreach (var c in source.components) {
				var k = (Component)c.ShallowCopy ();
				k.gameObject = copy;
				if (k is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				k.AfterCopy ();
				copy.components.Add (k);
				map[c] = k;
				if (k is Transform t) { copy.transform = t; t.children = new List<Transform> (); t.parentTransform = parent; }
			}
			if (parent != null) parent.children.Add (copy.transform);
			foreach (var child in source.transform.children) Copy (child.gameObject, copy.transform, map);
			return copy;
		}

		static void Remap (Component c, Dictionary<object, object> map)
		{
			if (c is Transform) return;
			for (var t = c.GetType (); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					var v = f.GetValue (c);
					if (v is Object o && map.TryGetValue (o, out var m)) f.SetValue (c, m);
					else if (v is Array a && typeof(Object).IsAssignableFrom (a.GetType ().GetElementType ())) {
						var n = (Array)a.Clone ();
						for (int i = 0; i < n.Length; i++)
							if (n.GetValue (i) is object e && map.TryGetValue (e, out var me)) n.SetValue (me, i);
						f.SetValue (c, n);
					}
				}
		}
	}
}
