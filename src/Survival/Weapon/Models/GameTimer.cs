using System.Collections.Generic;
using System.Linq;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Weapon.Models
{
    /// <summary>
    /// Short timers that are not saved: each start returns an id (never 0), and EndGameTimer fires
    /// with that id when its time is up.
    /// </summary>
    public class GameTimer : ITickable
    {
        private readonly EndGameTimer _endGameTimer;
        private readonly Dictionary<int, float> _ends = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> _realTime = new Dictionary<int, bool>();
        private int _lastId;

        public GameTimer(EndGameTimer endGameTimer)
        {
            _endGameTimer = endGameTimer;
        }

        /// <summary>
        /// realTime timers run on real time, the others on game time.
        /// </summary>
        public int StartWithoutSave(float seconds, bool realTime)
        {
            var id = ++_lastId;
            _ends[id] = Now(realTime) + seconds;
            _realTime[id] = realTime;
            return id;
        }

        public void Tick()
        {
            foreach (var id in _ends.Keys.ToList())
            {
                if (Now(_realTime[id]) < _ends[id]) continue;
                _ends.Remove(id);
                _realTime.Remove(id);
                _endGameTimer.Fire(id);
            }
        }

        private static float Now(bool realTime)
        {
            return realTime ? Time.realtimeSinceStartup : Time.time;
        }
    }
}
