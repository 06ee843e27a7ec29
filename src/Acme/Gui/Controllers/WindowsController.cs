using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Windows;
using Zenject;

namespace Acme.Gui.Controllers
{
    /// <summary>
    /// Opens windows through their open signals and keeps them in a stack: a window replaces the
    /// current one (which is hidden until the new one goes back), a popup opens over it.
    /// OnBack closes the top window. The game is paused while a window is over the player screen.
    /// </summary>
    public class WindowsController
    {
        private class Entry
        {
            public AbstractWindowManager Window;
            public bool Hidden;
        }

        private readonly DiContainer _container;
        private readonly Dictionary<Type, object> _signals = new Dictionary<Type, object>();
        private readonly List<Entry> _stack = new List<Entry>();
        private readonly Pause _pause;
        private bool _paused;

        public WindowsController(DiContainer container, OnBack onBack, Pause pause)
        {
            _container = container;
            _pause = pause;
            onBack.Listen(Back);
        }

        /// <summary>
        /// The signal that opens window T; one per window type.
        /// </summary>
        public OpenSignal<T> Window<T>() where T : AbstractWindowManager
        {
            object signal;
            if (!_signals.TryGetValue(typeof(OpenSignal<T>), out signal)) {
                var open = new OpenSignal<T>();
                open.Listen(() => Open(_container.Resolve<T>(), null));
                signal = open;
                _signals.Add(typeof(OpenSignal<T>), signal);
            }

            return (OpenSignal<T>) signal;
        }

        /// <summary>
        /// The signal that opens window T1 and hands it the fired data first (IOpen&lt;T2&gt;).
        /// </summary>
        public OpenSignal<T1, T2> Window<T1, T2>() where T1 : AbstractWindowManager, IOpen<T2>
        {
            object signal;
            if (!_signals.TryGetValue(typeof(OpenSignal<T1, T2>), out signal)) {
                var open = new OpenSignal<T1, T2>();
                open.Listen(data => Open(_container.Resolve<T1>(), window => ((IOpen<T2>) window).Open(data)));
                signal = open;
                _signals.Add(typeof(OpenSignal<T1, T2>), signal);
            }

            return (OpenSignal<T1, T2>) signal;
        }

        private void Open(AbstractWindowManager window, Action<AbstractWindowManager> open)
        {
            // A window opened again leaves its old place in the stack.
            var index = _stack.FindIndex(e => e.Window == window);
            if (index >= 0) {
                if (!_stack[index].Hidden) {
                    window.Unlisten();
                }
                _stack.RemoveAt(index);
            }

            if (!(window is IPopUp) && _stack.Count > 0) {
                var current = _stack[_stack.Count - 1];
                if (!current.Hidden) {
                    current.Hidden = true;
                    current.Window.Unlisten();
                    current.Window.Hide(null);
                }
            }

            _stack.Add(new Entry {Window = window});
            open?.Invoke(window);
            window.Show();
            window.Listen();
            UpdatePause();
        }

        private void Back()
        {
            if (_stack.Count == 0) {
                return;
            }

            var top = _stack[_stack.Count - 1];
            _stack.RemoveAt(_stack.Count - 1);
            top.Window.Unlisten();
            top.Window.Hide(ShowBelow);
        }

        private void ShowBelow()
        {
            UpdatePause();
            if (_stack.Count == 0) {
                return;
            }

            var below = _stack[_stack.Count - 1];
            if (!below.Hidden) {
                return;
            }

            below.Hidden = false;
            below.Window.Show();
            below.Window.Listen();
        }

        /// <summary>
        /// Fires Pause(true) when a window opens over the player screen (the HUD window) and
        /// Pause(false) when the player screen is on top again.
        /// </summary>
        private void UpdatePause()
        {
            var screen = _stack.FindIndex(e => e.Window is PanelWindow<IHud>);
            var paused = screen >= 0 && screen < _stack.Count - 1;
            if (paused == _paused) {
                return;
            }

            _paused = paused;
            _pause.Fire(paused);
        }
    }
}
