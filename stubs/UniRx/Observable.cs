// Stand-in for UniRx's Observable factories the scripts call (Timer, Interval, TimerFrame,
// EveryUpdate, EveryFixedUpdate, ObserveEveryValueChanged), Disposable.Empty and Subscribe. Each
// source is a System.Reactive observable whose ticks run on the engine stand-in's frame loop and
// virtual clock (Time.time), so their callbacks run on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static class Observable
	{
		const float Slack = 0.0001f;

		/// <summary>Sends 0 once the time has passed on the virtual clock, then completes.</summary>
		public static IObservable<long> Timer (TimeSpan dueTime)
		{
			return Rx.Create<long> (observer => {
				float due = Time.time + (float)dueTime.TotalSeconds;
				return FrameLoop.Add (FrameCountType.Update, () => {
					if (Time.time < due - Slack) return true;
					observer.OnNext (0L);
					observer.OnCompleted ();
					return false;
				});
			});
		}

		/// <summary>Sends 0, 1, 2... each period on the virtual clock, at most once a frame.</summary>
		public static IObservable<long> Interval (TimeSpan period)
		{
			return Rx.Create<long> (observer => {
				float step = Mathf.Max (0f, (float)period.TotalSeconds);
				float next = Time.time + step;
				long count = 0;
				return FrameLoop.Add (FrameCountType.Update, () => {
					if (Time.time < next - Slack) return true;
					next += step;
					if (next < Time.time) next = Time.time;
					observer.OnNext (count++);
					return true;
				});
			});
		}

		/// <summary>Sends 0 once that many frames have run, then completes.</summary>
		public static IObservable<long> TimerFrame (int dueFrameCount, FrameCountType frameCountType = FrameCountType.Update)
		{
			return Rx.Create<long> (observer => {
				int due = Time.frameCount + dueFrameCount;
				return FrameLoop.Add (frameCountType, () => {
					if (Time.frameCount < due) return true;
					observer.OnNext (0L);
					observer.OnCompleted ();
					return false;
				});
			});
		}

		/// <summary>Sends the count of frames since the subscription, once a frame.</summary>
		public static IObservable<long> EveryUpdate () { return Every (FrameCountType.Update); }

		/// <summary>Sends the count of fixed steps since the subscription, once a physics step.</summary>
		public static IObservable<long> EveryFixedUpdate () { return Every (FrameCountType.FixedUpdate); }

		static IObservable<long> Every (FrameCountType type)
		{
			return Rx.Create<long> (observer => {
				long count = 0;
				return FrameLoop.Add (type, () => {
					observer.OnNext (count++);
					return true;
				});
			});
		}
	}

	public static class ObserveExtensions
	{
		/// <summary>Sends the selected value at once, then whenever a frame finds it changed; completes
		/// when the source is a destroyed engine object.</summary>
		public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty> (this TSource source, Func<TSource, TProperty> propertySelector, FrameCountType frameCountType = FrameCountType.Update)
			where TSource : class
		{
			return Rx.Create<TProperty> (observer => {
				EqualityComparer<TProperty> same = EqualityComparer<TProperty>.Default;
				TProperty last = propertySelector (source);
				observer.OnNext (last);
				return FrameLoop.Add (frameCountType, () => {
					if (source is UnityEngine.Object o && !o) {
						observer.OnCompleted ();
						return false;
					}
					TProperty now = propertySelector (source);
					if (same.Equals (last, now)) return true;
					last = now;
					observer.OnNext (now);
					return true;
				});
			});
		}
	}

	public static class ObservableExtensions
	{
		// Scripts that have only `using UniRx;` subscribe to the long-valued sources through this one.
		// Where `using System;` also brings System.Reactive's generic Subscribe<T>, this non-generic
		// form is the better match, so the call is not ambiguous.
		public static IDisposable Subscribe (this IObservable<long> source, Action<long> onNext)
		{
			return System.ObservableExtensions.Subscribe (source, onNext);
		}
	}

	public static class Disposable
	{
		public static readonly IDisposable Empty = System.Reactive.Disposables.Disposable.Empty;
	}
}
