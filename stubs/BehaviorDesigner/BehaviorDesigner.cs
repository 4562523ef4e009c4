// Stand-in for Behavior Designer (BehaviorDesigner.Runtime and .Tasks): the task base classes,
// shared variables and attribute that the game's leftover task compiles against. Nothing runs
// behaviour trees here.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public abstract class SharedVariable<T>
	{
		public T Value { get; set; }
	}

	public class SharedVector3 : SharedVariable<Vector3> { }

	public class SharedGameObject : SharedVariable<GameObject> { }
}

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { Inactive, Failure, Success, Running }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class TaskCategoryAttribute : Attribute
	{
		public TaskCategoryAttribute (string category) { Category = category; }

		public string Category { get; }
	}

	public abstract class Task
	{
		protected GameObject gameObject;
		protected Transform transform;

		public virtual void OnStart () { }
		public virtual TaskStatus OnUpdate () { return TaskStatus.Success; }
		public virtual void OnReset () { }

		protected T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public abstract class Action : Task { }
}
