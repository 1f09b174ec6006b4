// Stand-in of the billing plug-in: every purchase answers unpaid unless a test has called Pay for that product.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class BillingStore
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        public static bool Initialized { get; private set; }

        public static void Initialize()
        {
            Initialized = true;
        }

        // Only a test calls this: the next purchases of the product go through as paid.
        public static void Pay(string product)
        {
            paid.Add(product);
        }

        public static void Reset()
        {
            paid.Clear();
        }

        public static void Purchase(string product, Action<bool> onResult)
        {
            bool ok = Initialized && paid.Contains(product);
            Debug.Log("Billing: purchase " + product + (ok ? " paid" : " not paid"));
            onResult(ok);
        }

        // Answers the products owned, i.e. the paid ones.
        public static void Restore(Action<string[]> onResult)
        {
            string[] owned = new string[paid.Count];
            paid.CopyTo(owned);
            Debug.Log("Billing: restore " + owned.Length + " products");
            onResult(owned);
        }
    }
}
