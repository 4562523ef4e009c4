// Stand-in for UnityEngine.Object: names, instance ids, Unity's null semantics for destroyed
// objects, Destroy, Instantiate (a clone of the hierarchy and its serialized fields) and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;
		readonly int instanceId = ++nextInstanceId;
		string objectName = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID () { return instanceId; }

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !IsNull (o); }

		/// <summary>
		/// Two distinct destroyed objects are unequal here, because only reference identity is
		/// compared after the null check. Unity's Equals instead treats any two destroyed or null
		/// objects as equal, as == does in both.
		/// </summary>
		public override bool Equals (object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode () { return instanceId; }

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		public static void Destroy (Object obj, float t)
		{
			if (IsNull (obj)) return;
			EngineHost.ScheduleDestroy (obj, t);
		}

		public static void DestroyImmediate (Object obj)
		{
			if (IsNull (obj)) return;
			EngineHost.DestroyNow (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.MoveToScene (SceneManagement.SceneManager.DontDestroyScene);
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }

		public static T Instantiate<T> (T original, Transform parent) where T : Object { return Instantiate (original, parent, false); }

		public static T Instantiate<T> (T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Clone (original, parent, null, null, worldPositionStays);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Clone (original, null, position, rotation, true);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Clone (original, parent, position, rotation, true);
		}

		public static Object Instantiate (Object original) { return Clone (original, null, null, null, true); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Clone (original, null, position, rotation, true);
		}

		static Object Clone (Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
		{
			if (IsNull (original)) throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// An Object that is neither a GameObject nor a Component comes back as the very same
			// instance in this stub, unlike Unity, which returns a new copy of it, such as a copy
			// of a ScriptableObject.
			if (source == null) return original;
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Cloner.CloneTree (source, map);
			copy.name = source.name + "(Clone)";
			if (parent != null) copy.transform.SetParent (parent, worldPositionStays);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			EngineHost.Activate (copy);
			return map [original];
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }

		public static Object FindObjectOfType (Type type) { return FindObjectsOfType (type).FirstOrDefault (); }

		public static T [] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType (typeof (T)).Cast<T> ().ToArray (); }

		public static Object [] FindObjectsOfType (Type type)
		{
			var found = new List<Object> ();
			foreach (GameObject go in EngineHost.LiveObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType (go)) found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c) && !c.destroyed) found.Add (c);
			}
			return found.ToArray ();
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
}
