using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Window view whose panels are attached under it.
    /// </summary>
    public class UIPanelContainer : AbstractWindow, IPanelContainer
    {
        public void Attach(IPanel panel)
        {
            panel.Attach(transform);
        }
    }
}
