using Observer;
using Save.Models;
using UnityEngine;
using Zenject;

namespace Construct.Controllers
{
    /// <summary>
    /// Runs the clock of the world (time of day, wrapping at DayLength) and the total play time,
    /// published as the "WorldTime" and "TotalPlayerTime" observers.
    /// </summary>
    public class WorldTimeManager : ITickable
    {
        public const float DayLength = 1200f;

        private readonly ObserverLite<float> _worldTime;
        private readonly ObserverLite<float> _totalPlayerTime;

        public WorldTimeManager(ObserverManager observerManager)
        {
            _worldTime = observerManager.GetObserver<float>("WorldTime");
            _totalPlayerTime = observerManager.GetObserver<float>("TotalPlayerTime");
        }

        public void SetTime(PlayerJson playerJson)
        {
            _worldTime.Value = playerJson.CurrentWorldTime % DayLength;
            _totalPlayerTime.Value = playerJson.TotalPlayerTime;
        }

        public void Tick()
        {
            _worldTime.Value = (_worldTime.Value + Time.deltaTime) % DayLength;
            _totalPlayerTime.Value += Time.deltaTime;
        }
    }
}
