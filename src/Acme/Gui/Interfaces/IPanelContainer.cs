namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A window view that hosts panels.
    /// </summary>
    public interface IPanelContainer : IWindow
    {
        void Attach(IPanel panel);
    }
}
