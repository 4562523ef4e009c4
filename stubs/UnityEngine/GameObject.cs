// Stand-in for UnityEngine.GameObject: components, hierarchy through its Transform, tags, layers,
// active state (self and in hierarchy), lookups by name and tag, and SendMessage by name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool isAsset;
		internal Scene sceneOf;
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name, params Type [] componentTypes)
		{
			this.name = name;
			isAsset = EngineHost.BuildingAssets > 0;
			transform = Array.IndexOf (componentTypes, typeof (RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			transform.Attach (this);
			components.Add (transform);
			if (!isAsset) {
				sceneOf = EngineHost.SceneForNewObjects ();
				EngineHost.Register (this);
			}
			foreach (Type t in componentTypes) AddComponent (t);
		}

		public Transform transform { get; internal set; }

		public GameObject gameObject { get { return this; } }

		public Scene scene { get { return transform.root.gameObject.sceneOf; } }

		internal void MoveToScene (Scene target)
		{
			sceneOf = target;
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (active == value) return;
			bool wasActive = activeInHierarchy;
			if (!value && wasActive) EngineHost.Deactivate (this);
			active = value;
			if (value && activeInHierarchy) EngineHost.Activate (this);
		}

		public bool CompareTag (string tag) { return this.tag == tag; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type componentType)
		{
			if (componentType == typeof (Transform) || componentType == typeof (RectTransform)) return transform;
			var c = (Component)Activator.CreateInstance (componentType, true);
			c.Attach (this);
			components.Add (c);
			if (!isAsset) EngineHost.Added (c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType ().Name == type) return c;
			return null;
		}

		public T [] GetComponents<T> () { return components.Where (c => !c.destroyed && c is T).Cast<T> ().ToArray (); }

		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }

		public T GetComponentInChildren<T> (bool includeInactive)
		{
			T [] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all [0] : default (T);
		}

		public T [] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }

		public T [] GetComponentsInChildren<T> (bool includeInactive)
		{
			var found = new List<T> ();
			Collect (transform, includeInactive, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange (t.gameObject.GetComponents<T> ());
			foreach (Transform child in t.children.ToArray ()) Collect (child, includeInactive, found);
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null && !c.Equals (null)) return c;
			}
			return default (T);
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour && !c.destroyed)
					received |= value == null ? EngineHost.Call (c, methodName) || EngineHost.Call (c, methodName, new object [] { null })
						: EngineHost.Call (c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour> ())
				if (value == null) EngineHost.Call (m, methodName); else EngineHost.Call (m, methodName, value);
		}

		public static GameObject Find (string name)
		{
			string [] path = name.Trim ('/').Split ('/');
			foreach (GameObject go in EngineHost.LiveObjects ()) {
				if (!go.activeInHierarchy || go.name != path [path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == path [i];
				}
				if (match && (!name.StartsWith ("/") || t.parent == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag (tag); }

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return EngineHost.LiveObjects ().FirstOrDefault (go => go.activeInHierarchy && go.tag == tag);
		}

		public static GameObject [] FindGameObjectsWithTag (string tag)
		{
			return EngineHost.LiveObjects ().Where (go => go.activeInHierarchy && go.tag == tag).ToArray ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
