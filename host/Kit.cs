using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code, as the editor would have laid them out: objects, UI objects,
/// texts and buttons, and a filler for a component's references that a builder left unset.
/// </summary>
public static class Kit
{
	/// <summary>Every object made since the scene or prefab began, for Fill's lookups.</summary>
	static readonly List<GameObject> made = new List<GameObject> ();

	public static void Begin () { made.Clear (); }

	/// <summary>The root objects made since Begin.</summary>
	public static GameObject [] Roots ()
	{
		var roots = new List<GameObject> ();
		foreach (GameObject go in made) if (!go.Equals (null) && go.transform.parent == null) roots.Add (go);
		return roots.ToArray ();
	}

	public static GameObject Node (string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject (name);
		return Place (go, parent, active);
	}

	public static GameObject Ui (string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject (name, typeof (RectTransform));
		return Place (go, parent, active);
	}

	static GameObject Place (GameObject go, Transform parent, bool active)
	{
		if (parent != null) go.transform.SetParent (parent, false);
		if (!active) go.SetActive (false);
		made.Add (go);
		return go;
	}

	public static T Add<T> (string name, Transform parent, bool active = true) where T : Component
	{
		GameObject go = typeof (Behaviour).IsAssignableFrom (typeof (T)) && typeof (T).Namespace == "UnityEngine.UI"
			? Ui (name, parent, active) : Node (name, parent, active);
		return go.AddComponent<T> ();
	}

	public static Text Label (string name, Transform parent, string text = "")
	{
		Text t = Ui (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	public static Button Button (string name, Transform parent, UnityAction onClick, bool active = true)
	{
		Button b = Ui (name, parent, active).AddComponent<Button> ();
		if (onClick != null) b.onClick.AddListener (onClick);
		return b;
	}

	/// <summary>A button object with the component T whose method the tap calls.</summary>
	public static T Press<T> (string name, Transform parent, Func<T, UnityAction> call) where T : Component
	{
		Button button = Button (name, parent, null);
		T c = button.gameObject.AddComponent<T> ();
		button.onClick.AddListener (call (c));
		return c;
	}

	/// <summary>
	/// Fills each unset reference field (public or [SerializeField]) of the component: with the one
	/// object of the field's type made so far in this scene when there is exactly one, else with a
	/// new child named after the field.
	/// </summary>
	public static T Fill<T> (T component) where T : Component
	{
		for (Type t = component.GetType (); t != null && t != typeof (MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!(f.IsPublic || f.IsDefined (typeof (SerializeField))) || f.IsInitOnly) continue;
				if (!typeof (UnityEngine.Object).IsAssignableFrom (f.FieldType)) continue;
				if ((UnityEngine.Object)f.GetValue (component) != null) continue;
				f.SetValue (component, Resolve (f.FieldType, f.Name, component.transform));
			}
		return component;
	}

	static UnityEngine.Object Resolve (Type type, string name, Transform owner)
	{
		if (type == typeof (GameObject)) return Node (name, owner);
		if (type == typeof (Transform)) return Node (name, owner).transform;
		if (type == typeof (RectTransform)) return Ui (name, owner).transform;
		if (!typeof (Component).IsAssignableFrom (type)) return null;
		Component only = null;
		int count = 0;
		foreach (GameObject go in made)
			if (!go.Equals (null)) foreach (Component c in go.GetComponents<Component> ())
				if (type.IsInstanceOfType (c)) { only = c; count++; }
		if (count == 1) return only;
		if (type.IsAbstract) return null;
		GameObject child = type.Namespace == "UnityEngine.UI" || type.Namespace == "TMPro" ? Ui (name, owner) : Node (name, owner);
		return child.AddComponent (type);
	}
}
