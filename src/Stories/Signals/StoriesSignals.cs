using Zenject;

namespace Stories.Signals
{
    public class StoriesSignals
    {
        /// <summary>
        /// Shows the story with this uid.
        /// </summary>
        public class Story : Signal<string, Story> { }
    }
}
