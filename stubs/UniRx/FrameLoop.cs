// Stand-in for UniRx's main-thread scheduling: the ticks of its frame and timer sources, run on the
// engine stand-in's frame loop (EngineHost.OnFrame, and OnPhysics for the fixed step).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public enum FrameCountType { Update, FixedUpdate, EndOfFrame }

	static class FrameLoop
	{
		/// <summary>A tick that runs once a frame, from the frame after it was added, until it returns false or is disposed.</summary>
		sealed class Entry : IDisposable
		{
			public Func<bool> tick;
			public int frame;
			public bool dead;
			public void Dispose () { dead = true; }
		}

		static readonly List<Entry> update = new List<Entry> ();
		static readonly List<Entry> fixedUpdate = new List<Entry> ();

		static FrameLoop ()
		{
			EngineHost.OnFrame += () => Run (update);
			EngineHost.OnPhysics += () => Run (fixedUpdate);
			EngineHost.OnReset += Forget;
		}

		internal static IDisposable Add (FrameCountType type, Func<bool> tick)
		{
			var entry = new Entry { tick = tick, frame = Time.frameCount };
			(type == FrameCountType.FixedUpdate ? fixedUpdate : update).Add (entry);
			return entry;
		}

		// EngineHost.Reset destroys every object and winds the clock back to frame 0: as in the player,
		// whose dispatcher object dies with the rest, the sources of before the reset stop.
		static void Forget ()
		{
			foreach (Entry e in update) e.dead = true;
			foreach (Entry e in fixedUpdate) e.dead = true;
			update.Clear ();
			fixedUpdate.Clear ();
		}

		static void Run (List<Entry> list)
		{
			foreach (Entry e in list.ToArray ()) {
				if (e.dead || e.frame == Time.frameCount) continue;
				bool more;
				try {
					more = e.tick ();
				} catch (Exception ex) {
					Debug.LogException (ex);
					more = false;
				}
				if (!more) e.dead = true;
			}
			list.RemoveAll (e => e.dead);
		}
	}
}
