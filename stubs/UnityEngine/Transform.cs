// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, local and world position,
// rotation and scale, and the point conversions between them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the hierarchy as child lists and works out world position, rotation and scale through
	/// the parent chain on each read.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// When the index is out of range, the list throws ArgumentOutOfRangeException here, while
		/// Unity throws a UnityException.
		/// </summary>
		public Transform GetChild (int index) { return children [index]; }

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public void SetParent (Transform p) { SetParent (p, true); }

		public void SetParent (Transform p, bool worldPositionStays)
		{
			if (p == parentTransform) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null) {
				p.children.Add (this);
				if (!gameObject.isAsset) gameObject.MoveToScene (p.root.gameObject.sceneOf);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
			if (gameObject.isAsset) return;
			bool isActive = gameObject.activeInHierarchy;
			if (wasActive && !isActive) EngineHost.Deactivate (gameObject);
			else if (!wasActive && isActive) EngineHost.Activate (gameObject);
		}

		static float Div (float a, float b) { return b == 0f ? a : a / b; }

		/// <summary>
		/// A root object gives 0 here, while Unity gives its place among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex () { return parentTransform == null ? 0 : parentTransform.children.IndexOf (this); }

		public void SetSiblingIndex (int index)
		{
			// A root object keeps its place here, unlike Unity, which reorders the scene's root
			// objects.
			if (parentTransform == null) return;
			parentTransform.children.Remove (this);
			parentTransform.children.Insert (Mathf.Clamp (index, 0, parentTransform.children.Count), this);
		}

		public void SetAsLastSibling () { SetSiblingIndex (int.MaxValue); }

		public void SetAsFirstSibling () { SetSiblingIndex (0); }

		public Transform Find (string n)
		{
			Transform t = this;
			foreach (string part in n.Split ('/')) {
				t = t.children.Find (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild (string n) { return Find (n); }

		public bool IsChildOf (Transform p)
		{
			for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true;
			return false;
		}

		public void DetachChildren ()
		{
			foreach (Transform c in children.ToArray ()) c.SetParent (null, true);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale (localScale, p) + localPosition;
			return parentTransform == null ? local : parentTransform.TransformPoint (local);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (localRotation) * (inParent - localPosition);
			return new Vector3 (Div (v.x, localScale.x), Div (v.y, localScale.y), Div (v.z, localScale.z));
		}

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }

		public void Translate (Vector3 translation) { Translate (translation, Space.Self); }

		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z), Space.Self); }

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection (translation) : translation;
		}

		public void Rotate (Vector3 eulers) { Rotate (eulers, Space.Self); }

		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z), Space.Self); }

		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler (eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void LookAt (Transform target) { LookAt (target.position); }

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation (dir);
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// This is only stored: unlike in Unity, setting it does not move localPosition, and
		/// localPosition does not change it.
		/// </summary>
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2 (100f, 100f);
		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);

		/// <summary>
		/// The size comes from sizeDelta alone: unlike Unity, it ignores stretched anchors and the
		/// parent's rect.
		/// </summary>
		public Rect rect { get { return new Rect (-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}

	public enum Space { World, Self }
}
