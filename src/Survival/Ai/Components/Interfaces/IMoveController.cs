namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Receives the motion state from the mover and is polled by it every frame.
    /// </summary>
    public interface IMoveController
    {
        bool InMove { set; }

        void CheckMoveActivity();
    }
}
