using Zenject;

namespace Construct.Replace.Signals
{
    /// <summary>
    /// Signals of the replace (move a construction) mode.
    /// </summary>
    public class ReplaceSignals
    {
        /// <summary>
        /// Drops a replace in progress.
        /// </summary>
        public class Reset : Signal<Reset> { }

        public Reset ResetReplace { get; }

        public ReplaceSignals(Reset resetReplace)
        {
            ResetReplace = resetReplace;
        }
    }
}
