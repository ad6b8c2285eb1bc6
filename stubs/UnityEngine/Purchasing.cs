// Stand-in for the Unity engine's billing service (not Unity's code): every purchase is answered unpaid unless a test sets it to pay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, Subscription }
	public enum PurchaseProcessingResult { Complete }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
		void OnInitializeFailed(InitializationFailureReason _error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _e);
		void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason);
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string _productId);
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string _id) { id = _id; }
		public string id { get; private set; }
	}

	public class ProductMetadata
	{
		/// <summary>
		/// Every product reports the fixed price string "$0.99", whereas Unity IAP fills
		/// localizedPriceString from the store listing.
		/// </summary>
		public string localizedPriceString { get; set; } = "$0.99";
	}

	public class Product
	{
		internal Product(ProductDefinition _def) { definition = _def; }
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
	}

	public class ProductCollection
	{
		internal readonly List<Product> m_All = new List<Product>();
		public Product WithID(string _id) { return m_All.FirstOrDefault(p => p.definition.id == _id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product _p) { purchasedProduct = _p; }
		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return s_Instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> m_Products = new List<string>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule _module) { return new ConfigurationBuilder(); }
		/// <summary>
		/// The product type is ignored and only the id is kept, so consumables and subscriptions
		/// behave alike in this stub.
		/// </summary>
		public ConfigurationBuilder AddProduct(string _id, ProductType _type) { m_Products.Add(_id); return this; }
	}

	/// <summary>Initialize answers OnInitialized at once. Every purchase answers OnPurchaseFailed(PaymentDeclined),
	/// unless a test has called SetPaysForTest(true); then ProcessPurchase is called.</summary>
	public static class UnityPurchasing
	{
		static bool s_Pays;
		public static void SetPaysForTest(bool _pays) { s_Pays = _pays; }

		public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
		{
			var store = new Store(_listener);
			foreach (string id in _builder.m_Products) store.products.m_All.Add(new Product(new ProductDefinition(id)));
			_listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider
		{
			readonly IStoreListener m_Listener;
			public Store(IStoreListener _listener) { m_Listener = _listener; }
			public ProductCollection products { get; } = new ProductCollection();
			public void InitiatePurchase(string _productId)
			{
				Product p = products.WithID(_productId);
				if (p == null) { Engine.Log("Purchase " + _productId + " unavailable"); m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(_productId)), PurchaseFailureReason.ProductUnavailable); return; }
				InitiatePurchase(p);
			}
			void InitiatePurchase(Product _product)
			{
				if (!s_Pays)
				{
					Engine.Log("Purchase " + _product.definition.id + " declined");
					m_Listener.OnPurchaseFailed(_product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				Engine.Log("Purchase " + _product.definition.id + " paid");
				m_Listener.ProcessPurchase(new PurchaseEventArgs(_product));
			}
		}
	}
}
