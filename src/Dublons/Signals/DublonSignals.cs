using System;
using Zenject;

namespace Dublons.Signals
{
    /// <summary>
    /// Signals that change the player's dublons.
    /// </summary>
    public class DublonSignals
    {
        /// <summary>
        /// Adds dublons: (amount, placement for analytics).
        /// </summary>
        public class Add : Signal<int, string, Add> { }

        /// <summary>
        /// Charges dublons once the purchase is settled: (cost, onEnough, onSubtracted, placement).
        /// When the player has the cost, onEnough gets the action that subtracts it; that action
        /// then runs onSubtracted.
        /// </summary>
        public class DelayedSubtract : Signal<int, Action<Action>, Action, string, DelayedSubtract> { }

        public Add DublonAdd { get; } = new Add();
        public DelayedSubtract DublonDelayedSubtract { get; } = new DelayedSubtract();
    }
}
