// Stand-in for the Unity player's loop: the frame loop on a virtual clock, Unity's messages found
// by name through reflection, activation, destruction at the end of the frame, Invoke timers and
// coroutines. The host (host/) and the tests drive it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;

		/// <summary>Raised once a frame after Update and coroutines, before LateUpdate.</summary>
		public static event Action OnFrame;

		/// <summary>Raised once a frame before Update: the physics step.</summary>
		public static event Action OnPhysics;

		/// <summary>Raised by Reset, after every object is gone: the stand-ins drop the state of the run before.</summary>
		public static event Action OnReset;

		internal static int BuildingAssets;
		internal static int DeferActivation;
		internal static bool inEndOfFrame;

		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly List<MonoBehaviour> invokers = new List<MonoBehaviour> ();
		internal static readonly List<Coroutine> running = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>> ();
		static readonly List<Task> tracked = new List<Task> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		internal class Invocation
		{
			public string method;
			public float due, repeat;
		}

		/// <summary>Builds prefabs and other assets: objects made inside never get messages.</summary>
		public static IDisposable BuildAsset ()
		{
			BuildingAssets++;
			return new Scope (() => BuildingAssets--);
		}

		sealed class Scope : IDisposable
		{
			readonly Action end;
			public Scope (Action end) { this.end = end; }
			public void Dispose () { end (); }
		}

		/// <summary>A task the next frame waits for (up to ten real seconds), so replies land on the frame loop.</summary>
		public static void Track (Task task)
		{
			lock (tracked) tracked.Add (task);
		}

		public static void Frame ()
		{
			Task [] waiting;
			lock (tracked) { waiting = tracked.ToArray (); tracked.Clear (); }
			if (waiting.Length > 0) Task.WaitAll (waiting.Select (t => t.ContinueWith (_ => { })).ToArray (), 10000);

			Time.Advance (FrameTime);
			Input.BeginFrame ();
			MonoBehaviour [] list = behaviours.ToArray ();
			foreach (MonoBehaviour m in list)
				if (!m.started && Live (m)) {
					m.started = true;
					Call (m, "Start");
				}
			Each (list, "FixedUpdate");
			OnPhysics?.Invoke ();
			Each (list, "Update");
			RunInvokes ();
			foreach (Coroutine co in running.ToArray ()) co.Resume (false);
			OnFrame?.Invoke ();
			Each (list, "LateUpdate");
			inEndOfFrame = true;
			foreach (Coroutine co in running.ToArray ()) co.Resume (true);
			inEndOfFrame = false;
			DestroyDue ();
			SceneManager.RunPending ();
		}

		public static void Run (float seconds)
		{
			float end = Time.time + seconds - FrameTime / 2f;
			do Frame (); while (Time.time < end);
		}

		/// <summary>Runs frames until the condition holds or the virtual time is up; tells which.</summary>
		public static bool RunUntil (Func<bool> condition, float seconds)
		{
			float end = Time.time + seconds;
			while (!condition ()) {
				if (Time.time >= end) return false;
				Frame ();
			}
			return true;
		}

		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) if (!go.destroyed && go.transform.parent == null) DestroyNow (go);
			objects.Clear ();
			behaviours.Clear ();
			invokers.Clear ();
			running.Clear ();
			doomed.Clear ();
			lock (tracked) tracked.Clear ();
			SceneManager.ResetScenes ();
			Time.ResetClock ();
			Application.isQuitting = false;
			OnReset?.Invoke ();
		}

		static bool Live (MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		static void Each (MonoBehaviour [] list, string message)
		{
			foreach (MonoBehaviour m in list) if (m.started && Live (m)) Call (m, message);
		}

		static void RunInvokes ()
		{
			foreach (MonoBehaviour m in invokers.ToArray ()) {
				if (m.destroyed) { invokers.Remove (m); continue; }
				foreach (Invocation i in m.invocations.ToArray ()) {
					if (i.due > Time.time + 0.0001f || !m.gameObject.activeInHierarchy) continue;
					if (i.repeat > 0f) i.due += i.repeat; else m.invocations.Remove (i);
					Call (m, i.method);
				}
				if (m.invocations.Count == 0) invokers.Remove (m);
			}
		}

		internal static void Watch (MonoBehaviour m) { if (!invokers.Contains (m)) invokers.Add (m); }

		/// <summary>Every live root object of the loaded scenes, DontDestroyOnLoad ones included.</summary>
		public static GameObject [] RootObjects () { return objects.Where (o => !o.destroyed && o.transform.parent == null).ToArray (); }

		internal static IEnumerable<GameObject> LiveObjects () { return objects.Where (o => !o.destroyed).ToArray (); }

		internal static void Register (GameObject go) { objects.Add (go); }

		internal static Scene SceneForNewObjects () { return SceneManager.SceneForNewObjects (); }

		internal static void Added (Component c)
		{
			if (c is MonoBehaviour m) behaviours.Add (m);
			if (DeferActivation == 0 && c.gameObject.activeInHierarchy) Wake (c);
		}

		static void Wake (Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) {
				c.awoken = true;
				if (c is MonoBehaviour) Call (c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !b.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy) {
				b.enabledCalled = true;
				if (c is MonoBehaviour) Call (c, "OnEnable");
			}
		}

		/// <summary>Wakes the objects of a tree that has just become active in the hierarchy.</summary>
		internal static void Activate (GameObject go)
		{
			if (DeferActivation > 0 || go.isAsset || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray ()) Wake (c);
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeSelf) Activate (child.gameObject);
		}

		internal static void Deactivate (GameObject go)
		{
			if (go.isAsset || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray ()) {
				if (c is Behaviour b && b.enabledCalled) {
					b.enabledCalled = false;
					if (c is MonoBehaviour) Call (c, "OnDisable");
				}
				if (c is MonoBehaviour m) m.StopAllCoroutines ();
			}
			foreach (Transform child in go.transform.children.ToArray ()) Deactivate (child.gameObject);
		}

		internal static void EnabledChanged (Behaviour b)
		{
			if (!b.gameObject.activeInHierarchy || DeferActivation > 0) return;
			if (b.enabled) Wake (b);
			else if (b.enabledCalled) {
				b.enabledCalled = false;
				if (b is MonoBehaviour) Call (b, "OnDisable");
			}
		}

		internal static void ScheduleDestroy (Object obj, float delay)
		{
			doomed.Add (new KeyValuePair<Object, float> (obj, Time.time + delay));
		}

		static void DestroyDue ()
		{
			foreach (var d in doomed.ToArray ()) {
				if (d.Value > Time.time + 0.0001f) continue;
				doomed.Remove (d);
				if (d.Key) DestroyNow (d.Key);
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj is GameObject go) {
				if (go.activeInHierarchy) Deactivate (go);
				DestroyTree (go);
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
			} else if (obj is Component c) {
				if (c is Transform) { DestroyNow (c.gameObject); return; }
				if (c is Behaviour b && b.enabledCalled) {
					b.enabledCalled = false;
					if (c is MonoBehaviour) Call (c, "OnDisable");
				}
				Forget (c);
				c.gameObject.components.Remove (c);
			} else obj.destroyed = true;
		}

		/// <summary>A parent's OnDestroy runs before its children go, so that it can still reach them
		/// and move some away (as the game's scripts hand pooled effects back).</summary>
		static void DestroyTree (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) Forget (c);
			foreach (Transform child in go.transform.children.ToArray ()) DestroyTree (child.gameObject);
			go.destroyed = true;
			objects.Remove (go);
		}

		static void Forget (Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour m) {
				m.StopAllCoroutines ();
				m.CancelInvoke ();
				if (m.awoken && !m.gameObject.isAsset) Call (m, "OnDestroy");
				behaviours.Remove (m);
			}
			c.destroyed = true;
		}

		/// <summary>Calls a method by name on every active, enabled behaviour; a method without
		/// parameters takes the call too.</summary>
		public static void SendToAll (string method, params object [] args)
		{
			foreach (MonoBehaviour m in behaviours.ToArray ())
				if (Live (m) && !m.gameObject.isAsset && !Call (m, method, args) && args.Length > 0) Call (m, method);
		}

		/// <summary>Calls a method by name (public or not) whose parameter count fits; tells whether one was found.
		/// A method that returns IEnumerator runs as a coroutine.</summary>
		public static bool Call (Component target, string method, params object [] args)
		{
			MethodInfo mi = Find (target.GetType (), method, args.Length);
			if (mi == null) return false;
			object result = Run (target, mi, args);
			if (result is IEnumerator routine && target is MonoBehaviour m && !m.destroyed && m.gameObject.activeInHierarchy)
				m.StartCoroutine (routine);
			return true;
		}

		internal static object Invoke (Component target, string method, params object [] args)
		{
			MethodInfo mi = Find (target.GetType (), method, args.Length);
			if (mi == null) {
				Debug.LogError ("Method " + method + " not found on " + target.GetType ().Name);
				return null;
			}
			return Run (target, mi, args);
		}

		static object Run (Component target, MethodInfo mi, object [] args)
		{
			try {
				return mi.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException ?? e);
				return null;
			} catch (ArgumentException) {
				return null;
			}
		}

		static MethodInfo Find (Type type, string method, int count)
		{
			string key = type.FullName + "." + method + "/" + count;
			if (methods.TryGetValue (key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (m => m.Name == method && m.GetParameters ().Length == count && !m.IsGenericMethodDefinition);
			methods [key] = found;
			return found;
		}
	}
}
