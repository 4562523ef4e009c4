// Stand-in for UniRx's ReactiveProperty<T>: a value whose subscribers get the current value first,
// then each change (or each forced notification), through a System.Reactive subject.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
	public class ReactiveProperty<T> : IObservable<T>
	{
		readonly Subject<T> changes = new Subject<T> ();
		T current;

		public ReactiveProperty () { }

		public ReactiveProperty (T initialValue) { current = initialValue; }

		public T Value
		{
			get { return current; }
			set {
				if (EqualityComparer<T>.Default.Equals (current, value)) return;
				SetValueAndForceNotify (value);
			}
		}

		public void SetValueAndForceNotify (T value)
		{
			current = value;
			changes.OnNext (value);
		}

		public IDisposable Subscribe (IObserver<T> observer)
		{
			observer.OnNext (current);
			return changes.Subscribe (observer);
		}
	}
}
