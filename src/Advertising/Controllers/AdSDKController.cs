using System;
using StandIns;

namespace Advertising.Controllers
{
    /// <summary>
    /// Calls into the ad network SDK.
    /// </summary>
    public class AdSDKController
    {
        /// <summary>
        /// Opens the app wall; onAppWall receives the dublons it pays.
        /// </summary>
        public void ShowAppwall(string placement, Action<int> onAppWall)
        {
            AdNetwork.ShowAppWall(placement, onAppWall);
        }
    }
}
