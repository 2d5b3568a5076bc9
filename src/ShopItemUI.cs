/*
 * One shop row. Show looks up its catalogue item and disables the button if the item is
 * non-consumable and already recorded as bought. Otherwise it applies the localized font, text and
 * size. The buy button forwards the product ID to a listener, with presses limited to one every
 * three seconds.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopItemUI : MonoBehaviour
{

    public string productId;

    [SerializeField]
    public Text text;

    [SerializeField]
    public Button button;

    [SerializeField]
    public Text buttonText;

    public Action<string> onPurchaseButtonPressed;

    /// <summary>
    /// Starts one minute in the past, so the very first press always passes the three-second check.
    /// </summary>
    private DateTime pressedBuyButtonAt = DateTime.Now.AddMinutes(-1);

    private static TimeSpan allowTime = new TimeSpan(0, 0, 3);

    private void Awake() {

    }

    public void Show() {

        ShopItem shopItem = ShopItemManager.GetInstance().GetItem(productId);

        if (shopItem.type == ProductType.NonConsumable) {
            bool purchased = SavableSingleton<PurchaseSaveData>.Instance.IsPurchased(shopItem.productId);
            // The sold-out path returns early, so the localized text is not applied. Show never
            // sets interactable back to true.
            if (purchased) {
                ShowSoldOut();
                return;
            }
        }

        ShopItemLocalizedTextManager.LocalizedData localizedData = ShopItemLocalizedTextManager.GetInstance ().GetLocalizedData ();
        ShopItemLocalizedTextManager.TextData textData = localizedData.GetTextData (productId);

        text.font = localizedData.font;
        text.text = textData.text;
        text.fontSize = textData.size;
    }

    private void ShowSoldOut () {
        button.interactable = false;
    }

    public void OnPurchaseButtonPressed() {

        // A press is accepted only if a listener is set and three seconds have passed since the
        // last accepted press. With an accepted press at t, a press at t+2s is ignored and one at
        // t+3s goes through. Ignored presses do not reset the timer.
        if (onPurchaseButtonPressed != null && DateTime.Now - pressedBuyButtonAt >= allowTime) {

            pressedBuyButtonAt = DateTime.Now;

            onPurchaseButtonPressed.Invoke(this.productId);
        }
    }
}
