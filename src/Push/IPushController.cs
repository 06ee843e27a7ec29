namespace Push
{
    /// <summary>
    /// Schedules and cancels notifications; delays are in seconds.
    /// </summary>
    public interface IPushController
    {
        void SendPush(int id, string title, string message, long delay);
        void CancelPush(int id);
        void CancelAllPush();
    }
}
