namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Plays the hit reaction and the death of an enemy.
    /// </summary>
    public interface IMortalAnimation
    {
        void GetHit();
        void Die();
    }
}
