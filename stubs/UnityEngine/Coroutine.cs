// Stand-in for Unity's coroutines and yield instructions: null, WaitForSeconds(Realtime),
// WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, AsyncOperation, nested routines,
// other coroutines and CustomYieldInstruction; each resumes on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		object waitingFor;
		int yieldFrame;
		float yieldTime, yieldRealtime;
		internal bool done;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			root = routine;
			this.methodName = methodName;
			stack.Push (routine);
			EngineHost.running.Add (this);
		}

		internal void Stop ()
		{
			done = true;
			owner.coroutines.Remove (this);
			EngineHost.running.Remove (this);
		}

		internal void Resume (bool endOfFrame)
		{
			if (done) return;
			if (owner.destroyed) { Stop (); return; }
			if (Ready (endOfFrame)) Step ();
		}

		bool Ready (bool endOfFrame)
		{
			object y = waitingFor;
			if (y is WaitForEndOfFrame) return endOfFrame && !(yieldedAtEnd && yieldFrame == Time.frameCount);
			if (endOfFrame) return false;
			if (Time.frameCount <= yieldFrame) return false;
			if (y is WaitForSeconds w) return Time.time >= yieldTime + w.seconds - 0.0001f;
			if (y is WaitForSecondsRealtime r) return Time.realtimeSinceStartup >= yieldRealtime + r.waitTime - 0.0001f;
			if (y is AsyncOperation op) return op.isDone;
			if (y is CustomYieldInstruction c) return !c.keepWaiting;
			if (y is Coroutine other) return other.done;
			// WaitForFixedUpdate falls through to here, like any other unrecognised yield. It
			// resumes in the next frame's pass after Update, not right after the physics step as
			// in Unity.
			return true;
		}

		bool yieldedAtEnd;

		internal void Step ()
		{
			while (!done) {
				IEnumerator top = stack.Peek ();
				bool moved;
				try {
					moved = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					Stop ();
					return;
				}
				if (done) return;
				if (!moved) {
					stack.Pop ();
					if (stack.Count == 0) { Stop (); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) {
					stack.Push (nested);
					continue;
				}
				waitingFor = y;
				yieldFrame = Time.frameCount;
				yieldTime = Time.time;
				yieldRealtime = Time.realtimeSinceStartup;
				yieldedAtEnd = EngineHost.inEndOfFrame;
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until = -1f;
		public float waitTime;
		public WaitForSecondsRealtime (float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get {
				if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
				return Time.realtimeSinceStartup < until - 0.0001f;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil (Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate (); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile (Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate (); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Here progress jumps from 0 straight to 1 on completion. In Unity it moves through the
		/// values in between, and it holds at 0.9 while scene activation is not allowed.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		/// <summary>
		/// A handler added after Complete has run is never called here, while Unity calls such a
		/// handler at once.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal void Complete ()
		{
			isDone = true;
			completed?.Invoke (this);
		}
	}
}
