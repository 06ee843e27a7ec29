namespace Survival.Views.UIView
{
    /// <summary>
    /// Asks whether to leave the island for the raft.
    /// </summary>
    public class UIBackToRaftPopupView : UIYesNoPopupView
    {
    }
}
