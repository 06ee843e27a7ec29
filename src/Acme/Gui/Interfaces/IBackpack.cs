namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A panel of the backpack window.
    /// </summary>
    public interface IBackpack : IPanel
    {
    }
}
