// Stand-in for the app store's billing SDK that InAppManager calls. No purchase is ever paid here:
// every purchase answers unpaid, unless a test's own call to SetPaidForTest says otherwise.
using System;

namespace Billing
{
    public static class Store
    {
        static bool s_isPaid;

        /// <summary>Only for tests: makes the following purchases answer paid.</summary>
        public static void SetPaidForTest(bool isPaid) { s_isPaid = isPaid; }

        /// <summary>Answers onResult(paid, receipt, error).</summary>
        public static void Purchase(string productId, int count, Action<bool, string, string> onResult)
        {
            if (s_isPaid) onResult(true, "receipt-" + productId + "-" + count, null);
            else onResult(false, null, "unpaid");
        }
    }
}
