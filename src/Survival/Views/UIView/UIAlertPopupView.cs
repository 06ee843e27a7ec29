namespace Survival.Views.UIView
{
    /// <summary>
    /// Alert popup: a message and an OK button.
    /// </summary>
    public class UIAlertPopupView : UIPopupWindow1Button
    {
    }
}
