namespace Survival.Views.UIView
{
    /// <summary>
    /// Crafting window of an upgradable station.
    /// </summary>
    public class UICraftUpgradableView : UICraftingView
    {
    }
}
