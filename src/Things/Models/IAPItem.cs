using System;
using Acme.Market;

namespace Things.Models
{
    /// <summary>
    /// One offer of the IAP data. inapp_cost above 0 is a store price; 0 a video, -1 free
    /// dublons, -2 the app wall, -3 a random reward for a video.
    /// </summary>
    [Serializable]
    public class IAPItem
    {
        public string Uid;
        public string name_lang_key;
        public string Text;
        public string Icon_id;
        public float inapp_cost;
        public Valuable[] Rewards;
    }
}
