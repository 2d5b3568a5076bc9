/*
 * Lazily created singleton holding the fixed shop catalogue. The constructor indexes the array by
 * product ID. Purchase records the ID in PurchaseSaveData and saves it, then runs the item's grant
 * callback, so the purchase record is stored before the reward is applied.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class ShopItemManager {

    private Dictionary<string, ShopItem> shopItems;

    private static ShopItemManager instance;

    /// <summary>
    /// GetItems returns this array in this order. Each heart pack raises maxLifeCount by its
    /// amount, refills life and saves.
    /// </summary>
    private ShopItem[] shopItemsArray = {
        new ShopItem(ProductType.Consumable, "com.lanroria.app.monsterspuzzle.maxheart2", () => {
            GameSaveData gameSaveData = SavableSingleton<GameSaveData>.Instance;
            gameSaveData.maxLifeCount += 2;
            gameSaveData.RecoverFull();
            gameSaveData.Save();
        }),
        new ShopItem(ProductType.Consumable, "com.lanroria.app.monsterspuzzle.maxheart6", () => {
            GameSaveData gameSaveData = SavableSingleton<GameSaveData>.Instance;
            gameSaveData.maxLifeCount += 6;
            gameSaveData.RecoverFull();
            gameSaveData.Save();
        }),
        new ShopItem(ProductType.Consumable, "com.lanroria.app.monsterspuzzle.maxheart20", () => {
            GameSaveData gameSaveData = SavableSingleton<GameSaveData>.Instance;
            gameSaveData.maxLifeCount += 20;
            gameSaveData.RecoverFull();
            gameSaveData.Save();
        }),
        new ShopItem(ProductType.Consumable, "com.lanroria.app.monsterspuzzle.back10", () => {
            GameSaveData gameSaveData = SavableSingleton<GameSaveData>.Instance;
            // The rewind pack adds 10 rewind items and leaves lives unchanged.
            gameSaveData.rewindItemCount += 10;
            gameSaveData.Save();
        }),
        new ShopItem(ProductType.Consumable, "com.lanroria.app.monsterspuzzle.test001", () => {
            GameSaveData gameSaveData = SavableSingleton<GameSaveData>.Instance;
            gameSaveData.maxLifeCount += 3;
            gameSaveData.RecoverFull();
            gameSaveData.Save();
        }),
        new ShopItem(ProductType.NonConsumable, "com.lanroria.app.monsterspuzzle.test002", () => {
            GameSaveData gameSaveData = SavableSingleton<GameSaveData>.Instance;
            // This non-consumable sets maxLifeCount to exactly 10 instead of adding to it.
            gameSaveData.maxLifeCount = 10;
            gameSaveData.RecoverFull();
            gameSaveData.Save();
        })
    };

    private ShopItemManager () {
        shopItems = new Dictionary<string, ShopItem>();

        foreach (ShopItem each in shopItemsArray) {
            // Dictionary.Add throws ArgumentException on a repeated key, so every product ID in
            // the array must be unique.
            shopItems.Add(each.productId, each);
        }
    }

    public static ShopItemManager GetInstance () {
        if (instance == null) {
            instance = new ShopItemManager ();
        }
        return instance;
    }

    public ShopItem GetItem(string productId) {
        // The dictionary indexer throws KeyNotFoundException for an ID that is not in the
        // catalogue.
        return shopItems[productId];
    }

    public ShopItem[] GetItems() {
        // Returns the array itself, not a copy.
        return shopItemsArray;
    }

    public void Purchase (string productId) {

        // An unknown ID throws here, before anything is recorded or saved.
        ShopItem shopItem = shopItems[productId];

        PurchaseSaveData purchaseSaveData = SavableSingleton<PurchaseSaveData>.Instance;
        purchaseSaveData.SavePurchased(shopItem.productId);
        purchaseSaveData.Save();

        shopItem.Purchase();
    }
}
