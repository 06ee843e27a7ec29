namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Walks an enemy to the point it is given.
    /// </summary>
    public interface IMover : INavigatorController
    {
    }
}
