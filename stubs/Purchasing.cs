// stand-in for the store, not the real thing: billing is not rebuilt. This fake store knows the
// products it is given, shows a placeholder price, declines every purchase and restores nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {

	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public interface IStoreListener {
		void OnInitialized(IStoreController controller_, IExtensionProvider extensions_);
		void OnInitializeFailed(InitializationFailureReason error_);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e_);
		void OnPurchaseFailed(Product product_, PurchaseFailureReason reason_);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product_);
	}

	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback_); }
	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key_); }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	/// <summary>Store-specific ids of a product, by store name.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>> {
		internal Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id_, params string[] stores_) { foreach (string s in stores_) byStore[s] = id_; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition {
		public string id;
		public string storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata {
		public string localizedPriceString;
	}

	public class Product {
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}

	public class ProductCollection {
		internal List<Product> all = new List<Product>();
		public Product WithID(string id_) { return all.Find(p => p.definition.id == id_); }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
		public PurchaseEventArgs(Product product_) { purchasedProduct = product_; }
	}

	public class ConfigurationBuilder {
		internal List<ProductDefinition> definitions = new List<ProductDefinition>();
		/// <summary>
		/// Both module arguments are ignored.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first_, params IPurchasingModule[] rest_) { return new ConfigurationBuilder(); }
		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)new Security.FakeStore(null); }
		public ConfigurationBuilder AddProduct(string id_, ProductType type_, IDs storeIDs_) {
			// Only the GooglePlay id is used, whatever the platform, while Unity picks the id of
			// the store in use.
			string specific = storeIDs_.byStore.TryGetValue(GooglePlay.Name, out string s) ? s : id_;
			definitions.Add(new ProductDefinition { id = id_, storeSpecificId = specific, type = type_ });
			return this;
		}
	}

	public static class UnityPurchasing {
		public static void Initialize(IStoreListener listener_, ConfigurationBuilder builder_) {
			Security.FakeStore store = new Security.FakeStore(listener_);
			foreach (ProductDefinition d in builder_.definitions) {
				store.products.all.Add(new Product { definition = d, availableToPurchase = true, metadata = new ProductMetadata { localizedPriceString = Security.FakeStore.placeholderPrice } });
			}
			// OnInitialized is called before Initialize returns, whereas Unity reports the outcome
			// later, asynchronously.
			listener_.OnInitialized(store, store);
		}
	}
}

namespace UnityEngine.Purchasing.Security {

	/// <summary>The fake store itself: controller, extensions and configuration in one. It never answers paid.</summary>
	public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration {
		public const string placeholderPrice = "-.--";
		IStoreListener listener;
		public ProductCollection products { get; } = new ProductCollection();

		public FakeStore(IStoreListener listener_) { listener = listener_; }

		public void InitiatePurchase(Product product_) {
			Debug.Log("fake store: no payment can be made here");
			listener.OnPurchaseFailed(product_, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		public void RestoreTransactions(Action<bool> callback_) { callback_(false); }
		/// <summary>
		/// The key is ignored here.
		/// </summary>
		public void SetPublicKey(string key_) { }
	}
}
