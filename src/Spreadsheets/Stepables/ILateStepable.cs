namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Advanced once a frame by the Stepper after every IStepable, unless paused.
    /// </summary>
    public interface ILateStepable
    {
        bool IsPaused { get; }
        void LateStep();
    }
}
