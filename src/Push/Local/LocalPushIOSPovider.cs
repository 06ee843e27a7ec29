/*
 * An ILocalPush whose methods all return without acting, including Initialize, which the
 * constructor calls. The int SendPush forwards to the LocalPushIDs overload with MATRYOSHKA, which
 * is also empty, so nothing is scheduled or cancelled.
 */
using Distribution;


namespace Push.Local
{
    public class LocalPushIOSPovider : ILocalPush
    {
        #region Mono 

        public LocalPushIOSPovider()
        {
            Initialize();
        }

        #endregion


        #region Methods 

        public void SendPush(LocalPushIDs id, string title, string message, long delay)
        {
        }
        
        public void SendPush(int id, string title, string message, long delay)
        {
            SendPush(LocalPushIDs.MATRYOSHKA, title, message, delay);
        }

        public void SendRepeatPush(LocalPushIDs id, string title, string message, long startDelay, long repeatDelay)
        {
        }

        public void SendPushInHour(LocalPushIDs id, string title, string message, int hour)
        {
        }

        public void CancelPush(LocalPushIDs id)
        {
        }
        
        public void CancelPush(int id)
        {
        }

        public void CancelAllPush()
        {
        }

        public void Initialize()
        {
        }

        #endregion
    }
}
