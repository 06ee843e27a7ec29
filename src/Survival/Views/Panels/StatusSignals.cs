using Zenject;

namespace Survival.Views.Panels
{
    /// <summary>
    /// Signals that show and hide the status details on the HUD status bar.
    /// </summary>
    public class StatusSignals
    {
        public class ShowSignal : Signal<ShowSignal> { }
        public class HideSignal : Signal<HideSignal> { }

        public ShowSignal Show { get; } = new ShowSignal();
        public HideSignal Hide { get; } = new HideSignal();
    }
}
