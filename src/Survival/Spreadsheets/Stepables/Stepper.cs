using System.Collections.Generic;
using Spreadsheets.Stepables;
using Zenject;

namespace Survival.Spreadsheets.Stepables
{
    /// <summary>
    /// Each frame steps every bound IStepable, then late-steps every ILateStepable.
    /// </summary>
    public class Stepper : ITickable
    {
        private readonly List<IStepable> _stepables;
        private readonly List<ILateStepable> _lateStepables;

        public Stepper(List<IStepable> stepables, List<ILateStepable> lateStepables)
        {
            _stepables = stepables;
            _lateStepables = lateStepables;
        }

        /// <summary>
        /// Every Step runs before any LateStep in the same frame. A paused stepable is skipped but
        /// stays in the list.
        /// </summary>
        public void Tick()
        {
            foreach (var stepable in _stepables)
            {
                if (!stepable.IsPaused) stepable.Step();
            }
            foreach (var stepable in _lateStepables)
            {
                if (!stepable.IsPaused) stepable.LateStep();
            }
        }
    }
}
