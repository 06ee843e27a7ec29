using System.Collections.Generic;
using System.Linq;
using Survival.Interfaces;

namespace Containers.Controllers
{
    /// <summary>
    /// The activity buttons: the activities whose Check passes, highest priority first.
    /// </summary>
    public class ActivityController
    {
        private readonly List<IActivityNonThing> _activities;

        public ActivityController(List<IActivityNonThing> activities)
        {
            _activities = activities;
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
