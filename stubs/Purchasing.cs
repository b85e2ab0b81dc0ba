// Stands in for Unity IAP (billing): initializes at once, nothing owned; a purchase is declined unless a test approved it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The ProductType is dropped, where Unity IAP keeps it in the product's definition.
			products.byId[id] = new Product(new ProductDefinition(id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }

		internal ProductDefinition(string id)
		{
			this.id = storeSpecificId = id;
		}
	}

	public class ProductMetadata
	{
		/// <summary>
		/// Metadata is always blank or zero here, whereas Unity IAP fills it from the store.
		/// </summary>
		public string localizedPriceString { get { return ""; } }
		public string localizedTitle { get { return ""; } }
		public decimal localizedPrice { get { return 0m; } }
		public string isoCurrencyCode { get { return ""; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return false; } }
		public string transactionID { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class ProductCollection
	{
		internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

		public Product WithID(string id)
		{
			Product p;
			return byId.TryGetValue(id, out p) ? p : null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public static class UnityPurchasing
	{
		static List<string> approved = new List<string>();
		static int transactions;

		// Only a test may approve: one approval pays for one purchase of that product.
		public static void ApproveForTest(string productId)
		{
			approved.Add(productId);
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = builder.products };
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				bool paid = approved.Remove(productId);
				Player.Invoke(() =>
				{
					if (paid)
					{
						product.transactionID = "stand-in-" + (++transactions);
						// The returned result is ignored, so Pending never keeps the purchase open
						// until it is confirmed, as it does in Unity IAP.
						listener.ProcessPurchase(new PurchaseEventArgs(product));
					}
					else
					{
						Debug.Log("purchase declined");
						listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					}
				});
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(object)this;
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				// Reports success at once without replaying any owned purchase through
				// ProcessPurchase, which Unity IAP does before calling back.
				callback(true);
			}
		}
	}
}
