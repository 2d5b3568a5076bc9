/*
 * Keeps the set of purchased product IDs. They are stored in the productIds array for saving and
 * mirrored in a HashSet for lookups. AfterLoad and Clear rebuild the set from the array, so one of
 * them must run before IsPurchased or SavePurchased is called.
 */
using System;
using System.Collections.Generic;

public class PurchaseSaveData : SavableSingleton<PurchaseSaveData>
{
    private HashSet<String> purchasedProductIds;

    public String[] productIds;

    public int version = Constants.VERSION;

    public override void AfterLoad()
    {
        base.AfterLoad();
        // バージョンアップ時の処理
        UpdateVersion();
		// プロダクトIDからhashsetを作る
		InitPurchasedProductIds();
	}

	/// <summary>
	/// Duplicate IDs are ignored. A new ID replaces productIds with a fresh array copied from the
	/// set, which keeps the two in sync.
	/// </summary>
	public void SavePurchased(string productId)
	{
		if (!purchasedProductIds.Contains(productId))
		{
			purchasedProductIds.Add(productId);

			// 配列に変換して代入
			String[] newProductIds = new String[purchasedProductIds.Count];
			purchasedProductIds.CopyTo(newProductIds, 0);
			productIds = newProductIds;
		}

	}

	public bool IsPurchased(string productId)
	{
		return purchasedProductIds.Contains(productId);
	}

	public void Clear()
    {
        productIds = null;
	    // プロダクトIDからhashsetを作る
	    InitPurchasedProductIds();
    }

	private void InitPurchasedProductIds()
    {
	    purchasedProductIds = new HashSet<String>();
		if (productIds == null)
		{
			productIds = new String[] { };
		}
		foreach (string productId in productIds)
		{
			purchasedProductIds.Add(productId);
		}
    }

    public void UpdateVersion()
    {
    }

    public static class Constants
    {
        public const int VERSION = 1;
    }

}
