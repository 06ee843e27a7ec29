// Stand-in for the app store's billing service: no store can be reached, so a purchase is answered unpaid.
using System;
using UnityEngine;

namespace StandIns
{
    public static class StoreBilling
    {
        private static bool _paidForTests;

        /// <summary>Answers at once: onFailed, unless a test has made purchases paid.</summary>
        public static void Purchase(string productId, Action onPaid, Action onFailed)
        {
            Debug.Log($"[billing] purchase {productId}: {(_paidForTests ? "paid" : "unpaid")}");
            if (_paidForTests) onPaid?.Invoke();
            else onFailed?.Invoke();
        }

        /// <summary>Only tests call this.</summary>
        public static void SetPaidForTests(bool paid) => _paidForTests = paid;
    }
}
