namespace Survival
{
    /// <summary>
    /// Advanced once a frame by the Stepper unless paused.
    /// </summary>
    public interface IStepable
    {
        bool IsPaused { get; }
        void Step();
    }
}
