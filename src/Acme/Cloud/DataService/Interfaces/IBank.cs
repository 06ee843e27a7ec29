using Acme.Gui.Interfaces;

namespace Acme.Cloud.DataService.Interfaces
{
    /// <summary>
    /// Marks the shop panel.
    /// </summary>
    public interface IBank : IPanel
    {
    }
}
