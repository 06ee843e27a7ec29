using Survival.Ai.Enemy.Models;

namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// An enemy's attack, set up from its model.
    /// </summary>
    public interface IAttacker
    {
        void Initialize(IAlive alive, IAttackAnimation animation, EnemyModel model, float reaction);

        void SetEnable(bool enable);
    }
}
