using Zenject;

namespace LoadLevelManager.Signals
{
    /// <summary>
    /// Starts looking for a place to build the element with this uid.
    /// </summary>
    public class FindConstructionPlace : Signal<string, FindConstructionPlace> { }
}
