namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// What every window view can do: appear and disappear.
    /// </summary>
    public interface IWindow
    {
        void Show();

        void Hide();
    }
}
