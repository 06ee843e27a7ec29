namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A panel of the HUD window.
    /// </summary>
    public interface IHud : IPanel
    {
    }
}
