using UnityEngine;

namespace Acme.Market
{
    /// <summary>
    /// The loading overlay shown while the store answers.
    /// </summary>
    public class Loading
    {
        public bool IsRunning { get; private set; }

        public void Run()
        {
            IsRunning = true;
            Debug.Log("[Loading] run");
        }

        public void Stop()
        {
            if (!IsRunning) return;
            IsRunning = false;
            Debug.Log("[Loading] stop");
        }
    }
}
