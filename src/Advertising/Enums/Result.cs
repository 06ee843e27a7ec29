namespace Advertising.Enums
{
    /// <summary>
    /// Outcome of a rewarded video. Callers read "watched to the end" under four names.
    /// </summary>
    public enum Result
    {
        Success,
        Finish = Success,
        Complete = Success,
        Completed = Success,
        Failed
    }
}
