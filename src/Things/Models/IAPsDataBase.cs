using System;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// Data asset "IAPsDataBase": every store offer by uid.
    /// </summary>
    public class IAPsDataBase : ScriptableObject
    {
        public IAPItem[] Items = new IAPItem[0];

        /// <summary>
        /// Null when no offer has this uid.
        /// </summary>
        public IAPItem Get(string uid)
        {
            return Array.Find(Items, x => x.Uid == uid);
        }
    }
}
