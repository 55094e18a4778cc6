// Stands in for the in-app billing SDK (UnityEngine.Purchasing), answering unpaid: initializing
// reports at once the products the builder added, each priced with the text the host puts in
// UnityPurchasing.Prices under its id; every purchase fails with a declined payment; an Apple
// restore reports success and restores nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IStoreConfiguration { }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	// A product's id in each store, by store name.
	public class IDs : IEnumerable
	{
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
		public IEnumerator GetEnumerator() { return byStore.GetEnumerator(); }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }
		void IGooglePlayConfiguration.SetPublicKey(string key) { }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			bool apple = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
			string storeId;
			if (storeIDs == null || !storeIDs.byStore.TryGetValue(apple ? AppleAppStore.Name : GooglePlay.Name, out storeId))
				storeId = id;
			products.Add(new Product(new ProductDefinition(id, storeId, type)));
			return this;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		readonly string id;
		internal ProductMetadata(string id) { this.id = id; }
		public string localizedPriceString
		{
			get { string price; return UnityPurchasing.Prices.TryGetValue(id, out price) ? price : string.Empty; }
		}
	}

	public class Product
	{
		public Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata(definition.id);
		}
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// This is always true, where the SDK reports whether the store offers the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(List<Product> all) { this.all = all; }
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; }
	}

	public static class UnityPurchasing
	{
		// Price text by product id, filled by the host.
		public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, new ProductCollection(builder.products));
			// OnInitializeFailed is never called here; the SDK calls it when the store cannot be
			// reached or no products are available.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
			public ProductCollection products { get; }
			public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}
