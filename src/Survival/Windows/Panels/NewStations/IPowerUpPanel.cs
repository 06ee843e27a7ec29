/*
 * Panel contract initialized with before and after bonus strings and the current level.
 */
namespace Survival.Windows.Panels.NewStations
{
    public interface IPowerUpPanel
    {
        void Initialize(string bonusBefore, string bonusAfter, int currentLevel);
    }
}
