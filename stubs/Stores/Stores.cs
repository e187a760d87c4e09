// Stand-in for the platform app store (the Stores payment library). Billing is not rebuilt: every purchase is
// answered unpaid (cancelled), unless a test's own call to PayNext() makes the next one answer paid.
using System;
using System.Collections.Generic;

namespace Stores
{
    public static class AppStore
    {
        private static bool payNext;
        private static int transactions;

        public static readonly List<string> consumed = new List<string>();

        // For tests only: the next purchase is answered paid.
        public static void PayNext()
        {
            payNext = true;
        }

        // Calls back with the transaction id of a paid purchase, or null when it is cancelled.
        public static void Purchase(string storeId, Action<string> callback)
        {
            string transaction = payNext ? storeId + "." + (++transactions) : null;
            payNext = false;
            callback(transaction);
        }

        public static void Consume(string transactionId)
        {
            consumed.Add(transactionId);
        }
    }
}
