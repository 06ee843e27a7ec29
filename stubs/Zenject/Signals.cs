// Stand-in for Zenject's old-style signals (Signal<TDerived> ... Signal<P1, P2, P3, P4, TDerived>).
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class SignalBase
    {
    }

    /// <summary>
    /// Keeps the listeners of a signal. As Zenject asserts, a listener is added once and removed only if present
    /// (otherwise ZenjectException).
    /// </summary>
    public abstract class SignalBase<TAction> : SignalBase where TAction : Delegate
    {
        private readonly List<TAction> _listeners = new List<TAction>();

        public void Listen(TAction listener)
        {
            if (_listeners.Contains(listener))
                throw new ZenjectException($"Listener {listener.Method.Name} already added to signal {GetType().Name}");
            _listeners.Add(listener);
        }

        public void Unlisten(TAction listener)
        {
            if (!_listeners.Remove(listener))
                throw new ZenjectException($"Listener {listener.Method.Name} not found on signal {GetType().Name}");
        }

        public bool Contains(TAction listener) => _listeners.Contains(listener);

        /// <summary>A copy, so a listener may unlisten itself while the signal fires.</summary>
        protected TAction[] Listeners => _listeners.ToArray();
    }

    public abstract class Signal<TDerived> : SignalBase<Action>
        where TDerived : Signal<TDerived>
    {
        public void Fire()
        {
            foreach (Action listener in Listeners) listener();
        }
    }

    public abstract class Signal<TParam1, TDerived> : SignalBase<Action<TParam1>>
        where TDerived : Signal<TParam1, TDerived>
    {
        public void Fire(TParam1 p1)
        {
            foreach (Action<TParam1> listener in Listeners) listener(p1);
        }
    }

    public abstract class Signal<TParam1, TParam2, TDerived> : SignalBase<Action<TParam1, TParam2>>
        where TDerived : Signal<TParam1, TParam2, TDerived>
    {
        public void Fire(TParam1 p1, TParam2 p2)
        {
            foreach (Action<TParam1, TParam2> listener in Listeners) listener(p1, p2);
        }
    }

    public abstract class Signal<TParam1, TParam2, TParam3, TDerived> : SignalBase<Action<TParam1, TParam2, TParam3>>
        where TDerived : Signal<TParam1, TParam2, TParam3, TDerived>
    {
        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3)
        {
            foreach (Action<TParam1, TParam2, TParam3> listener in Listeners) listener(p1, p2, p3);
        }
    }

    public abstract class Signal<TParam1, TParam2, TParam3, TParam4, TDerived>
        : SignalBase<Action<TParam1, TParam2, TParam3, TParam4>>
        where TDerived : Signal<TParam1, TParam2, TParam3, TParam4, TDerived>
    {
        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3, TParam4 p4)
        {
            foreach (Action<TParam1, TParam2, TParam3, TParam4> listener in Listeners) listener(p1, p2, p3, p4);
        }
    }
}
