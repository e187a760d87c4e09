// Stand-in for the platform app store (the Stores payment library): its device side, which takes an order and gives
// its receipt, and its back end, which the game server asks whether a receipt was paid. Billing is not rebuilt: a
// receipt is unpaid unless a test's own call to PayNext() makes the next one checked paid.
using System;
using System.Collections.Generic;

namespace Stores
{
    public static class AppStore
    {
        private static bool payNext;
        private static int transactions;

        public static readonly List<string> consumed = new List<string>();

        // For tests only: the next receipt checked is paid.
        public static void PayNext()
        {
            payNext = true;
        }

        // Calls back with the receipt (transaction id) of the order.
        public static void Purchase(string storeId, Action<string> callback)
        {
            callback(storeId + "." + (++transactions));
        }

        // The back end's answer to the game server's check of a receipt.
        public static bool Paid(string transactionId)
        {
            bool paid = payNext;
            payNext = false;
            return paid;
        }

        public static void Consume(string transactionId)
        {
            consumed.Add(transactionId);
        }
    }
}
