/*
 * Shop popup that links the Purchaser on its own GameObject to its child ShopItemUI rows. Awake
 * registers the static instance and hooks the purchase callbacks. It fills the price labels now,
 * or once metadata arrives, and then asks the Purchaser to initialize. Start wires each row's buy
 * press to Purchase. OnSet refreshes the rows and plays the show animation. Closing plays the hide
 * animation and closes the scene one second later.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopPopup : SSController {

    private Purchaser purchaser;

	[SerializeField]
	private CanvasGroup canvasGroup;

    [SerializeField]
    private Button restoreButton;

    [SerializeField]
    private GameObject succeededPanel;

    [SerializeField]
    private GameObject failedPanel;

    [SerializeField]
    private GameObject restoredPanel;

    [SerializeField]
	private Animator popupAnimationController;

    private ShopItemUI[] shopItemUIs;

	/// <summary>
	/// Holds the most recently awakened popup. GetInstance returns null before any Awake.
	/// </summary>
	private static ShopPopup instance;

	public static ShopPopup GetInstance() {
		return instance;
	}

	public override void Awake () {
		base.Awake ();

        instance = this;

        shopItemUIs = GetComponentsInChildren<ShopItemUI>();

        // The Purchaser must sit on the same GameObject. If it is missing, the next line throws
        // NullReferenceException.
        this.purchaser = GetComponent<Purchaser>();
        purchaser.onPurchaseFailed = OnPurchaseFailed;
        purchaser.onPurchaseSucceeded = OnPurchaseSucceeded;

        // If this Purchaser already built its metadata, the labels are filled at once. Otherwise
        // the fill waits for the metadata callback.
        if (purchaser.IsProductMetadataCreated()) {
            OnProductMetadataCreated();
        } else {
            purchaser.onProductMetadataCreated = OnProductMetadataCreated;
        }

        // InitializePurchasing returns immediately when the shared store references are already
        // set.
        purchaser.InitializePurchasing();
    }

	public override void Start () {
		base.Start ();

        SetupBuyButtonListeners();
	}

    private void SetupBuyButtonListeners() {

        foreach (ShopItemUI each in shopItemUIs) {
            each.onPurchaseButtonPressed = OnPurchasseButtonPressed;
        }
    }

	public override void  OnStartWithoutSceneManager () {
		OnSet (null);
	}
	
	public override void OnSet (object data) {
        UpdateShopItemUIs();


        popupAnimationController.SetBool("Show", true);
	}

    public void UpdateShopItemUIs() {
        foreach (ShopItemUI each in shopItemUIs)  {
            each.Show();
        }
    }

    public void OnPurchasseButtonPressed(string productId) {
        // False means the purchase never started: store not initialized, product missing or
        // unavailable, or an exception. True only means the store began the purchase. The outcome
        // arrives later through OnPurchaseSucceeded or OnPurchaseFailed.
        bool caller = purchaser.Purchase(productId);
        if (caller == false) {
            failedPanel.SetActive (true);
        }
    }

    public void OnRestoreButtonPressed() {
        purchaser.RestorePurchases();
    }

    public void OnPurchaseSucceeded(string productId) {
        succeededPanel.SetActive(true);
    }

    public void OnPurchaseFailed(string productId, PurchaseFailureReason failureReason) {
        failedPanel.SetActive (true);
    }

    public void OnProductMetadataCreated() {
        Dictionary<string, ProductMetadata> productMetadata = purchaser.GetProductMetadata();
        foreach (ShopItemUI each in shopItemUIs) {
            // Rows whose product has no metadata keep their existing button label.
            if (productMetadata.ContainsKey(each.productId)) {
                ProductMetadata m = productMetadata[each.productId];
                each.buttonText.text = m.localizedPriceString;
            }
        }
    }

	public void OnCloseButtonPressed () {
        SoundManager.GetInstance().PlayButtonPressed();
		popupAnimationController.SetBool("Show", false);
		StartCoroutine (CloseDelay ());
	}

	private IEnumerator CloseDelay () {
		// The one-second wait lets the hide animation play before the popup is closed.
		yield return new WaitForSeconds (1.0f);
		SSSceneManager.Instance.Close ();
	}

	/// <summary>
	/// Empty override without a base call, so the back key does nothing while this popup is open.
	/// </summary>
	public override void OnKeyBack () {
	}
}
