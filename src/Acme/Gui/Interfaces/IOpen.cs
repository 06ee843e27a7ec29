namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A window that receives data when it is opened; Open runs before Show.
    /// </summary>
    public interface IOpen<T>
    {
        void Open(T data);
    }
}
