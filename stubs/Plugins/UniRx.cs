/*
 * Stands in for UniRx: timers and intervals handed on to System.Reactive on a scheduler that the
 * engine's frame clock advances by scaled time, AddTo(component), and ReactiveProperty<T>.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return System.Reactive.Linq.Observable.Timer(dueTime, FrameScheduler.Instance);
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return System.Reactive.Linq.Observable.Interval(period, FrameScheduler.Instance);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return System.Reactive.Linq.Observable.Where(source, predicate);
        }
    }

    // Virtual time that moves with the game's scaled time (Time.deltaTime each frame).
    static class FrameScheduler
    {
        static HistoricalScheduler scheduler;
        static double seconds;

        public static IScheduler Instance
        {
            get
            {
                if (scheduler == null)
                {
                    scheduler = new HistoricalScheduler();
                    EngineHost.Frame += (deltaTime, unscaledDeltaTime) =>
                    {
                        if (deltaTime <= 0)
                            return;
                        seconds += deltaTime;
                        try
                        {
                            scheduler.AdvanceTo(DateTimeOffset.MinValue + TimeSpan.FromTicks((long)Math.Round(seconds * TimeSpan.TicksPerSecond)));
                        }
                        catch
                        {
                            // A subscriber threw: leave the clock usable for the next frame.
                            scheduler.Stop();
                            throw;
                        }
                    };
                }
                return scheduler;
            }
        }
    }

    public static class DisposableExtensions
    {
        // Disposes the subscription when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            DisposeOnDestroy trigger = component.gameObject.GetComponent<DisposeOnDestroy>();
            if (trigger == null)
                trigger = component.gameObject.AddComponent<DisposeOnDestroy>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }

    public class DisposeOnDestroy : MonoBehaviour
    {
        internal readonly CompositeDisposable disposables = new CompositeDisposable();

        void OnDestroy()
        {
            disposables.Dispose();
        }
    }

    // A value whose subscribers get the current value first, then every change.
    public class ReactiveProperty<T> : IObservable<T>
    {
        readonly BehaviorSubject<T> subject;

        public ReactiveProperty(T initialValue)
        {
            subject = new BehaviorSubject<T>(initialValue);
        }

        public T Value
        {
            get { return subject.Value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(subject.Value, value))
                    subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subject.Subscribe(observer);
        }
    }
}
