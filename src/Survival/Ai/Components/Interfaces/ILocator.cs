namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Looks for the player around an enemy; pause stops the search.
    /// </summary>
    public interface ILocator : IPause
    {
    }
}
