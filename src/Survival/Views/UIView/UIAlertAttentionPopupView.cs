namespace Survival.Views.UIView
{
    /// <summary>
    /// Attention alert popup: a message and an OK button.
    /// </summary>
    public class UIAlertAttentionPopupView : UIPopupWindow1Button
    {
    }
}
