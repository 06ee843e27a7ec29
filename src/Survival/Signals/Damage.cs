using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Damages the player: the kind of the damage (an enemy uid, hunger, thirst) and the amount.
    /// </summary>
    public class Damage : Signal<string, int, Damage> { }
}
