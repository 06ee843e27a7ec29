namespace Distribution
{
    /// <summary>
    /// A platform's local notifications, by fixed id or by number.
    /// </summary>
    public interface ILocalPush
    {
        void SendPush(LocalPushIDs id, string title, string message, long delay);
        void SendPush(int id, string title, string message, long delay);
        void SendRepeatPush(LocalPushIDs id, string title, string message, long startDelay, long repeatDelay);
        void SendPushInHour(LocalPushIDs id, string title, string message, int hour);
        void CancelPush(LocalPushIDs id);
        void CancelPush(int id);
        void CancelAllPush();
    }
}
