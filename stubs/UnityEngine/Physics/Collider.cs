// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider: each gives
// its world shape (from its transform's position, rotation and lossyScale) to Physics, which keeps
// every collider made in a scene for its queries and trigger messages.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		public bool isTrigger { get; set; }

		/// <summary>The world-space axis-aligned box around the collider.</summary>
		public Bounds bounds { get { return Geometry.BoundsOf (WorldShape ()); } }

		internal override void Attach (GameObject go)
		{
			base.Attach (go);
			Physics.Register (this);
		}

		/// <summary>Takes part in queries and triggers: enabled, on an active object of a scene.</summary>
		internal bool Live
		{
			get { return !destroyed && isEnabled && !gameObject.isAsset && gameObject.activeInHierarchy; }
		}

		internal virtual Shape WorldShape ()
		{
			return Shape.Capsule (transform.position, transform.position, 0f);
		}

		internal static float MaxAbs (float a, float b) { return Math.Max (Math.Abs (a), Math.Abs (b)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;

		public Vector3 size { get; set; } = Vector3.one;

		internal override Shape WorldShape ()
		{
			Vector3 s = Vector3.Scale (size, transform.lossyScale) * 0.5f;
			var half = new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z));
			return Shape.Box (transform.TransformPoint (center), transform.rotation, half);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;

		public float radius { get; set; } = 0.5f;

		internal override Shape WorldShape ()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint (center);
			return Shape.Capsule (c, c, Math.Abs (radius) * MaxAbs (MaxAbs (s.x, s.y), s.z));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		/// <summary>The axis the capsule lies along: 0 for X, 1 for Y, 2 for Z.</summary>
		public int direction { get; set; } = 1;

		internal override Shape WorldShape ()
		{
			Vector3 s = transform.lossyScale;
			int d = Mathf.Clamp (direction, 0, 2);
			float r = Math.Abs (radius) * MaxAbs (s [(d + 1) % 3], s [(d + 2) % 3]);
			float halfSegment = Math.Max (0f, Math.Abs (height * s [d]) * 0.5f - r);
			var local = new Vector3 ();
			local [d] = 1f;
			Vector3 axis = transform.rotation * local;
			Vector3 c = transform.TransformPoint (center);
			return Shape.Capsule (c - axis * halfSegment, c + axis * halfSegment, r);
		}
	}
}
