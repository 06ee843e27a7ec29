/*
 * Implements ILocalPush by forwarding each call by method name to a native bridge, casting
 * LocalPushIDs values to int; the constructor creates an EditorBridge. Arguments go in the order
 * id, delay, title, message, and repeat pushes insert repeatDelay after startDelay.
 */
using Distribution;
using Extentons.Bridge;
using UnityEngine;


namespace Push.Local
{
    public class LocalPushAndroidProvider : ILocalPush
    {
        #region Fields 

        private const int ID_COUNT = 25;

        private readonly INativeBridge _bridge;

        #endregion


        #region Mono 

        public LocalPushAndroidProvider()
        {
            _bridge = new EditorBridge();
        }

        #endregion


        #region Methods 

        public void SendPush(LocalPushIDs id, string title, string message, long delay)
        {
            _bridge.Invoke("StartPush", (int) id, delay, title, message);
        }
        
        public void SendPush(int id, string title, string message, long delay)
        {
            _bridge.Invoke("StartPush", id, delay, title, message);
        }

        public void SendRepeatPush(LocalPushIDs id, string title, string message, long startDelay, long repeatDelay)
        {
            _bridge.Invoke("StartRepeatPush", (int) id, startDelay, repeatDelay, title, message);
        }

        public void SendPushInHour(LocalPushIDs id, string title, string message, int hour)
        {
            _bridge.Invoke("StartPushInTime", (int) id, hour, title, message);
        }

        public void CancelPush(LocalPushIDs id)
        {
            _bridge.Invoke("StopPush", (int) id);
        }
        
        public void CancelPush(int id)
        {
            _bridge.Invoke("StopPush", id);
        }

        public void CancelAllPush()
        {
            // Stops ID_COUNT + 1 ids, from DEBUT through DEBUT + 25 inclusive, so ids outside that
            // span stay scheduled.
            for (int i = (int)LocalPushIDs.DEBUT; i <= (int)LocalPushIDs.DEBUT + ID_COUNT; i++)
            {
                _bridge.Invoke("StopPush", i);
            }
        }

        #endregion
    }
}
