using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : SceneTest
{
    private const string MAX_HEART_2 = "com.lanroria.app.monsterspuzzle.maxheart2";
    private const string NON_CONSUMABLE = "com.lanroria.app.monsterspuzzle.test002";

    [Fact]
    public void PurchaseIsAnsweredUnpaidAndACompletedOneAddsLivesAndRecordsANonConsumable()
    {
        ShopItemUI heartItem = null;
        ShopItemUI nonConsumableItem = null;
        ShopPopup shop = Build<ShopPopup>(popup =>
        {
            popup.gameObject.AddComponent<Purchaser>();
            GetField<GameObject>(popup, "failedPanel").SetActive(false);
            GetField<GameObject>(popup, "succeededPanel").SetActive(false);
            heartItem = AddShopItem(popup, MAX_HEART_2);
            nonConsumableItem = AddShopItem(popup, NON_CONSUMABLE);
        });
        RunFrames(2);
        shop.OnSet(null);
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;

        heartItem.OnPurchaseButtonPressed();

        Assert.True(GetField<GameObject>(shop, "failedPanel").activeSelf);
        Assert.False(GetField<GameObject>(shop, "succeededPanel").activeSelf);
        Assert.Equal(5, saveData.maxLifeCount);

        StandInStore.CompletePurchase(MAX_HEART_2);
        Assert.True(GetField<GameObject>(shop, "succeededPanel").activeSelf);
        Assert.Equal(7, saveData.maxLifeCount);
        Assert.Equal(7, saveData.GetLifeCount());

        StandInStore.CompletePurchase(NON_CONSUMABLE);
        shop.UpdateShopItemUIs();
        Assert.True(SavableSingleton<PurchaseSaveData>.Instance.IsPurchased(NON_CONSUMABLE));
        Assert.False(nonConsumableItem.button.interactable);
        Assert.True(heartItem.button.interactable);
    }

    private static ShopItemUI AddShopItem(ShopPopup popup, string productId)
    {
        var obj = new GameObject(productId);
        obj.transform.SetParent(popup.transform, false);
        ShopItemUI item = obj.AddComponent<ShopItemUI>();
        item.productId = productId;
        FillSerializedFields(item);
        return item;
    }
}
