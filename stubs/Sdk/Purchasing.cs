// Stand-in for the engine's in-app purchasing SDK (UnityEngine.Purchasing). There is no store
// here: the products are the ones the builder added, with no store listing (empty metadata),
// and a purchase is declined unless a test sets UnityPurchasing.PaymentsAccepted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable, UserCancelled, Unknown }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public class StandardPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		private StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance() => instance;
	}

	/// <summary>Store-specific ids of a product: { "storeId", GooglePlay.Name }.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		// store name -> id in that store
		private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (var store in stores)
				ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		private ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		/// <summary>
		/// The product type is dropped: ProductDefinition here keeps no type, unlike the SDK's.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			// No store on this platform, so the store-specific id is the general one.
			products.Add(new ProductDefinition(id, id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }

		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class ProductMetadata
	{
		public string localizedTitle { get; } = "";
		public string localizedDescription { get; } = "";
		public string isoCurrencyCode { get; } = "";
		public decimal localizedPrice { get; } = 0m;
		public string localizedPriceString { get; } = "";
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		/// <summary>
		/// Always true, where the SDK sets it from the store's listing.
		/// </summary>
		public bool availableToPurchase { get; } = true;

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; }

		internal ProductCollection(IEnumerable<Product> products)
		{
			all = products.ToArray();
		}

		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
	}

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

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class UnityPurchasing
	{
		/// <summary>Purchases are declined unless a test sets this.</summary>
		public static bool PaymentsAccepted = false;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var controller = new StoreController(listener, builder.products.Select(d => new Product(d)));
			// The listener is called back inside Initialize, before it returns; the SDK answers
			// later, once the store replies.
			listener.OnInitialized(controller, new ExtensionProvider());
		}

		private class StoreController : IStoreController
		{
			private readonly IStoreListener listener;

			public ProductCollection products { get; }

			public StoreController(IStoreListener listener, IEnumerable<Product> products)
			{
				this.listener = listener;
				this.products = new ProductCollection(products);
			}

			public void InitiatePurchase(Product product)
			{
				// A purchase that goes through reaches ProcessPurchase, whose Pending or Complete
				// is ignored, so nothing waits for confirmation, unlike the SDK, where Pending
				// keeps it open until ConfirmPendingPurchase.
				if (product == null || !products.all.Contains(product))
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				else if (!PaymentsAccepted)
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				else
					listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}

		private class ExtensionProvider : IExtensionProvider, IAppleExtensions
		{
			public T GetExtension<T>() => this is T extension ? extension : default(T);

			// Nothing was ever bought here, so there is nothing to restore.
			public void RestoreTransactions(Action<bool> callback) => callback(true);
		}
	}
}
