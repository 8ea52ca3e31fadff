// Stand-in for the Unity engine's physics, cameras, navigation and animation components: plain
// bounds raycasts, falling bodies, straight-line agents and parameter-only animators.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);

		// Hits the nearest enabled collider's world bounds.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (var c in Engine.Active ().SelectMany (go => go.GetComponents<Collider> ()).Where (c => c.enabled)) {
				c.Bounds (out var min, out var max);
				float near = 0, far = float.MaxValue;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++) {
					float o = Axis (ray.origin, i), d = Axis (ray.direction, i), lo = Axis (min, i), hi = Axis (max, i);
					if (Math.Abs (d) < 1e-8f) { missed = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
					missed = near > far;
				}
				if (!missed && near < hit.distance)
					hit = new RaycastHit { distance = near, point = ray.origin + ray.direction * near, collider = c };
			}
			return hit.collider != null;
		}
		static float Axis (Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}

	public class Collision { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 Size () { return Vector3.one; }
		public Vector3 center;
		internal void Bounds (out Vector3 min, out Vector3 max)
		{
			var c = transform.TransformPoint (center);
			var half = Vector3.Scale (Size (), transform.lossyScale) / 2f;
			min = c - half; max = c + half;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Size () { return size; }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		internal override Vector3 Size () { return new Vector3 (radius * 2, height, radius * 2); }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezePosition = 14, FreezeAll = 126 }

	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public float mass = 1f;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		public void AddRelativeForce (float x, float y, float z, ForceMode mode) { AddRelativeForce (new Vector3 (x, y, z), mode); }
		public void AddRelativeForce (Vector3 force, ForceMode mode)
		{
			var f = transform.rotation * force;
			float dt = Time.fixedDeltaTime;
			// The force changes velocity at once here; Unity stores it and applies it in the next
			// physics step.
			velocity += mode == ForceMode.Impulse ? f / mass : mode == ForceMode.VelocityChange ? f : mode == ForceMode.Force ? f * dt / mass : f * dt;
		}

		// A free body falls and moves; frozen axes hold still.
		internal void Simulate (float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main {
			get { return Engine.Active ().Where (go => go.tag == "MainCamera").Select (go => go.GetComponent<Camera> ()).FirstOrDefault (c => c && c.enabled); }
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			float half = Screen.height / 2f, tan = (float)Math.Tan (fieldOfView * Math.PI / 360.0);
			var local = new Vector3 ((position.x - Screen.width / 2f) / half * tan, (position.y - half) / half * tan, 1f);
			return new Ray (transform.position, transform.rotation * local);
		}
	}

	// Moves its object straight toward the destination at its speed and stops at stoppingDistance.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public Vector3 destination;
		public bool hasPath;

		public bool SetDestination (Vector3 target) { destination = target; hasPath = true; return true; }

		internal void Move (float dt)
		{
			if (!hasPath) return;
			var pos = transform.position;
			float left = Vector3.Distance (pos, destination) - stoppingDistance;
			if (left <= 0) return;
			transform.position = Vector3.MoveTowards (pos, destination, Math.Min (speed * dt, left));
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName (string name) { return state == name; }
	}

	public struct AnimatorTransitionInfo
	{
		internal string transition;
		public bool IsName (string name) { return transition == name; }
	}

	// Parameters, current state and velocity; the host plays states and sets the velocity that a
	// clip's root motion would give.
	public class Animator : Behaviour
	{
		Dictionary<string, float> parameters = new Dictionary<string, float> ();
		public float speed = 1f;
		public bool applyRootMotion;
		public Vector3 velocity;
		public string state = "", transition = "";

		public void SetBool (string name, bool value) { parameters[name] = value ? 1 : 0; }
		public bool GetBool (string name) { return GetFloat (name) != 0; }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public float GetFloat (string name) { return parameters.TryGetValue (name, out var v) ? v : 0f; }
		/// <summary>
		/// The trigger stays set until it is changed; Unity resets a trigger once a transition uses
		/// it.
		/// </summary>
		public void SetTrigger (string name) { parameters[name] = 1; }
		public void Play (string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo { state = state }; }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo (int layerIndex) { return new AnimatorTransitionInfo { transition = transition }; }
		internal override void AfterCopy () { parameters = new Dictionary<string, float> (parameters); }
	}

	public class AnimationState
	{
		public float speed = 1f, time, length = 1f;
	}

	// Legacy animation: records what played, with each clip's speed, time and length.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public string clip = "";
		public int playCount;
		public string lastPlayed;

		public AnimationState this[string name] {
			get { if (!states.TryGetValue (name, out var s)) states[name] = s = new AnimationState (); return s; }
		}
		public bool Play () { return Play (clip); }
		public bool Play (string animation) { playCount++; lastPlayed = animation; return true; }
		internal override void AfterCopy () { states = new Dictionary<string, AnimationState> (); }
	}
}
