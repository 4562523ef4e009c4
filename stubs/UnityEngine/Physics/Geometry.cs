// Stand-in for the physics engine's narrow phase: the world shape of a collider (an oriented box,
// or a capsule whose segment may shrink to a point for a sphere), ray tests against it with the
// surface normal, point distance, and overlap between two shapes. Used by Physics and the colliders.
using System;

namespace UnityEngine
{
	internal struct Shape
	{
		public bool isBox;
		public Vector3 center;          // box: its center
		public Vector3 ax, ay, az;      // box: its unit axes in world space
		public Vector3 half;            // box: half its size along those axes
		public Vector3 a, b;            // capsule: the ends of its segment (equal for a sphere)
		public float radius;            // capsule and sphere

		public static Shape Box (Vector3 center, Quaternion rotation, Vector3 half)
		{
			return new Shape {
				isBox = true, center = center, half = half,
				ax = rotation * Vector3.right, ay = rotation * Vector3.up, az = rotation * Vector3.forward
			};
		}

		public static Shape Capsule (Vector3 a, Vector3 b, float radius)
		{
			return new Shape { a = a, b = b, radius = radius, center = (a + b) * 0.5f };
		}
	}

	internal static class Geometry
	{
		const int Steps = 30;

		public static Bounds BoundsOf (Shape s)
		{
			if (s.isBox) {
				var e = new Vector3 ();
				for (int i = 0; i < 3; i++)
					e [i] = Math.Abs (s.ax [i]) * s.half.x + Math.Abs (s.ay [i]) * s.half.y + Math.Abs (s.az [i]) * s.half.z;
				return new Bounds (s.center, e * 2f);
			}
			var r = new Vector3 (s.radius, s.radius, s.radius);
			var box = new Bounds ();
			box.SetMinMax (Vector3.Min (s.a, s.b) - r, Vector3.Max (s.a, s.b) + r);
			return box;
		}

		static Vector3 ToLocal (Shape s, Vector3 p)
		{
			Vector3 d = p - s.center;
			return new Vector3 (Vector3.Dot (d, s.ax), Vector3.Dot (d, s.ay), Vector3.Dot (d, s.az));
		}

		static Vector3 ToWorld (Shape s, Vector3 local)
		{
			return s.center + s.ax * local.x + s.ay * local.y + s.az * local.z;
		}

		public static Vector3 OnSegment (Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			if (len < 1E-12f) return a;
			return a + ab * Mathf.Clamp01 (Vector3.Dot (p - a, ab) / len);
		}

		/// <summary>The point of the shape nearest to p; p itself when inside.</summary>
		public static Vector3 ClosestPoint (Shape s, Vector3 p)
		{
			if (s.isBox) {
				Vector3 l = ToLocal (s, p);
				for (int i = 0; i < 3; i++) l [i] = Mathf.Clamp (l [i], -s.half [i], s.half [i]);
				return ToWorld (s, l);
			}
			Vector3 q = OnSegment (s.a, s.b, p);
			Vector3 d = p - q;
			float m = d.magnitude;
			return m <= s.radius ? p : q + d * (s.radius / m);
		}

		/// <summary>Distance from p to the shape, 0 inside.</summary>
		public static float Distance (Shape s, Vector3 p)
		{
			if (s.isBox) return (ClosestPoint (s, p) - p).magnitude;
			return Math.Max (0f, (p - OnSegment (s.a, s.b, p)).magnitude - s.radius);
		}

		/// <summary>True when the point lies strictly inside the shape grown by inflate.</summary>
		static bool Inside (Shape s, Vector3 p, float inflate)
		{
			if (s.isBox) {
				Vector3 l = ToLocal (s, p);
				for (int i = 0; i < 3; i++) if (Math.Abs (l [i]) >= s.half [i] + inflate) return false;
				return true;
			}
			return (p - OnSegment (s.a, s.b, p)).magnitude < s.radius + inflate;
		}

		/// <summary>Where a ray (unit direction) first enters the shape grown by inflate (a box grows
		/// on each face, which makes its corners square). A ray that starts inside finds nothing, as
		/// in Unity.</summary>
		public static bool Raycast (Shape s, Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			if (Inside (s, origin, inflate)) return false;
			return s.isBox ? RayBox (s, origin, dir, inflate, out distance, out normal)
				: RayCapsule (s, origin, dir, s.radius + inflate, out distance, out normal);
		}

