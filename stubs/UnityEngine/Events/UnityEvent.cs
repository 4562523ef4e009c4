// Stand-in for UnityEngine.Events (UnityAction, UnityEvent and its one- and two-argument forms):
// listeners added in code, plus persistent calls (a target object and a method name, as the
// editor stores them) that Instantiate copies with the clone and points at the clone's objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

	/// <summary>A call set up as the editor does: a method by name on an object, with the
	/// event's own arguments, or with one fixed argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public bool fixedArgument;
		public object argument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall> ();
		[NonSerialized] List<Delegate> listeners;

		List<Delegate> Listeners { get { return listeners ?? (listeners = new List<Delegate> ()); } }

		protected void Add (Delegate call) { if (call != null) Listeners.Add (call); }

		protected void Remove (Delegate call) { Listeners.Remove (call); }

		public void RemoveAllListeners () { Listeners.Clear (); }

		/// <summary>Adds a call the way the editor stores one: `methodName` on `target`, given the
		/// event's arguments. The call is copied with the object when it is instantiated.</summary>
		public void AddPersistentListener (Object target, string methodName)
		{
			persistentCalls.Add (new PersistentCall { target = target, methodName = methodName });
		}

		/// <summary>Adds an editor-style call that passes one fixed argument (as a static
		/// parameter in the editor), such as GameObject.SetActive with false.</summary>
		public void AddPersistentListener (Object target, string methodName, object argument)
		{
			persistentCalls.Add (new PersistentCall { target = target, methodName = methodName, fixedArgument = true, argument = argument });
		}

		public int GetPersistentEventCount () { return persistentCalls.Count; }

		public string GetPersistentMethodName (int index) { return persistentCalls [index].methodName; }

		public Object GetPersistentTarget (int index) { return persistentCalls [index].target; }

		/// <summary>Persistent calls first, then the listeners added in code, each in the order added.
		/// An exception in a listener goes to the caller, as in Unity.</summary>
		protected void Fire (object [] args)
		{
			foreach (PersistentCall call in persistentCalls.ToArray ()) {
				if (call.target == null || string.IsNullOrEmpty (call.methodName)) continue;
				object [] callArgs = call.fixedArgument ? new object [] { call.argument } : args;
				MethodInfo method = FindMethod (call.target.GetType (), call.methodName, callArgs.Length);
				if (method == null) {
					Debug.LogError ("UnityEvent: no method " + call.methodName + " with " + callArgs.Length + " parameter(s) on " + call.target.GetType ().Name);
					continue;
				}
				try {
					method.Invoke (call.target, callArgs);
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture (e.InnerException ?? e).Throw ();
				}
			}
			foreach (Delegate call in Listeners.ToArray ()) {
				try {
					call.DynamicInvoke (args);
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture (e.InnerException ?? e).Throw ();
				}
			}
		}

		static MethodInfo FindMethod (Type type, string name, int count)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length == count && !m.IsGenericMethodDefinition) return m;
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener (UnityAction call) { Add (call); }

		public void RemoveListener (UnityAction call) { Remove (call); }

		public void Invoke () { Fire (new object [0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener (UnityAction<T0> call) { Add (call); }

		public void RemoveListener (UnityAction<T0> call) { Remove (call); }

		public void Invoke (T0 arg0) { Fire (new object [] { arg0 }); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener (UnityAction<T0, T1> call) { Add (call); }

		public void RemoveListener (UnityAction<T0, T1> call) { Remove (call); }

		public void Invoke (T0 arg0, T1 arg1) { Fire (new object [] { arg0, arg1 }); }
	}
}
