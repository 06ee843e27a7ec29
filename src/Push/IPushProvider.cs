namespace Push
{
    /// <summary>
    /// The platform side of notifications; delays are in seconds.
    /// </summary>
    public interface IPushProvider
    {
        void SendPush(int id, string title, string message, long startDelay, long repeatDelay, int repeatCount);
        void CancelPush(int id);
        void CancelAllPush();
    }
}
