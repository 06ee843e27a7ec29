using Survival.Windows;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Shows an event message: its key and its kind.
    /// </summary>
    public class EventMessage : Signal<string, EventMessageType, EventMessage> { }
}
