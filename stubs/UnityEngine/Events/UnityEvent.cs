// Stand-in for UnityEngine.Events (UnityAction, UnityEvent and its one-argument form): listeners
// added in code, which Instantiate does not copy, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] List<Delegate> listeners;

		List<Delegate> Listeners { get { return listeners ?? (listeners = new List<Delegate> ()); } }

		protected void Add (Delegate call) { if (call != null) Listeners.Add (call); }

		/// <summary>The listeners in the order added. An exception in a listener goes to the caller, as in Unity.</summary>
		protected void Fire (object [] args)
		{
			foreach (Delegate call in Listeners.ToArray ()) {
				try {
					call.DynamicInvoke (args);
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture (e.InnerException ?? e).Throw ();
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener (UnityAction call) { Add (call); }

		public void Invoke () { Fire (new object [0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener (UnityAction<T0> call) { Add (call); }

		public void Invoke (T0 arg0) { Fire (new object [] { arg0 }); }
	}
}
