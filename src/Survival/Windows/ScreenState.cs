/*
 * Screen states, with None as the zero default value.
 */
namespace Survival.Windows
{
    public enum ScreenState
    {
        None,
        Backpack,
        Crafting,
        Pause,
        Swimming,
        Station,
        Opening
    }
}
