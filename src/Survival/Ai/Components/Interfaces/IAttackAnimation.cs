namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Plays the attack of an enemy.
    /// </summary>
    public interface IAttackAnimation
    {
        void Attack();
    }
}
