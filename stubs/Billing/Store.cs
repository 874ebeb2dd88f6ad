// Stand-in for the app store's billing SDK that InAppManager calls. No purchase is ever paid here:
// every purchase answers unpaid, unless a test's own call to SetPaidForTest says otherwise. A paid
// purchase's receipt is one the store issued; the game-server stand-in redeems it once.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class Store
    {
        static bool s_isPaid;
        static readonly HashSet<string> s_hsIssued = new HashSet<string>();

        /// <summary>Only for tests: makes the following purchases answer paid.</summary>
        public static void SetPaidForTest(bool isPaid) { s_isPaid = isPaid; }

        /// <summary>Answers onResult(paid, receipt, error).</summary>
        public static void Purchase(string productId, int count, Action<bool, string, string> onResult)
        {
            if (!s_isPaid) { onResult(false, null, "unpaid"); return; }
            string receipt = productId + "-" + Guid.NewGuid();
            s_hsIssued.Add(receipt);
            onResult(true, receipt, null);
        }

        /// <summary>For the server: whether the store issued this receipt and it was not redeemed before.</summary>
        public static bool Redeem(string receipt) { return receipt != null && s_hsIssued.Remove(receipt); }
    }
}
