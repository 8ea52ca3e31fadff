// Stand-in for the Unity engine's runtime services: Time, Application, PlayerPrefs, Input, Screen,
// Debug, AndroidJavaClass (a device call, recorded and printed) and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeAsDouble, realtime;
		public static float deltaTime, unscaledDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;
		public static float time { get { return (float)timeAsDouble; } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }

		internal static void Advance (float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			realtime += dt;
			timeAsDouble += deltaTime;
		}

		internal static void Reset ()
		{
			timeAsDouble = realtime = 0; deltaTime = unscaledDeltaTime = 0;
			fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
		}
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static string productName = "Game";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		// Records for the host: levels asked for, pages opened, and whether Quit was called.
		public static List<string> levelsLoaded = new List<string> ();
		public static List<string> openedURLs = new List<string> ();
		public static bool quitCalled;

		/// <summary>
		/// Loading by index clears loadedLevelName and loading by name leaves loadedLevel as it
		/// was, unlike Unity, which sets both.
		/// </summary>
		public static void LoadLevel (int index)
		{
			levelsLoaded.Add (index.ToString ());
			Engine.UnloadScene ();
			loadedLevel = index;
			loadedLevelName = "";
		}
		public static void LoadLevel (string name)
		{
			levelsLoaded.Add (name);
			Engine.UnloadScene ();
			loadedLevelName = name;
		}
		/// <summary>
		/// Only records and logs; in Unity, Quit closes the player.
		/// </summary>
		public static void Quit () { quitCalled = true; Debug.Log ("Application.Quit"); }
		/// <summary>
		/// Only records and logs, unlike Unity, which opens the page.
		/// </summary>
		public static void OpenURL (string url) { openedURLs.Add (url); Debug.Log ("Application.OpenURL " + url); }

		internal static void Reset ()
		{
			loadedLevel = 0; loadedLevelName = ""; platform = RuntimePlatform.Android;
			levelsLoaded.Clear (); openedURLs.Clear (); quitCalled = false;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue = 0) { return ints.TryGetValue (key, out var v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public enum KeyCode { None, Escape }

	// Input is set by the host; presses last one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		static HashSet<KeyCode> keysUp = new HashSet<KeyCode> ();
		static HashSet<int> buttonsDown = new HashSet<int> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return buttonsDown.Contains (button); }
		/// <summary>
		/// An axis never set gives 0 here, unlike Unity, which throws for an axis not set up.
		/// </summary>
		public static float GetAxis (string axisName) { return axes.TryGetValue (axisName, out var v) ? v : 0f; }

		public static void ReleaseKey (KeyCode key) { keysUp.Add (key); }
		public static void PressMouse (int button, Vector3 position) { buttonsDown.Add (button); mousePosition = position; }
		public static void SetAxis (string axisName, float value) { axes[axisName] = value; }

		internal static void EndFrame () { keysUp.Clear (); buttonsDown.Clear (); }
		internal static void Reset () { EndFrame (); axes.Clear (); mousePosition = Vector3.zero; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public static class Cursor { public static bool visible = true; }

	public static class RenderSettings { public static Color ambientLight; }

	// Logs go to standard error, as the player's log would.
	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
	}

	public class AndroidJavaClass
	{
		public static List<string> calls = new List<string> ();
		readonly string className;
		public AndroidJavaClass (string className) { this.className = className; }
		/// <summary>
		/// Records and logs the call instead of calling into Java as Unity does.
		/// </summary>
		public void CallStatic (string methodName, params object[] args)
		{
			var call = className + "." + methodName + "(" + string.Join (", ", args) + ")";
			calls.Add (call);
			Debug.Log ("Device call " + call);
		}
	}

	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute (float height) { } }
	[AttributeUsage (AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent (Type type) { } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement { }
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static List<string> events = new List<string> ();
		public static AnalyticsResult CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			events.Add (customEventName);
			return AnalyticsResult.Ok;
		}
	}
}
