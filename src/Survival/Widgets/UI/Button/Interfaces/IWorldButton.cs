/*
 * Single-method contract for a world button that responds through OnClick.
 */
namespace Survival.Widgets.UI.Button.Interfaces
{
    public interface IWorldButton
    {
        void OnClick();
    }
}
