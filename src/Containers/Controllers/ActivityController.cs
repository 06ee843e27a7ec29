using System.Collections.Generic;
using System.Linq;
using Observer;
using Survival.Interfaces;
using Zenject;

namespace Containers.Controllers
{
    /// <summary>
    /// The activity buttons: the activities whose Check passes, highest priority first. Each frame
    /// it checks them, as the buttons are shown, and publishes in the "UseActivity" observer
    /// whether one of them is in use.
    /// </summary>
    public class ActivityController : ITickable
    {
        private readonly List<IActivityNonThing> _activities;
        private readonly ObserverLite<bool> _useActivity;

        public ActivityController(List<IActivityNonThing> activities, ObserverManager observerManager)
        {
            _activities = activities;
            _useActivity = observerManager.GetObserver<bool>("UseActivity");
        }

        public void Tick()
        {
            _activities.ForEach(a => a.Check());
            _useActivity.Value = _activities.Any(a => a.IsUse());
        }

        /// <summary>
        /// Acts with the activity on button index; nothing when fewer are available.
        /// </summary>
        public void PressButton(int index)
        {
            var available = _activities.Where(a => a.Check()).OrderByDescending(a => a.Priority).ToList();
            if (index < 0 || index >= available.Count) return;
            available[index].Act();
        }
    }
}
