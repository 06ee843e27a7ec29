using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A game timer with this id has run out.
    /// </summary>
    public class EndGameTimer : Signal<int, EndGameTimer> { }
}
