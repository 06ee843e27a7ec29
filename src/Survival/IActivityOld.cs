using Survival.Windows;
using Things.Enums;

namespace Survival
{
    /// <summary>
    /// Activity of the old button panel: shown when actual on the current screen and its Check
    /// passes.
    /// </summary>
    public interface IActivityOld
    {
        ThingUse Type { get; }
        string Icon { get; }
        int Priority { get; }
        bool IsActual(ScreenState state);
        void Act();
        bool Check();
    }
}
