using Zenject;

namespace Localization.Signals
{
    /// <summary>
    /// Shows a localized message by key, or hides it.
    /// </summary>
    public class TextMessageSignals
    {
        public class ShowMessage : Signal<string, ShowMessage> { }
        public class HideMessage : Signal<HideMessage> { }

        public ShowMessage Show { get; } = new ShowMessage();
        public HideMessage Hide { get; } = new HideMessage();
    }
}
