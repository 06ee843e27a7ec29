using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Pauses (true) or resumes (false) the game.
    /// </summary>
    public class Pause : Signal<bool, Pause> { }
}
