using System;
using UnityEngine;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// One vital (health, hunger, thirst): a value in [0, Maximum] that changes by Decay every
    /// Period seconds of Update; when it is empty each period reports Damage to the listener.
    /// </summary>
    [Serializable]
    public class Status
    {
        [SerializeField] private string _uid;
        [SerializeField] private int _start;
        [SerializeField] private int _maximum = 100;
        [SerializeField] private float _period;
        /// <summary>
        /// Change per period: negative drains, positive regenerates, 0 keeps the value.
        /// </summary>
        [SerializeField] private int _decay;
        [SerializeField] private int _damage;
        [SerializeField] private int _regenerate;

        [NonSerialized] private int _value;
        [NonSerialized] private bool _paused;
        [NonSerialized] private Action<string, int> _onEmpty;

        public string Uid { get { return _uid; } }
        public int Start { get { return _start; } }
        public int Value { get { return _value; } }
        public float Period { get { return _period; } }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }

        /// <summary>
        /// Amount a restore (video, station) adds.
        /// </summary>
        public int Regenerate
        {
            get { return _regenerate; }
            set { _regenerate = value; }
        }

        /// <summary>
        /// Seconds since the last periodic change.
        /// </summary>
        public float Timer { get; set; }

        /// <summary>
        /// Seconds since the last restore offer; the offer shows again after a full Period.
        /// </summary>
        public float TimerAdv { get; set; }

        public int CurrentAlertStep { get; set; }

        public void Listen(Action<string, int> onEmpty)
        {
            _onEmpty = onEmpty;
        }

        public void Unlisten()
        {
            _onEmpty = null;
        }

        /// <summary>
        /// While paused the status still changes, but an empty status hurts nobody.
        /// </summary>
        public void OnPause(bool isPaused)
        {
            _paused = isPaused;
        }

        public void SetValue(int value)
        {
            _value = Mathf.Clamp(value, 0, _maximum);
        }

        public void Change(int delta)
        {
            SetValue(_value + delta);
        }

        public void Update()
        {
            if (_period <= 0) return;
            Timer += Time.deltaTime;
            if (Timer < _period) return;
            Timer -= _period;

            if (_value == 0 && _decay <= 0)
            {
                if (!_paused && _onEmpty != null) _onEmpty(_uid, _damage);
                return;
            }
            Change(_decay);
        }
    }
}
