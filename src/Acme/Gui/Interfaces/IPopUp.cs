namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// Marks a window that opens over the current one instead of replacing it.
    /// </summary>
    public interface IPopUp
    {
    }
}
