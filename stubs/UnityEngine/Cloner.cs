// Stand-in for Unity's Instantiate copy: clones a GameObject hierarchy with its components'
// serialized field values, pointing references inside the clone at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		internal static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map)
		{
			EngineHost.DeferActivation++;
			GameObject copy;
			try {
				copy = CloneNode (source, null, map);
				foreach (var pair in new List<KeyValuePair<Object, Object>> (map))
					if (pair.Key is Component c && !(c is Transform)) CopyFields (c, pair.Value, map, 0);
			} finally {
				EngineHost.DeferActivation--;
			}
			return copy;
		}

		static GameObject CloneNode (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = source.transform is RectTransform ? new GameObject (source.name, typeof (RectTransform)) : new GameObject (source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf) go.SetActive (false);
			map [source] = go;
			map [source.transform] = go.transform;
			if (parent != null) go.transform.SetParent (parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform) CopyFields (source.transform, go.transform, map, 0);
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map [c] = go.AddComponent (c.GetType ());
			foreach (Transform child in source.transform.children) CloneNode (child.gameObject, go.transform, map);
			return go;
		}

		static readonly Assembly engine = typeof (Object).Assembly;

		static void CopyFields (object source, object target, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = source.GetType (); t != null && t != typeof (Component) && t != typeof (Object) && t != typeof (object); t = t.BaseType) {
				if (t == typeof (Transform)) continue;
				bool native = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || typeof (Delegate).IsAssignableFrom (f.FieldType)) continue;
					if (!native && !((f.IsPublic || f.IsDefined (typeof (SerializeField))) && Serializable (f.FieldType))) continue;
					f.SetValue (target, CopyValue (f.GetValue (source), map, depth));
				}
			}
		}

		static bool Serializable (Type t)
		{
			// Any struct counts here and is then copied whole by CopyValue. Unity serializes only
			// its built-in structs and those marked [Serializable], so it would not copy a plain
			// custom struct field into the clone.
			if (t.IsPrimitive || t.IsEnum || t == typeof (string) || t.IsValueType || typeof (Object).IsAssignableFrom (t)) return true;
			if (t.IsArray) return t.GetArrayRank () == 1 && Serializable (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) return Serializable (t.GetGenericArguments () [0]);
			return t.IsClass && !t.IsAbstract && t.IsDefined (typeof (SerializableAttribute), false) && !typeof (Delegate).IsAssignableFrom (t);
		}

		/// <summary>
		/// A null field of a [Serializable] class type stays null in the clone here, whereas
		/// Unity's serializer fills such a field with a new instance.
		/// </summary>
		static object CopyValue (object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue (o, out Object mapped) ? mapped : o;
			Type t = value.GetType ();
			if (t.IsValueType || value is string || depth > 7) return value;
			if (value is Array a) {
				Array copy = Array.CreateInstance (t.GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue (CopyValue (a.GetValue (i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) {
				var copy = (IList)Activator.CreateInstance (t);
				foreach (object item in (IList)value) copy.Add (CopyValue (item, map, depth + 1));
				return copy;
			}
			if (Serializable (t) && t.IsDefined (typeof (SerializableAttribute), false)) {
				object copy = RuntimeHelpers.GetUninitializedObject (t);
				CopyFields (value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
