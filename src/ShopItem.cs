/*
 * Pairs a store product ID and product type with an optional grant callback. Purchase runs the
 * callback, or does nothing when none was given.
 */
using System;
using UnityEngine.Purchasing;

public class ShopItem
{
    public string productId;
    public UnityEngine.Purchasing.ProductType type;
    private Action onPurchase;

    public ShopItem(ProductType type, string productId, Action onPurchase = null) {
        this.type = type;
        this.productId = productId;

        this.onPurchase = onPurchase;
    }

    public void Purchase () {
        if (onPurchase != null) {
            onPurchase.Invoke();
        }
    }
}
