/*
 * Runs Unity IAP for the product list set in the Inspector and forwards purchase results to
 * whichever MonoBehaviour last asked for a purchase or restore. One instance is kept across
 * scenes, and Start begins initialization. OnInitialized fills the static controller and extension
 * provider, which every purchase and restore call checks before doing anything. PurchaseItem
 * starts a purchase and records the caller as the listener; the outcome arrives later through
 * ProcessPurchase or OnPurchaseFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class PELDERIXInAppPurchases:MonoBehaviour, IStoreListener
{
		static IStoreController m_StoreController;
		static IExtensionProvider m_StoreExtensionProvider;
	
		public List<SKU> SKUS;
		public static PELDERIXInAppPurchases instance;
		/// <summary>
		/// Shared by all calls and overwritten by each PurchaseItem or restorePurchases, so only
		/// the most recent caller receives results. It is null when that caller does not implement
		/// IGSSInAppPurchases.
		/// </summary>
		static IGSSInAppPurchases callbackObj  ;
	
		public static void log (string msg)
		{
				Debug.Log (msg);  
		}
	
		void Awake ()
		{
				// The first instance becomes the singleton; any later copy destroys its own
				// GameObject.
				if (instance == null) {
						instance = this;
				} else if (instance != this) {
						Destroy (gameObject);  
				}
		
				DontDestroyOnLoad (gameObject);  
		}
	
		void Start ()
		{
		
				if (m_StoreController == null) {
						log ("Initin IAP");
						InitializePurchasing ();	
						log ("Init IAP Done");
				}
		}
	
		public void InitializePurchasing ()
		{
			
				if (IsInitialized ()) {
						return;
				}
		
		
				var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
				// Only Consumable and NonConsumable SKUs are registered; entries of any other
				// product type are left out of the catalog.
				foreach (SKU sku in SKUS) {
						if (sku.productType == UnityEngine.Purchasing.ProductType.Consumable) {
								builder.AddProduct (sku.ID, UnityEngine.Purchasing.ProductType.Consumable);
						} else if (sku.productType == ProductType.NonConsumable) {
								builder.AddProduct (sku.ID, UnityEngine.Purchasing.ProductType.NonConsumable);
						}
				}

				// Initialization is asynchronous: success arrives in OnInitialized and failure in
				// OnInitializeFailed. A purchase attempted before then only logs a failure.
				UnityPurchasing.Initialize (this, builder);
				
				Debug.Log ("SKU List Size::" + SKUS.Count);
		}
	
	
		private static bool IsInitialized ()
		{
				return m_StoreController != null && m_StoreExtensionProvider != null;
		} 
	
	
		public static void BuyProductID (string productId)
		{
				if (IsInitialized ()) {
						
						Product product = m_StoreController.products.WithID (productId);
				
				
						// WithID returns null for unknown IDs, and products the store reports as
						// unavailable are refused as well.
						if (product != null && product.availableToPurchase) {
								Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
							
								m_StoreController.InitiatePurchase (product);
						} else {
								Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
						}
				} else {
						Debug.Log ("BuyProductID FAIL. Not initialized.");
				}
		}
	
		public static void PurchaseItem (string sku, MonoBehaviour context)
		{
				if (context != null) {
						callbackObj = context as IGSSInAppPurchases;
		
						BuyProductID (sku);
				}
		}
	
		public static void restorePurchases (MonoBehaviour context)
		{
				if (context != null) {
						callbackObj = context as IGSSInAppPurchases;
		
						if (!IsInitialized ()) {
								Debug.Log ("RestorePurchases FAIL. Not initialized.");
								return;
						}
				
						// Restore runs only on iOS and macOS players. Its callback only logs;
						// restored products are delivered through ProcessPurchase.
						if (Application.platform == RuntimePlatform.IPhonePlayer || 
								Application.platform == RuntimePlatform.OSXPlayer) {
								Debug.Log ("RestorePurchases started ...");
								var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
								apple.RestoreTransactions ((result) => {
										Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
								});
				
						} else {
								Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
						}
				}
		}
	
	
	
		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
				Debug.Log ("OnInitialized: PASS");

				m_StoreController = controller;
				m_StoreExtensionProvider = extensions;
		}
	
	
		public void OnInitializeFailed (InitializationFailureReason error)
		{
				Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
		}
	
		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
				if (callbackObj != null) {
						callbackObj.PurchaseSuccessful (args.purchasedProduct.definition.id);
						Debug.Log ("InAppPurchases::callbackObj.PurchaseSuccessful");
				} else {
						Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
				}
				// Returning Complete tells Unity IAP the purchase is finished and needs no later
				// confirmation, even when no listener was set.
				return PurchaseProcessingResult.Complete;
		
		}
	
		public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
		{
				if (callbackObj != null) {
						callbackObj.PurchaseFailed (product.definition.id);
				}

				Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

		}
	
		/// <summary>
		/// Reports completion to the listener under the fixed id "restored" instead of a product
		/// id.
		/// </summary>
		public void onRestoreTransactionsFinished (bool success)
		{
				if (callbackObj != null) {
						callbackObj.PurchaseSuccessful ("restored");
						Debug.Log ("InAppPurchases::callbackObj.PurchaseSuccessful");
				}
		}
}

[System.Serializable]
public class SKU
{
		/// <summary>
		/// Must match the store's product identifier, since it is registered through AddProduct and
		/// looked up again through WithID.
		/// </summary>
		public string ID;
		public ProductType productType;
}
