namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Takes damage; Damage returns true on the hit that kills.
    /// </summary>
    public interface IMortal
    {
        bool Damage(float damage);

        void Destroy();
    }
}
