// Stand-in for UniRx's ObservableWWW: GetWWW starts a UnityEngine.WWW when subscribed and, on the
// frame loop, sends it once it is done (then completes), or an error when it failed; unsubscribing
// before then cancels the transfer.
using System;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static class ObservableWWW
	{
		public static IObservable<WWW> GetWWW (string url)
		{
			return Rx.Create<WWW> (observer => {
				var www = new WWW (url);
				IDisposable tick = FrameLoop.Add (FrameCountType.Update, () => {
					if (!www.isDone) return true;
					if (!string.IsNullOrEmpty (www.error)) observer.OnError (new Exception (url + ": " + www.error));
					else {
						observer.OnNext (www);
						observer.OnCompleted ();
					}
					return false;
				});
				// Unsubscribing before the reply arrives cancels the transfer.
				return System.Reactive.Disposables.Disposable.Create (() => {
					tick.Dispose ();
					www.Dispose ();
				});
			});
		}
	}
}
