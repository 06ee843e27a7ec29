using Acme.Gui.Abstractions;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Screen that covers the game while an advertisement starts.
    /// </summary>
    public class AdvertiseSplash : AbstractWindow
    {
    }
}
