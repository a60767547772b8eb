// Stand-in for the billing service (the engine's purchasing API): it lists the products it was given and declines every purchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable }
	// This store always starts, so it names no reason for failing to.
	public enum InitializationFailureReason { }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class WinRT { public const string Name = "WinRT"; }
	public static class AmazonApps { public const string Name = "AmazonApps"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) _byStore[s] = id; }
		internal string For(string store) { string id; return _byStore.TryGetValue(store, out id) ? id : null; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; private set; }
		public bool hasReceipt { get; private set; }
		public Product(ProductDefinition definition, bool availableToPurchase) { this.definition = definition; this.availableToPurchase = availableToPurchase; }
	}

	public class ProductCollection
	{
		readonly List<Product> _all;
		internal ProductCollection(List<Product> all) { _all = all; }
		public Product WithID(string id) { return _all.FirstOrDefault(p => p.definition.id == id); }
		public Product[] all { get { return _all.ToArray(); } }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store-specific id is always the Google Play entry, or the product id when that
			// entry is missing; the engine's builder uses the entry of whichever store is running.
			Products.Add(new ProductDefinition(id, storeIDs.For(GooglePlay.Name) ?? id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener Listener;
			public ProductCollection products { get; set; }

			// This store approves nothing: the game stays unpaid.
			public void InitiatePurchase(Product product)
			{
				Console.WriteLine("[store] purchase of " + product.definition.storeSpecificId + " declined");
				Listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
			}

			/// <summary>
			/// Every extension, IAppleExtensions included, comes back as null here, so a restore
			/// call on it throws; the engine's provider returns an extension object.
			/// </summary>
			public T GetExtension<T>() where T : IStoreExtension { return default(T); }
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { Listener = listener, products = new ProductCollection(builder.Products.Select(d => new Product(d, true)).ToList()) };
			Console.WriteLine("[store] products: " + string.Join(", ", builder.Products.Select(p => p.storeSpecificId)));
			// OnInitialized runs before Initialize returns, with every product available; the
			// engine calls it later, once the store has answered.
			listener.OnInitialized(store, store);
		}
	}
}
