using System;

// In-app purchases of the garage through the billing plug-in: ad removal and cash packs.
public class InAppHandler
{
    public const string AdRemovalProduct = "remove_ads";

    public static event Action<bool> AdStatusRecieved = delegate { };
    public static event Action<int> CashPurchased = delegate { };

    public static void initialize()
    {
        Billing.BillingStore.Initialize();
    }

    public static void Purchase_AdRemoval()
    {
        Billing.BillingStore.Purchase(AdRemovalProduct, (bool paid) =>
        {
            AdStatusRecieved(paid);
        });
    }

    public static void RestorePurchases()
    {
        Billing.BillingStore.Restore((string[] products) =>
        {
            AdStatusRecieved(Array.IndexOf(products, AdRemovalProduct) >= 0);
        });
    }

    // A paid pack adds its cash to the wallet.
    public static void Purchase_Cash(string product, int cash)
    {
        Billing.BillingStore.Purchase(product, (bool paid) =>
        {
            if (paid)
            {
                ServerPreference.AddCash(cash);
                CashPurchased(cash);
            }
        });
    }
}
