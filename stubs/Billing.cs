// Stand-in for the billing service: it takes no payment, so every purchase answers unpaid through
// the listener's PurchaseFailed.
using System;
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string sku);
    void PurchaseFailed(string sku);
}

public class GSSInAppPurchases
{
    public class SKU
    {
        public string ID;
    }

    public static readonly GSSInAppPurchases instance = new GSSInAppPurchases();

    // In the order MainMenuScript reads them.
    public readonly SKU[] SKUS = Array.ConvertAll(new[] { "remove_ads", "unlock_all_levels", "unlock_all_vehicles",
        "coins_2000", "coins_5000", "coins_10000", "coins_20000", "coins_35000" }, id => new SKU { ID = id });

    public static void PurchaseItem(string sku, IGSSInAppPurchases listener)
    {
        Debug.Log("Billing " + sku + " not paid");
        listener.PurchaseFailed(sku);
    }
}
