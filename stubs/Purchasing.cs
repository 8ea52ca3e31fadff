// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: the store answers every
// purchase unpaid (OnPurchaseFailed) unless a test's own call to ApprovePayment allows one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, Unknown }

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal List<Product> all = new List<Product> ();
		public Product WithID (string id) { return all.FirstOrDefault (p => p.definition.id == id); }
	}

	public class PurchaseEventArgs { public Product purchasedProduct; }

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IExtensionProvider { T GetExtension<T> (); }
	public interface IAppleExtensions { void RestoreTransactions (Action<bool> callback); }

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> products = new List<ProductDefinition> ();
		public static ConfigurationBuilder Instance (StandardPurchasingModule module) { return new ConfigurationBuilder (); }
		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			products.Add (new ProductDefinition { id = id, storeSpecificId = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static HashSet<string> approved = new HashSet<string> ();

		/// <summary>
		/// OnInitialized is called before Initialize returns, unlike Unity IAP, where
		/// initialization finishes later through the store.
		/// </summary>
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener };
			store.products.all.AddRange (builder.products.Select (d => new Product { definition = d }));
			listener.OnInitialized (store, store);
		}

		/// <summary>Test only: the next purchase of this product is paid.</summary>
		public static void ApprovePayment (string productId) { approved.Add (productId); }
		internal static void Reset () { approved.Clear (); }

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection ();
			public void InitiatePurchase (Product product)
			{
				// The answer comes before InitiatePurchase returns, and the
				// PurchaseProcessingResult from ProcessPurchase is ignored, so Pending does
				// nothing here; Unity IAP answers later and delivers a pending purchase again.
				if (approved.Remove (product.definition.id))
					listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				else
					listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}
			public T GetExtension<T> () { return (T)(object)this; }
			public void RestoreTransactions (Action<bool> callback) { callback (true); }
		}
	}
}
