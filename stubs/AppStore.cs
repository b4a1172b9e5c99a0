// Stand-in for the platform's app store, which is not rebuilt: every purchase answers unpaid and no product
// is owned. Only a test's own call to SetPaidForTest makes it answer paid for a product.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppStore
{
    static readonly Dictionary<string, string> _paid = new Dictionary<string, string>();

    /// <summary>For tests only: the product is paid at the price; a null price takes that back.</summary>
    public static void SetPaidForTest(string productId, string price)
    {
        if (price == null) _paid.Remove(productId);
        else _paid[productId] = price;
    }

    /// <summary>Calls back whether the product was paid, and at what price.</summary>
    public static void Buy(string productId, Action<bool, string> callback)
    {
        string t_price;
        bool t_paid = _paid.TryGetValue(productId, out t_price);
        Debug.Log("AppStore Buy " + productId + (t_paid ? " paid" : " unpaid"));
        callback(t_paid, t_price);
    }

    public static List<string> OwnedProducts() { return _paid.Keys.ToList(); }
}
