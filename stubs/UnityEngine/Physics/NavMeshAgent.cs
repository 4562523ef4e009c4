// Stand-in for UnityEngine.AI.NavMeshAgent: no navigation mesh and no path finding. Each frame
// (on EngineHost.OnFrame) an enabled agent on an active object walks its transform straight toward
// its destination over the ground plane (its height stays), speeding up by its acceleration to its
// speed, stopping at its stopping distance, and turns to face where it walks.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		static readonly List<NavMeshAgent> agents = new List<NavMeshAgent> ();
		static bool hooked;

		[NonSerialized] Vector3 target;
		[NonSerialized] bool hasTarget;
		[NonSerialized] float currentSpeed;
		[NonSerialized] Vector3 currentVelocity;

		public float speed = 3.5f;
		public float acceleration = 8f;
		public float angularSpeed = 120f;
		public float stoppingDistance;
		public bool updateRotation = true;

		internal override void Attach (GameObject go)
		{
			base.Attach (go);
			agents.Add (this);
			if (hooked) return;
			hooked = true;
			EngineHost.OnFrame += Step;
		}

		bool Live { get { return !destroyed && enabled && !gameObject.isAsset && gameObject.activeInHierarchy; } }

		public Vector3 destination
		{
			get { return hasTarget ? target : transform.position; }
			set { SetDestination (value); }
		}

		/// <summary>Sets where the agent walks; only an enabled agent on an active object takes it.</summary>
		public bool SetDestination (Vector3 target)
		{
			if (!Live) {
				Debug.LogError ("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			this.target = target;
			hasTarget = true;
			return true;
		}

		/// <summary>Distance left to the destination over the ground plane.</summary>
		public float remainingDistance { get { return hasTarget ? Flat (target - transform.position).magnitude : 0f; } }

		public Vector3 velocity { get { return currentVelocity; } }

		static Vector3 Flat (Vector3 v) { return new Vector3 (v.x, 0f, v.z); }

		static void Step ()
		{
			agents.RemoveAll (a => a.destroyed);
			foreach (NavMeshAgent a in agents.ToArray ()) a.Move (Time.deltaTime);
		}

		/// <summary>A disabled or inactive agent drops its destination, as leaving the mesh does.</summary>
		void Move (float dt)
		{
			if (gameObject.isAsset) return;
			if (!Live) {
				hasTarget = false;
				currentSpeed = 0f;
				currentVelocity = Vector3.zero;
				return;
			}
			Vector3 to = hasTarget ? Flat (target - transform.position) : Vector3.zero;
			float left = to.magnitude - stoppingDistance;
			if (left <= 1E-4f || dt <= 0f) {
				currentSpeed = 0f;
				currentVelocity = Vector3.zero;
				return;
			}
			currentSpeed = Math.Min (speed, currentSpeed + acceleration * dt);
			Vector3 dir = to / to.magnitude;
			float step = Math.Min (currentSpeed * dt, left);
			transform.position += dir * step;
			currentVelocity = dir * (step / dt);
			if (updateRotation)
				transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation (dir), angularSpeed * dt);
		}
	}
}