		static bool RayBox (Shape s, Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 o = ToLocal (s, origin);
			var d = new Vector3 (Vector3.Dot (dir, s.ax), Vector3.Dot (dir, s.ay), Vector3.Dot (dir, s.az));
			double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				double h = s.half [i] + inflate;
				if (Math.Abs (d [i]) < 1E-9) {
					if (Math.Abs (o [i]) > h) return false;
					continue;
				}
				double t1 = (-h - o [i]) / d [i], t2 = (h - o [i]) / d [i];
				if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (axis < 0 || tMin < 0) return false;
			distance = (float)tMin;
			Vector3 a = axis == 0 ? s.ax : axis == 1 ? s.ay : s.az;
			normal = d [axis] > 0 ? -a : a;
			return true;
		}

		static bool RaySphere (Vector3 c, float r, Vector3 origin, Vector3 dir, out float t)
		{
			t = 0f;
			Vector3 oc = origin - c;
			float b = Vector3.Dot (oc, dir);
			float h = b * b - (oc.sqrMagnitude - r * r);
			if (h < 0f) return false;
			t = -b - (float)Math.Sqrt (h);
			return t >= 0f;
		}

		static bool RayCapsule (Shape s, Vector3 origin, Vector3 dir, float r, out float distance, out Vector3 normal)
		{
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			float t;
			if (RaySphere (s.a, r, origin, dir, out t)) distance = t;
			if (RaySphere (s.b, r, origin, dir, out t) && t < distance) distance = t;
			// The side of the cylinder between the two ends.
			Vector3 ba = s.b - s.a, oa = origin - s.a;
			float baba = ba.sqrMagnitude, bard = Vector3.Dot (ba, dir), baoa = Vector3.Dot (ba, oa);
			float k2 = baba - bard * bard;
			if (baba > 1E-12f && k2 > 1E-9f) {
				float k1 = baba * Vector3.Dot (dir, oa) - baoa * bard;
				float k0 = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba;
				float h = k1 * k1 - k2 * k0;
				if (h >= 0f) {
					t = (-k1 - (float)Math.Sqrt (h)) / k2;
					float y = baoa + t * bard;
					if (t >= 0f && y > 0f && y < baba && t < distance) distance = t;
				}
			}
			if (float.IsPositiveInfinity (distance)) return false;
			Vector3 p = origin + dir * distance;
			normal = (p - OnSegment (s.a, s.b, p)).normalized;
			return true;
		}

		/// <summary>True when two shapes touch or overlap.</summary>
		public static bool Overlap (Shape s, Shape o)
		{
			if (s.isBox && o.isBox) return BoxBox (s, o);
			if (s.isBox) return SegmentWithin (o, s, o.radius);
			if (o.isBox) return SegmentWithin (s, o, s.radius);
			return SegmentWithin (s, o, s.radius + o.radius);
		}

		/// <summary>True when some point of capsule c's segment lies within limit of the other shape
		/// (its surface, or its segment when it is a capsule too). Distance to a convex shape along a
		/// segment is convex, so a ternary search finds its least value.</summary>
		static bool SegmentWithin (Shape c, Shape other, float limit)
		{
			Func<Vector3, float> dist = other.isBox ? (Func<Vector3, float>)(p => Distance (other, p))
				: p => (p - OnSegment (other.a, other.b, p)).magnitude;
			if (dist (c.a) <= limit) return true;
			if ((c.b - c.a).sqrMagnitude < 1E-12f) return false;
			float lo = 0f, hi = 1f;
			for (int i = 0; i < Steps; i++) {
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				float d1 = dist (Vector3.LerpUnclamped (c.a, c.b, m1)), d2 = dist (Vector3.LerpUnclamped (c.a, c.b, m2));
				if (d1 <= limit || d2 <= limit) return true;
				if (d1 <= d2) hi = m2; else lo = m1;
			}
			return dist (c.b) <= limit;
		}

		/// <summary>Separating axis test of two oriented boxes.</summary>
		static bool BoxBox (Shape s, Shape o)
		{
			Vector3 [] sa = { s.ax, s.ay, s.az }, oa = { o.ax, o.ay, o.az };
			Vector3 between = o.center - s.center;
			for (int i = 0; i < 3; i++) {
				if (Separates (sa [i], s, o, between)) return false;
				if (Separates (oa [i], s, o, between)) return false;
			}
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++) {
					Vector3 axis = Vector3.Cross (sa [i], oa [j]);
					if (axis.sqrMagnitude > 1E-8f && Separates (axis, s, o, between)) return false;
				}
			return true;
		}

		static bool Separates (Vector3 axis, Shape s, Shape o, Vector3 between)
		{
			return Math.Abs (Vector3.Dot (between, axis)) > Reach (s, axis) + Reach (o, axis);
		}

		static float Reach (Shape s, Vector3 axis)
		{
			return s.half.x * Math.Abs (Vector3.Dot (s.ax, axis)) + s.half.y * Math.Abs (Vector3.Dot (s.ay, axis))
				+ s.half.z * Math.Abs (Vector3.Dot (s.az, axis));
		}
	}
}
