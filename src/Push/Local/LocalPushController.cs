/*
 * Adapts IPushController to an IPushProvider, which is the PushAndroidProvider created with the
 * click callbacks; a single push is sent as a repeat count of 1 with zero repeat delay.
 */
using System;


namespace Push.Local
{
    public class LocalPushController : IPushController
    {
        private readonly IPushProvider _provider;

        public LocalPushController(Action<int> onLocal, Action<string> onFirebase)
        {
            _provider = new PushAndroidProvider(onLocal, onFirebase);
        }

        public void SendPush(int id, string title, string message, long delay)
        {
            _provider.SendPush(id, title, message, delay, 0, 1);
        }
        
        public void SendRepeatPush(int id, string title, string message, long startDelay, long repeatDelay, int repeatCount)
        {
            _provider.SendPush(id, title, message, startDelay, repeatDelay, repeatCount);
        }

        public void SendPushInHour(int id, string title, string message, int hour)
        {
            // Seconds from now to the given hour today, moved to tomorrow when that hour has
            // passed. Example: at 14:30:15 with hour 9, ((9 - 14) * 60 - 30) * 60 - 15 = -19815,
            // plus 86400 gives 66585.
            var delayInSecond = ((hour - DateTime.Now.Hour) * 60 - DateTime.Now.Minute ) * 60 - DateTime.Now.Second;
            if (delayInSecond < 0) delayInSecond += 24 * 60 * 60;
            _provider.SendPush(id, title, message, delayInSecond, 0, 1);
        }

        public void CancelPush(int id)
        {
            _provider.CancelPush(id);
        }

        public void CancelAllPush()
        {
            _provider.CancelAllPush();
        }
    }
}
