// Stand-in for DOTween (DG.Tweening): the tween calls the game's scripts make (DOTween.To, the
// transform shortcuts, SetDelay, OnUpdate, OnComplete). Tweens run on the engine stand-in's frame
// clock: each frame (EngineHost.OnFrame) adds Time.deltaTime, eases the value toward its end,
// and on reaching it calls OnComplete. A tween whose target object is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public delegate T DOGetter<out T> ();

	public delegate void DOSetter<in T> (T pNewValue);

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsed;
		internal int createdFrame;
		internal bool started, active = true;
		internal Action begin;
		internal Action<float> apply;
		internal TweenCallback onUpdate, onComplete;
	}

	public sealed class Tweener : Tween
	{
		/// <summary>begin reads the start value when the tween starts (after its delay); apply sets the eased value.</summary>
		internal Tweener (object target, float duration, Action begin, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
			TweenLoop.Add (this);
		}
	}

	public static class DOTween
	{
		public static Tweener To (DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener (null, duration, () => from = getter (), e => setter (from + (endValue - from) * e));
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T> (this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T OnUpdate<T> (this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	static class TweenLoop
	{
		const float Slack = 0.0001f;
		static readonly List<Tween> tweens = new List<Tween> ();

		static TweenLoop ()
		{
			EngineHost.OnFrame += Update;
			EngineHost.OnReset += Forget;
		}

		internal static void Add (Tween t)
		{
			t.createdFrame = Time.frameCount;
			tweens.Add (t);
		}

		// EngineHost.Reset destroys every object and winds the clock back to frame 0; the tweens of
		// before the reset end with it.
		static void Forget ()
		{
			foreach (Tween t in tweens) t.active = false;
			tweens.Clear ();
		}

		/// <summary>The default ease (out-quad): fast at first, slowing to the end.</summary>
		static float Ease (float p) { return p * (2f - p); }

		static void Update ()
		{
			foreach (Tween t in tweens.ToArray ()) {
				if (!t.active || t.createdFrame == Time.frameCount) continue;
				if (t.target is UnityEngine.Object o && !o) {
					t.active = false;
					continue;
				}
				t.elapsed += Time.deltaTime;
				if (t.elapsed + Slack < t.delay) continue;
				try {
					if (!t.started) {
						t.started = true;
						t.begin ();
					}
					float run = t.elapsed - t.delay;
					float p = t.duration <= 0f || run >= t.duration - Slack ? 1f : Mathf.Clamp01 (run / t.duration);
					t.apply (Ease (p));
					t.onUpdate?.Invoke ();
					if (p >= 1f) {
						t.active = false;
						t.onComplete?.Invoke ();
					}
				} catch (Exception e) {
					t.active = false;
					Debug.LogException (e);
				}
			}
			tweens.RemoveAll (t => !t.active);
		}
	}
}
