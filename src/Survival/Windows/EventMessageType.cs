/*
 * Event message kinds, with None as the zero default value.
 */
namespace Survival.Windows
{
    public enum EventMessageType
    {
        None,
        Start,
        Finish,
        Timer,
        Status,
        Alert
    }
}
