// Stand-in for the app store's billing. It always answers unpaid; only a test's own call to
// AnswerPaidForTests may make it answer paid. Nothing else sets it (no environment variable, no setting).
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class Store
    {
        static bool answerPaid;
        static readonly List<string> bought = new List<string>();

        /// <summary>Calls onResult(productId, paid) at once.</summary>
        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            bool paid = answerPaid;
            if (paid && !bought.Contains(productId)) bought.Add(productId);
            onResult(productId, paid);
        }

        /// <summary>Calls back with the products bought and paid so far.</summary>
        public static void RestorePurchases(Action<string[]> onRestored) { onRestored(bought.ToArray()); }

        /// <summary>Only a test's own call sets it; by default every answer is unpaid. Turning it off forgets what was bought.</summary>
        public static void AnswerPaidForTests(bool paid) { answerPaid = paid; if (!paid) bought.Clear(); }
    }
}
