namespace Survival.Views.UIView
{
    /// <summary>
    /// Asks whether to start a new game.
    /// </summary>
    public class UINewGameView : UIYesNoPopupView
    {
    }
}
