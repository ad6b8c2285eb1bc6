/*
 * Sells the game's in-app products through Unity IAP and grants their contents. Start waits one
 * frame, then registers every product plus the special offer's sku. OnInitialized stores the store
 * controller, which every purchase and price text needs. The buy methods start a purchase by id,
 * and ProcessPurchase matches the id back to a product. It then grants the gems, plus coins scaled
 * by the player's income, saves and shows a notification. Price texts are written into the current
 * ShopUI, and again whenever a new ShopUI instance appears. A subscriber chest can be taken once
 * per calendar day while the subscription is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace Quanenex
{
	public class InAppManager : BaseClass, IStoreListener
	{
		private const string SUCCESS_TEXT = "successbought";
		private const string FAILED_TEXT = "purchasefailed";

		public InAppSpecial IAS;

		[Header("Products")]
		public InAppProduct m_GemsPack1 = new InAppProduct("gems_pack_1", 100, InAppProduct.CoinsMultiplier.None);
		public InAppProduct m_GemsPack2 = new InAppProduct("gems_pack_2", 550, InAppProduct.CoinsMultiplier.None);
		public InAppProduct m_GemsPack3 = new InAppProduct("gems_pack_3", 1200, InAppProduct.CoinsMultiplier.None);
		public InAppProduct m_GemsPack4 = new InAppProduct("gems_pack_4", 2500, InAppProduct.CoinsMultiplier.None);
		public InAppProduct m_GemsPack5 = new InAppProduct("gems_pack_5", 6500, InAppProduct.CoinsMultiplier.None);
		public InAppProduct m_GemsPack6 = new InAppProduct("gems_pack_6", 14000, InAppProduct.CoinsMultiplier.None);
		public InAppProduct m_Treasure1 = new InAppProduct("treasure_1", 200, InAppProduct.CoinsMultiplier.TopUp1);
		public InAppProduct m_Treasure2 = new InAppProduct("treasure_2", 600, InAppProduct.CoinsMultiplier.TopUp2);
		public InAppProduct m_Treasure3 = new InAppProduct("treasure_3", 1500, InAppProduct.CoinsMultiplier.TopUp3);
		public InAppProduct m_HotDeal1 = new InAppProduct("hot_deal_1", 1000, InAppProduct.CoinsMultiplier.SpecialOffer1);
		public InAppProduct m_Subscription = new InAppProduct("subscription", 0, InAppProduct.CoinsMultiplier.None);
		/// <summary>
		/// The starter pack's cards, coins and gems come from ChestRewardUI.GetStarterpackAction.
		/// </summary>
		public InAppProduct m_StarterPack = new InAppProduct("starter_pack", 0, InAppProduct.CoinsMultiplier.None);

		[Header("Free")]
		public int m_FreeGemsReward = 5;

		/// <summary>
		/// Null until the store calls OnInitialized; BuyProduct refuses to buy before then.
		/// </summary>
		private IStoreController m_StoreController;
		/// <summary>
		/// The ShopUI whose texts were filled last; Update compares the current ShopUI against it
		/// to detect a newly loaded menu.
		/// </summary>
		private ShopUI m_PricedShop;

		#region Store
		void Start()
		{
			StartCoroutine(InitializeStore());
		}

		/// <summary>
		/// Waits one frame so InAppSpecial.DoStart (GlobalManager.Start) has read the special
		/// offer's sku.
		/// </summary>
		IEnumerator InitializeStore()
		{
			yield return null;

			ConfigurationBuilder _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (InAppProduct _product in AllProducts())
			{
				// Only the subscription is registered as a subscription. Every other product, the
				// starter pack included, is consumable, so the store allows buying it again.
				_builder.AddProduct(_product.ID, _product == m_Subscription ? ProductType.Subscription : ProductType.Consumable);
			}

			// The special offer is skipped when its sku is empty. buySpecialInApp then shows the
			// failure notice.
			if (IAS != null && !string.IsNullOrEmpty(IAS.DynApp.sku))
			{
				_builder.AddProduct(IAS.DynApp.sku, ProductType.Consumable);
			}

			// Initialization is asynchronous. The result comes back through OnInitialized or
			// OnInitializeFailed on this object.
			UnityPurchasing.Initialize(this, _builder);
		}

		/// <summary>
		/// This manager outlives the menu scene, so a menu loaded again gets its prices here.
		/// </summary>
		void Update()
		{
			// This runs every frame but refreshes only once per ShopUI instance, because
			// RefreshPriceTexts records that instance in m_PricedShop.
			if (m_StoreController != null && UI != null && UI.ShopUI != null && UI.ShopUI != m_PricedShop)
			{
				RefreshPriceTexts();
			}
		}

		List<InAppProduct> AllProducts()
		{
			return new List<InAppProduct>
			{
				m_GemsPack1, m_GemsPack2, m_GemsPack3, m_GemsPack4, m_GemsPack5, m_GemsPack6,
				m_Treasure1, m_Treasure2, m_Treasure3, m_HotDeal1, m_Subscription, m_StarterPack
			};
		}

		public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
		{
			m_StoreController = _controller;
			RefreshPriceTexts();
		}

		public void OnInitializeFailed(InitializationFailureReason _error)
		{
			// After a failure, m_StoreController stays null, so every later buy shows the failure
			// notice.
			Debug.Log("Store initialization failed: " + _error);
		}

		/// <summary>
		/// Gem packs 1 to 6 fill both consumable price lists; hargaTreasure1 to 3 are the
		/// treasures, hargaTreasure4 the hot deal and hargaTreasure5 the starter pack.
		/// </summary>
		void RefreshPriceTexts()
		{
			if (UI == null || UI.ShopUI == null)
			{
				return;
			}

			ShopUI _shop = UI.ShopUI;
			m_PricedShop = _shop;
			InAppProduct[] _gemsPacks = new InAppProduct[] { m_GemsPack1, m_GemsPack2, m_GemsPack3, m_GemsPack4, m_GemsPack5, m_GemsPack6 };

			// Index i of both price lists belongs to gem pack i+1. A list shorter than six leaves
			// the remaining packs unpriced, and a null list is skipped.
			for (int i = 0; i < _gemsPacks.Length; i++)
			{
				if (_shop.InAppConsumablePriceText != null && i < _shop.InAppConsumablePriceText.Count)
				{
					SetPriceText(_shop.InAppConsumablePriceText[i], _gemsPacks[i]);
				}

				if (_shop.GemShopInAppConsumablePriceText != null && i < _shop.GemShopInAppConsumablePriceText.Count)
				{
					SetPriceText(_shop.GemShopInAppConsumablePriceText[i], _gemsPacks[i]);
				}
			}

			SetPriceText(_shop.hargaTreasure1, m_Treasure1);
			SetPriceText(_shop.hargaTreasure2, m_Treasure2);
			SetPriceText(_shop.hargaTreasure3, m_Treasure3);
			SetPriceText(_shop.hargaTreasure4, m_HotDeal1);
			SetPriceText(_shop.hargaTreasure5, m_StarterPack);
			SetPriceText(_shop.InAppSubscriptionPriceText, m_Subscription);
		}

		void SetPriceText(Text _text, InAppProduct _product)
		{
			if (_text == null)
			{
				return;
			}

			// Both callers set or check m_StoreController first. A product the store did not
			// return leaves its text as it was.
			Product _storeProduct = m_StoreController.products.WithID(_product.ID);
			if (_storeProduct != null)
			{
				_text.text = _storeProduct.metadata.localizedPriceString;
			}
		}
		#endregion Store

		#region Buy
		public void BuyGemsPack1()
		{
			BuyProduct(m_GemsPack1.ID);
		}

		public void BuyGemsPack2()
		{
			BuyProduct(m_GemsPack2.ID);
		}

		public void BuyGemsPack3()
		{
			BuyProduct(m_GemsPack3.ID);
		}

		public void BuyGemsPack4()
		{
			BuyProduct(m_GemsPack4.ID);
		}

		public void BuyGemsPack5()
		{
			BuyProduct(m_GemsPack5.ID);
		}

		public void buyGemsPack6()
		{
			BuyProduct(m_GemsPack6.ID);
		}

		public void buyTreasure1()
		{
			BuyProduct(m_Treasure1.ID);
		}

		public void buyTreasure2()
		{
			BuyProduct(m_Treasure2.ID);
		}

		public void buyTreasure3()
		{
			BuyProduct(m_Treasure3.ID);
		}

		public void BuyHotDeal1()
		{
			BuyProduct(m_HotDeal1.ID);
		}

		public void BuySubscription()
		{
			BuyProduct(m_Subscription.ID);
		}

		public void BuyStarterPack()
		{
			BuyProduct(m_StarterPack.ID);
		}

		public void buySpecialInApp()
		{
			// With no IAS, a null id goes to BuyProduct, which shows the failure notice.
			BuyProduct(IAS != null ? IAS.DynApp.sku : null);
		}

		void BuyProduct(string _id)
		{
			// This guard covers a store that is not yet initialized and a missing id. Both show
			// the localized failure text instead of starting a purchase.
			if (m_StoreController == null || string.IsNullOrEmpty(_id))
			{
				Notif.ShowNotification(Language.GetLocalizedText(FAILED_TEXT));
				return;
			}

			m_StoreController.InitiatePurchase(_id);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
		{
			string _id = _args.purchasedProduct.definition.id;

			// The special offer is checked first. It grants its own fixed gems and coins, with no
			// income multiplier.
			if (IAS != null && !string.IsNullOrEmpty(IAS.DynApp.sku) && _id == IAS.DynApp.sku)
			{
				GrantPurchase(IAS.DynApp.RewardGem, IAS.DynApp.RewardCoins);
				Notif.ShowNotification(IAS.specialNotif);
				return PurchaseProcessingResult.Complete;
			}

			// Ids are compared exactly. An id that matches no product is still completed, and
			// nothing is granted.
			InAppProduct _product = AllProducts().Find(p => p.ID == _id);
			if (_product == null)
			{
				Debug.Log("Unknown product: " + _id);
				return PurchaseProcessingResult.Complete;
			}

			int _coins = 0;
			if (MiningManager.Instance != null)
			{
				// Coins scale with the current income: a totalGpm of 50 and a multiplier of 3 give
				// 150 coins, truncated to a whole number. Gem packs use None, which
				// GetCoinsMultiplier turns into 0 coins.
				_coins = (int)(MiningManager.Instance.totalGpm * GetCoinsMultiplier(_product.Coins));
			}

			// The subscription flag is set before GrantPurchase, so the save GrantPurchase makes
			// already holds it.
			if (_product == m_Subscription)
			{
				Data.SaveData.Berlangganan = true;
			}

			GrantPurchase(_product.Gems, _coins);
			Notif.ShowNotification(SuccessText(_product.Gems, _coins));

			// After the grant, a subscription refreshes the chest button. The starter pack closes
			// its offer and hands out its contents, but only when GlobalManager has a starter pack
			// manager.
			if (_product == m_Subscription)
			{
				CheckDailySubscriberChest();
			}
			else if (_product == m_StarterPack && GlobalManager.Instance.m_starterPack != null)
			{
				GlobalManager.Instance.m_starterPack.StarterpackBought();
			}

			// Complete tells Unity IAP the purchase is fully handled, so the store does not
			// deliver it again.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason)
		{
			Notif.ShowNotification(Language.GetLocalizedText(FAILED_TEXT));
		}

		/// <summary>
		/// Every purchase counts for VIP: its gems go to GemsVIPHistory before checkVIPstatus.
		/// </summary>
		void GrantPurchase(int _gems, int _coins)
		{
			// A zero amount skips the inventory call. The VIP history, buy counter, VIP check and
			// save still run for every purchase.
			if (_gems > 0)
			{
				Inventory.AddGems(_gems);
			}

			if (_coins > 0)
			{
				Inventory.AddCoins(_coins);
			}

			Data.SaveData.GemsVIPHistory.IncreaseBy(_gems);
			Data.SaveData.InAppBuyCounter += 1;

			VIP.checkVIPstatus();
			Data.SaveGameData();
		}

		string SuccessText(int _gems, int _coins)
		{
			// The amounts are appended directly after the localized text, each followed by a
			// space. For example, 100 gems and 0 coins add "100 Gems ".
			string _text = Language.GetLocalizedText(SUCCESS_TEXT);
			if (_gems != 0)
			{
				_text = _text + _gems + " Gems ";
			}
			if (_coins != 0)
			{
				_text = _text + _coins + " Coins ";
			}
			return _text;
		}

		float GetCoinsMultiplier(InAppProduct.CoinsMultiplier _multiplier)
		{
			GPMIncomeMultiplier _income = GPMIncomeMultiplier.Instance;
			if (_income == null)
			{
				return 0;
			}

			switch (_multiplier)
			{
				case InAppProduct.CoinsMultiplier.TopUp1: return _income.MultiplierTopUp1;
				case InAppProduct.CoinsMultiplier.TopUp2: return _income.MultiplierTopUp2;
				case InAppProduct.CoinsMultiplier.TopUp3: return _income.MultiplierTopUp3;
				case InAppProduct.CoinsMultiplier.SpecialOffer1: return _income.MultiplierSpecialOffer1;
				default: return 0;
			}
		}
		#endregion Buy

		#region Free
		/// <summary>
		/// The free gems of the rewarded ad; ShopUI records the time and saves.
		/// </summary>
		public void BuyFreeGems()
		{
			// This grants gems only. Unlike a purchase, it does not add to the VIP history or the
			// buy counter, and it does not save.
			Inventory.AddGems(m_FreeGemsReward);
		}
		#endregion Free

		#region Subscriber Chest
		bool CanTakeSubscriberChest
		{
			get
			{
				// Only calendar dates are compared, so the chest opens again after local midnight,
				// not 24 hours after the last take.
				return Data.SaveData.Berlangganan && Data.SaveData.LastSubscribtionTake.Date < DateTime.Now.Date;
			}
		}

		public void CheckDailySubscriberChest()
		{
			if (UI == null)
			{
				return;
			}

			UI.ShopUI.SubscriberChest.interactable = CanTakeSubscriberChest;
		}

		/// <summary>
		/// Once a day while subscribed: a common chest, as the daily reward gives it.
		/// </summary>
		public void TakeDailySubscriberChest()
		{
			// A call that is not allowed only brings the button back in step with the saved state.
			if (!CanTakeSubscriberChest)
			{
				CheckDailySubscriberChest();
				return;
			}

			// The take is stamped and saved before the chest is given. The button becomes disabled
			// at once, because the stored date now equals today.
			Data.SaveData.LastSubscribtionTake = DateTime.Now;
			CheckDailySubscriberChest();
			Data.SaveGameData();

			UI.ChestReward.GetCommonChest();
		}
		#endregion Subscriber Chest
	}
}
