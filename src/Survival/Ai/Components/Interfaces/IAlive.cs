namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Tells the attackers whether the enemy still lives.
    /// </summary>
    public interface IAlive
    {
        bool Alive { get; }
    }
}
