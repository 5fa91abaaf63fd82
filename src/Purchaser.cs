/*
 * Sets up Unity IAP with three consumable supporter tiers, one non-consumable and one
 * subscription, and applies supporter levels when the store reports a purchase. Start calls
 * InitializePurchasing only while the shared controller is unset. UnityPurchasing then calls
 * OnInitialized, which stores the controller and extensions and fills the three price labels.
 * BuyConsumableID turns a CONSUMABLE_PRODUCTS value into its name and passes it to BuyProductID,
 * which asks the store to buy it. The result comes back through ProcessPurchase or
 * OnPurchaseFailed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These are static, so every Purchaser instance shares one store connection; both are assigned
    /// only in OnInitialized.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
	/// <summary>
	/// These are the cross-store keys given to AddProduct and compared in ProcessPurchase. The
	/// first three must equal the CONSUMABLE_PRODUCTS member names, because purchases and price
	/// lookups use ToString() of those values.
	/// </summary>
	private static string kProductIDConsumable01 = "ThwartSupport_1";
    private static string kProductIDConsumable02 = "ThwartSupport_2";
    private static string kProductIDConsumable03 = "ThwartSupport_3";
    /// <summary>
    /// These are the Google Play store-specific IDs mapped to the three consumable keys.
    /// </summary>
    private static string kProductIDConsumableGooglePlay01 = "thwartsupport_01";
    private static string kProductIDConsumableGooglePlay02 = "thwartsupport_02";
    private static string kProductIDConsumableGooglePlay03 = "thwartsupport_03";
    private static string kProductIDNonConsumable = "nonconsumable";
    private static string kProductIDSubscription = "subscription";
    private static string kProductNameAppleNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameAppleSubscription = "com.unity3d.test.services.purchasing.subscription";
    private static string kProductNameGooglePlayNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.test.services.purchasing.subscription";

	private string consumableSelected;

	void Start() {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
	}	
	public void InitializePurchasing() {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

			// CONSUMABLE: PRODUCTS WHICH CAN BE REPURCHASED WITH NO OWNERSHIP RESTRICTIONS.
			builder.AddProduct(kProductIDConsumable01, ProductType.Consumable, new IDs() {
					{ kProductIDConsumable01, AppleAppStore.Name },
					{ kProductIDConsumableGooglePlay01, GooglePlay.Name },
				});
			builder.AddProduct(kProductIDConsumable02, ProductType.Consumable, new IDs() {
					{ kProductIDConsumable02, AppleAppStore.Name },
					{ kProductIDConsumableGooglePlay02, GooglePlay.Name },
				});
			builder.AddProduct(kProductIDConsumable03, ProductType.Consumable, new IDs() {
					{ kProductIDConsumable03, AppleAppStore.Name },
					{ kProductIDConsumableGooglePlay03, GooglePlay.Name },
				});

			// The non-consumable and the subscription use the same store-specific name on both
			// stores.
			builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable, new IDs() {
					{ kProductNameAppleNonConsumable, AppleAppStore.Name },
					{ kProductNameGooglePlayNonConsumable, GooglePlay.Name },
				});
			builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs() {
					{ kProductNameAppleSubscription, AppleAppStore.Name },
					{ kProductNameGooglePlaySubscription, GooglePlay.Name },
				});

			// Initialization is asynchronous, so a purchase attempted before OnInitialized runs
			// only logs a not-initialized failure.
			UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	public void BuyConsumableID(CONSUMABLE_PRODUCTS id_) {
		// The enum name becomes the product ID; for example, ThwartSupport_2 resolves to the
		// product registered under kProductIDConsumable02.
		consumableSelected = id_.ToString ();
		Debug.Log (consumableSelected);
		BuyProductID (consumableSelected);
	}

	private void BuyProductID(string productId) {
		// Any exception from the lookup or the purchase request is caught and only logged, so
		// callers get no error signal.
		try {
			if(IsInitialized()) {
				Product product = m_StoreController.products.WithID(productId);

				Debug.Log("BUY ME ID: "+product.definition.id);

				// Only products the store marks as available are bought, and the outcome arrives
				// later through ProcessPurchase or OnPurchaseFailed.
				if(product != null && product.availableToPurchase) {
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					m_StoreController.InitiatePurchase(product);
				}
				else {
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else {
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
		catch (Exception e) {
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	public void RestorePurchases() { // FOR IOS
		if (!IsInitialized()) {
			return;
		}
		// Restoring runs only on iOS and macOS players; on any other platform the call does
		// nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {
			var apple =  m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases are available to be restored.
			});
		}
	}
		
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		Debug.Log ("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
		// Prices can be read only once the controller exists, which is why they are fetched here.
		GetLocalisedPrices ();
	}
	private void GetLocalisedPrices() {
		UpdateLocalizedPrice (CONSUMABLE_PRODUCTS.ThwartSupport_1, TextController.txt.supporter_price_01);
		UpdateLocalizedPrice (CONSUMABLE_PRODUCTS.ThwartSupport_2, TextController.txt.supporter_price_02);
		UpdateLocalizedPrice (CONSUMABLE_PRODUCTS.ThwartSupport_3, TextController.txt.supporter_price_03);
	}
	/// <summary>
	/// Writes the store's localized price string into the given label through TextController.
	/// </summary>
	private void UpdateLocalizedPrice(CONSUMABLE_PRODUCTS id_, Text text_) {
		consumableSelected = id_.ToString ();
		Product product = m_StoreController.products.WithID(consumableSelected);
		TextController.txt.UpdateText (text_, product.metadata.localizedPriceString);
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable01, StringComparison.Ordinal))
        {			
			// Each consumable tier passes its number, 1 to 3, to
			// GameController.gc.UpdateSupporterLevel.
			GameController.gc.UpdateSupporterLevel (1);
			Debug.Log ("KAI: SUPPORTER 1");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable02, StringComparison.Ordinal))
        {
			GameController.gc.UpdateSupporterLevel (2);
			Debug.Log ("KAI: SUPPORTER 2");
        }
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable03, StringComparison.Ordinal))
		{
			GameController.gc.UpdateSupporterLevel (3);
			Debug.Log ("KAI: SUPPORTER 3");
		}
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            // Non-consumable and subscription purchases are only logged and change no game state.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

    else {
        Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
    }
		// Complete is returned for every product, recognized or not, so the store treats each
		// transaction as finished.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		 Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
