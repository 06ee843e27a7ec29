/*
 * An IPushProvider whose constructor, Initialize and push methods all return without acting, so
 * sends and cancels through it have no effect.
 */
namespace Push.Local
{
    public class PushIosPovider : IPushProvider
    {
        public PushIosPovider()
        {
            Initialize();
        }
    
        public void SendPush(int id, string title, string message, long startDelay, long repeatDelay, int repeatCount)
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
    }
}
