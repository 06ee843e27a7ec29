namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A panel of the crafting window.
    /// </summary>
    public interface ICrafting : IPanel
    {
    }
}
