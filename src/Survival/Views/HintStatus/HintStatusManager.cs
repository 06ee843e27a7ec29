namespace Survival.Views.HintStatus
{
    /// <summary>
    /// Hints shown beside status items.
    /// </summary>
    public class HintStatusManager
    {
        /// <summary>
        /// Side of its anchor on which a hint opens.
        /// </summary>
        public enum HintDirection
        {
            Left
        }
    }
}
