using Zenject;

namespace Statistics.Signals
{
    /// <summary>
    /// Removes the effects running on the player.
    /// </summary>
    public class SignalRemoveEffects : Signal<SignalRemoveEffects> { }
}
