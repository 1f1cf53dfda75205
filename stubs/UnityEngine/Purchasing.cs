// Stand-in for the store (UnityEngine.Purchasing). Initialize answers OnInitialized with the
// products the game added, titles and prices from the catalogue the host gives. Every product is
// available and unpaid: InitiatePurchase answers OnPurchaseFailed with a declined payment, and an
// Apple restore finds no receipt. Only a test's own call to Store.Pay marks a product paid; the
// purchase then reaches ProcessPurchase, and a restore finds its receipt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class ProductMetadata
	{
		public string localizedTitle;
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition = new ProductDefinition();
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;
		public bool hasReceipt;
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ids = new List<string>();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public void AddProduct(string id, ProductType type) { ids.Add(id); }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store.listener = listener;
			Store s = new Store();
			foreach (string id in builder.ids)
			{
				Product p = new Product();
				p.definition.id = id;
				p.definition.storeSpecificId = id;
				string[] entry;
				if (!Store.catalogue.TryGetValue(id, out entry)) entry = new[] { id, "" };
				p.metadata.localizedTitle = entry[0];
				p.metadata.localizedPriceString = entry[1];
				p.hasReceipt = Store.paid.Contains(id);
				s.products.all.Add(p);
			}
			Store.current = s;
			listener.OnInitialized(s, s);
		}
	}

	public class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		// id -> { title, price }, given by the host.
		public static Dictionary<string, string[]> catalogue = new Dictionary<string, string[]>();
		internal static readonly HashSet<string> paid = new HashSet<string>();
		internal static IStoreListener listener;
		internal static Store current;
		readonly ProductCollection all = new ProductCollection();

		public ProductCollection products { get { return all; } }

		public void InitiatePurchase(Product product)
		{
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		public void RestoreTransactions(Action<bool> callback) { callback(true); }

		// For the tests only: the product is paid, and its purchase reaches the game.
		public static void Pay(string id)
		{
			paid.Add(id);
			Product p = current.all.WithID(id);
			p.hasReceipt = true;
			PurchaseEventArgs e = new PurchaseEventArgs();
			e.purchasedProduct = p;
			listener.ProcessPurchase(e);
		}

		public static void Forget() { paid.Clear(); }
	}
}
