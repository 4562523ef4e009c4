// Stand-in for UnityEngine.Physics, RaycastHit and QueryTriggerInteraction: the queries the game's
// scripts make (OverlapSphere, Raycast, RaycastAll, SphereCast, BoxCast) against the enabled
// colliders of active objects, with layer masks, and the trigger messages: once a frame, before
// Update, OnTriggerEnter / OnTriggerExit go by name to both objects' behaviours when two colliders,
// one of them a trigger, start or stop overlapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public Vector3 point { get; internal set; }

		public Vector3 normal { get; internal set; }

		public float distance { get; internal set; }

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		const int AllLayers = -1;
		const int DefaultRaycastLayers = ~(1 << 2);

		static readonly List<Collider> colliders = new List<Collider> ();
		static readonly Dictionary<long, Collider []> touching = new Dictionary<long, Collider []> ();
		static bool hooked;

		internal static void Register (Collider c)
		{
			colliders.Add (c);
			if (hooked) return;
			hooked = true;
			EngineHost.OnPhysics += Step;
		}

		static IEnumerable<Collider> Candidates (int layerMask, QueryTriggerInteraction triggers)
		{
			foreach (Collider c in colliders.ToArray ()) {
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.isTrigger && triggers == QueryTriggerInteraction.Ignore) continue;
				yield return c;
			}
		}

		public static Collider [] OverlapSphere (Vector3 position, float radius, int layerMask = AllLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Candidates (layerMask, queryTriggerInteraction)
				.Where (c => Geometry.Distance (c.WorldShape (), position) <= radius).ToArray ();
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return First (Cast (origin, direction, maxDistance, layerMask, queryTriggerInteraction, (s, o, d) => Hit (s, o, d, 0f)), out hitInfo);
		}

		/// <summary>Every collider along the ray, nearest first (Unity leaves the order open).</summary>
		public static RaycastHit [] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast (origin, direction, maxDistance, layerMask, queryTriggerInteraction, (s, o, d) => Hit (s, o, d, 0f)).ToArray ();
		}

		public static RaycastHit [] RaycastAll (Ray ray, float maxDistance = Mathf.Infinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return RaycastAll (ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>Sweeps a sphere; the point is where it touches the collider. A collider the sphere
		/// overlaps at the start is not found, as in Unity.</summary>
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
			float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return First (Cast (origin, direction, maxDistance, layerMask, queryTriggerInteraction, (s, o, d) => Hit (s, o, d, radius)), out hitInfo);
		}

		/// <summary>Sweeps a box, taken as the axis-aligned box around it, against the axis-aligned
		/// bounds of each collider.</summary>
		public static bool BoxCast (Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo,
			Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 reach = Geometry.BoundsOf (Shape.Box (center, orientation, halfExtents)).extents;
			return First (Cast (center, direction, maxDistance, layerMask, queryTriggerInteraction, (s, o, d) => {
				Bounds b = Geometry.BoundsOf (s);
				Shape grown = Shape.Box (b.center, Quaternion.identity, b.extents + reach);
				RaycastHit? hit = Hit (grown, o, d, 0f);
				if (hit.HasValue) {
					RaycastHit h = hit.Value;
					h.point = b.ClosestPoint (h.point);
					hit = h;
				}
				return hit;
			}), out hitInfo);
		}

		static RaycastHit? Hit (Shape s, Vector3 origin, Vector3 dir, float radius)
		{
			float distance;
			Vector3 normal;
			if (!Geometry.Raycast (s, origin, dir, radius, out distance, out normal)) return null;
			return new RaycastHit { point = origin + dir * distance - normal * radius, normal = normal, distance = distance };
		}

		static List<RaycastHit> Cast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
			QueryTriggerInteraction triggers, Func<Shape, Vector3, Vector3, RaycastHit?> test)
		{
			var hits = new List<RaycastHit> ();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return hits;
			foreach (Collider c in Candidates (layerMask, triggers)) {
				RaycastHit? hit = test (c.WorldShape (), origin, dir);
				if (!hit.HasValue || hit.Value.distance > maxDistance) continue;
				RaycastHit h = hit.Value;
				h.collider = c;
				hits.Add (h);
			}
			return hits.OrderBy (h => h.distance).ToList ();
		}

		static bool First (List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits [0] : new RaycastHit ();
			return hits.Count > 0;
		}

		/// <summary>The frame's trigger step. A pair leaves the overlap set without OnTriggerExit when
		/// one of its colliders is disabled, deactivated or destroyed; it enters again when it comes back.</summary>
		static void Step ()
		{
			colliders.RemoveAll (c => c.destroyed);
			var live = new List<Collider> ();
			var shapes = new List<Shape> ();
			var boxes = new List<Bounds> ();
			var triggers = new List<int> ();
			foreach (Collider c in colliders) {
				if (!c.Live) continue;
				Shape s = c.WorldShape ();
				if (c.isTrigger) triggers.Add (live.Count);
				live.Add (c);
				shapes.Add (s);
				boxes.Add (Geometry.BoundsOf (s));
			}
			var now = new Dictionary<long, Collider []> ();
			var entered = new List<Collider []> ();
			foreach (int i in triggers) {
				Collider a = live [i];
				Vector3 min = boxes [i].min, max = boxes [i].max;
				for (int j = 0; j < live.Count; j++) {
					Collider b = live [j];
					if (j == i || (j < i && b.isTrigger)) continue;
					Vector3 omin = boxes [j].min, omax = boxes [j].max;
					if (min.x > omax.x || max.x < omin.x || min.y > omax.y || max.y < omin.y || min.z > omax.z || max.z < omin.z) continue;
					if (ReferenceEquals (a.gameObject, b.gameObject) || !Geometry.Overlap (shapes [i], shapes [j])) continue;
					long key = Key (a, b);
					Collider [] pair = { a, b };
					now [key] = pair;
					if (!touching.ContainsKey (key)) entered.Add (pair);
				}
			}
			var exited = touching.Where (p => !now.ContainsKey (p.Key) && p.Value [0].Live && p.Value [1].Live).Select (p => p.Value).ToList ();
			touching.Clear ();
			foreach (var p in now) touching [p.Key] = p.Value;
			foreach (Collider [] pair in exited) {
				Send (pair [0], "OnTriggerExit", pair [1]);
				Send (pair [1], "OnTriggerExit", pair [0]);
			}
			foreach (Collider [] pair in entered) {
				Send (pair [0], "OnTriggerEnter", pair [1]);
				Send (pair [1], "OnTriggerEnter", pair [0]);
			}
		}

		static long Key (Collider a, Collider b)
		{
			int x = a.GetInstanceID (), y = b.GetInstanceID ();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		/// <summary>Calls the message on every behaviour of the collider's object, disabled ones too,
		/// as Unity does, while that object is still active.</summary>
		static void Send (Collider self, string message, Collider other)
		{
			if (self.destroyed || !self.gameObject.activeInHierarchy) return;
			foreach (Component c in self.gameObject.components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed) EngineHost.Call (c, message, other);
		}
	}
}
