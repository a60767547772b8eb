using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// Singleton that owns the Unity Purchasing session and the stored full-game unlock flag. It also
/// receives every store callback as the IStoreListener.
/// </summary>
public class IAPManager : SingletonMonobehaviour<IAPManager>, IStoreListener
{
	/// <summary>
	/// Static so the references outlive this object. A null controller is what lets Awake start
	/// initialization.
	/// </summary>
	static IStoreController m_StoreController; // The Unity Purchasing system.
	static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	/// <summary>
	/// Store-independent product id. Each store maps it to its own id below, and ProcessPurchase
	/// matches purchases against this value with an ordinal comparison.
	/// </summary>
	public static string kProductIDUnlockGame = "unlock full version";

	// For iOS create your products on this site http://itunesconnect.apple.com/WebObjects/iTunesConnect.woa 
	private static string kProductIdGooglePlayUnlockGame = "sku.syviria.aawam.unlock_full_version";
	private static string kProductIdAppleAppStoreUnlockGame = "sku.syviria.aawam.unlock_full_version";
	private static string kProductIdWindowsStoreUnlockGame = "BLABLBLABLA";
	private static string kProductIdAmazonAppsUnlockGame = "com.syviria.aawam.buyfullgame";

	/// <summary>
	/// Prefs key for the unlock flag. Renaming it makes earlier purchases read as not bought.
	/// </summary>
	private const string HEEFT_DE_VOLLEDIGE_GAME_GEKOCHT_KEY = "HEEFT DE VOLLEDIGE GAME GEKOCHT";


	public delegate void HasBoughtFullGameChanged(bool fullgame);

	public static event HasBoughtFullGameChanged HasBoughtFullGameEvent;

	protected override void Awake()
	{
		base.Awake();

		// Kept across scene loads so the store callbacks still reach a live listener.
		DontDestroyOnLoad(transform);

		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null && Multiplatform.Current.HasIAPSupport)
		{
			InitializePurchasing();
		}
	}

	void InitializePurchasing()
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// NonConsumable, so the store keeps the purchase on record and it can be restored.
		builder.AddProduct(kProductIDUnlockGame, ProductType.NonConsumable, new IDs {
		{kProductIdGooglePlayUnlockGame, GooglePlay.Name},
		{kProductIdAppleAppStoreUnlockGame, AppleAppStore.Name},
		{kProductIdWindowsStoreUnlockGame, WinRT.Name},
		{kProductIdAmazonAppsUnlockGame, AmazonApps.Name}
		});
		// Initialization is asynchronous. The references are only set in OnInitialized, so buying
		// or restoring before then just logs an error.
		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product.

				m_StoreController.InitiatePurchase(product); // Buy the product, expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
			}
			// Otherwise ...
			else
			{
				Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase"); // ... report the product look-up failure situation.
			}
		}
		// Otherwise ...
		else
		{
			Debug.LogError("BuyProductID FAIL. Not initialized."); // ... report the fact Purchasing has not succeeded initializing yet.
		}
	}

	public void BuyFullGameIAP()
	{
		BuyProductID(kProductIDUnlockGame);
	}

	/// <summary>
	/// Platforms without IAP support always read as bought, whatever flag is stored.
	/// </summary>
	public static bool HasBoughtFullGame
	{
		get
		{
			// The third argument is true both here and in the setter, so the flag is read and
			// written the same way.
			return RejectedPrefs.GetInt(HEEFT_DE_VOLLEDIGE_GAME_GEKOCHT_KEY, 0, true) == 1 || !Multiplatform.Current.HasIAPSupport;
		}

		set
		{
			RejectedPrefs.SetInt(HEEFT_DE_VOLLEDIGE_GAME_GEKOCHT_KEY, value ? 1 : 0, true);

			if (HasBoughtFullGameEvent != null)
			{
				// Raises the recomputed getter value, not the assigned one. On a platform without
				// IAP support listeners therefore get true even after a false is assigned.
				HasBoughtFullGameEvent(HasBoughtFullGame);
			}
		}
	}

	/// <summary>
	/// Set only while an Apple restore is pending. ProcessPurchase calls it once with true and then
	/// clears it.
	/// </summary>
	private System.Action<bool> _restoreCallback;

	/// <summary>
	/// Reports false at once when not initialized or not on an Apple platform. On Apple a failed
	/// restore reports false, and a restored unlock reports true later through ProcessPurchase. A
	/// successful restore that finds nothing never calls the callback.
	/// </summary>
	public void RestorePurchases(System.Action<bool> callback)
	{
		// Always reset the callback
		_restoreCallback = null;

		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer or retrying initialization.
			if (callback != null)
			{
				callback(false);
			}

			Debug.LogError("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Stored before the restore starts, so ProcessPurchase can report success to it.
			_restoreCallback = callback;

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			apple.RestoreTransactions((result) =>
			{
				if (!result && callback != null)
				{
					callback(false);
				}

				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			if (callback != null)
			{
				callback(false);
			}

			Debug.LogError("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Called for new and restored purchases alike.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockGame, System.StringComparison.Ordinal))
		{
			// The flag is persisted before Complete is returned, because Complete tells the store
			// the purchase is fully handled.
			HasBoughtFullGame = true;

			const string eventName = "IAP Bought";
			Dictionary<string, object> eventData = new Dictionary<string, object> {
				{ "Platform", Multiplatform.Current.Store },
				{ "Has receipt", args.purchasedProduct.hasReceipt },
				{ "Store Specific ProductId", args.purchasedProduct.definition.storeSpecificId },
			};

			// RejectedAnalytics skips editor runs, so this event is only sent from builds.
			RejectedAnalytics.CustomEvent(eventName, eventData);

			if (_restoreCallback != null)
			{
				_restoreCallback(true);
				_restoreCallback = null;
			}

			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else
		{
			// Or ... an unknown product has been purchased by this user. Fill in additional products here....
			Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}


		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Only logs and sends analytics. A pending restore callback is not called here.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail.  
		const string eventName = "IAP Failed";
		Dictionary<string, object> eventData = new Dictionary<string, object> {
			{ "Platform", Multiplatform.Current.Store },
			{ "Store Specific ProductId", product.definition.storeSpecificId },
			{ "Reason", failureReason.ToString() }
		};

		RejectedAnalytics.CustomEvent(eventName, eventData);

		Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
