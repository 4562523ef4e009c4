// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component's place on its
// GameObject, enabled state, coroutines (also by name), Invoke and print.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal bool awoken, started, enabledCalled;
		GameObject owner;

		internal virtual void Attach (GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		/// <summary>
		/// Only the strings are compared here, so a tag that is not defined just gives false, while
		/// Unity reports an undefined tag as an error.
		/// </summary>
		public bool CompareTag (string tag) { return owner.tag == tag; }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }

		public Component GetComponent (Type type) { return owner.GetComponent (type); }

		public Component GetComponent (string type) { return owner.GetComponent (type); }

		public T [] GetComponents<T> () { return owner.GetComponents<T> (); }

		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }

		public T GetComponentInChildren<T> (bool includeInactive) { return owner.GetComponentInChildren<T> (includeInactive); }

		public T [] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }

		public T [] GetComponentsInChildren<T> (bool includeInactive) { return owner.GetComponentsInChildren<T> (includeInactive); }

		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }

		public void SendMessage (string methodName) { owner.SendMessage (methodName); }

		public void SendMessage (string methodName, object value) { owner.SendMessage (methodName, value); }

		public void SendMessage (string methodName, object value, SendMessageOptions options) { owner.SendMessage (methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (!destroyed && gameObject != null && !gameObject.isAsset) EngineHost.EnabledChanged (this);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine> ();
		[NonSerialized] internal readonly List<EngineHost.Invocation> invocations = new List<EngineHost.Invocation> ();

		public bool useGUILayout { get; set; }

		public static void print (object message) { Debug.Log (message); }

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException (nameof (routine));
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine (this, routine, null);
			coroutines.Add (co);
			co.Step ();
			return co;
		}

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			object result = value == null ? EngineHost.Invoke (this, methodName) : EngineHost.Invoke (this, methodName, value);
			var routine = result as IEnumerator;
			if (routine == null) return null;
			Coroutine co = StartCoroutine (routine);
			if (co != null) co.methodName = methodName;
			return co;
		}

		public void StopCoroutine (IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray ()) if (co.root == routine) co.Stop ();
		}

		public void StopCoroutine (Coroutine routine) { if (routine != null) routine.Stop (); }

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray ()) if (co.methodName == methodName) co.Stop ();
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToArray ()) co.Stop ();
		}

		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, -1f); }

		/// <summary>
		/// A repeatRate of zero or less gives a single call here, which is how Invoke works,
		/// passing -1; Unity refuses a repeat rate that small.
		/// </summary>
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			invocations.Add (new EngineHost.Invocation { method = methodName, due = Time.time + time, repeat = repeatRate });
			EngineHost.Watch (this);
		}

		public void CancelInvoke () { invocations.Clear (); }

		public void CancelInvoke (string methodName) { invocations.RemoveAll (i => i.method == methodName); }

		public bool IsInvoking (string methodName) { return invocations.Exists (i => i.method == methodName); }

		public bool IsInvoking () { return invocations.Count > 0; }
	}
}
