namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Something that stops while the game is paused.
    /// </summary>
    public interface IPause
    {
        bool Pause { set; }
    }
}
