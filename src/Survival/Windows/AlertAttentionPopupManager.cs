using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.Views.UIView;

namespace Survival.Windows
{
    /// <summary>
    /// The alert popup in its attention look (used by the pause window).
    /// </summary>
    public class AlertAttentionPopupManager : AlertPopupManager
    {
        public AlertAttentionPopupManager(UIAlertAttentionPopupView view, OnBack onBack,
            LocalizationManager localization) : base(view, onBack, localization)
        {
        }
    }
}
