/*
 * Runs the shop's chest purchases and the reward panel that shows what a chest gave. Each chest
 * button handler works out a preview and opens a confirmation popup through
 * UI.ShopUI.OpenChestPopup or OpenVIPChest. On confirm, the matching Action method checks and
 * takes coins or gems, fills CurrentCardReward and CurrentCoinsReward, and calls OpenPanel.
 * OpenPanel animates the panel in, and its completion starts the PlaceReward coroutine, which
 * flies each card to its slot, credits coins (and gems in starter pack mode) and saves. The free
 * chest is gated by an ad: GetFreeChest requests it, and OnFreeStuffAdsEnd opens the popup when
 * the ad with id "FreeChest" ends. Flags set by checkVIPFreeChest let the common, rare and epic
 * chests skip gem payment once per calendar day.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Quanenex
{
	public class ChestRewardUI : BaseClass
	{
		
		/// <summary>
		/// Coin prices for the three coin-bought chests. Each Action method checks its price with
		/// HaveEnoughCoins and takes it with ReduceCoins only after the player confirms.
		/// </summary>
		private const int BASIC_CHEST_PRICE		= 10000;
		private const int EXTRA_CHEST_PRICE		= 100000;
		private const int SUPER_CHEST_PRICE		= 1000000;
		/// <summary>
		/// Gem prices. These constants are also reused as card amounts. The epic chest's common
		/// amount starts at EPIC_CHEST_PRICE (200), the rare chest's at RARE_CHEST_PRICE (150), and
		/// several VIP and starter pack cards add 150 or 200 copies through them. Changing a price
		/// therefore changes those rewards too.
		/// </summary>
		private const int COMMON_CHEST_PRICE	= 70;
		private const int RARE_CHEST_PRICE		= 150;
		private const int EPIC_CHEST_PRICE 		= 200;
		private const int JAWARA_CHEST_PRICE	= 400;

		/// <summary>
		/// Set only by checkVIPFreeChest. When true, the popup shows the localized "free" price and
		/// the Action method skips the gem check and deduction, stamping the claim date instead.
		/// </summary>
		public bool VIPFreeCommon = false;
		public bool VIPFreeRare = false;
		public bool VIPFreeEpic = false;

		/// <summary>
		/// Price text for the chest popup currently being built. It is overwritten by every chest
		/// popup method except the free chest and Jawara ones, which pass their own text.
		/// </summary>
		public string hargaChest;

		public int TestingRewardAmount;

		[Header("Panel")]
		public Image Background;
		public CanvasGroup Container;

		[Header("Position")]
		public RectTransform PopPosition;
		public RectTransform ShowPosition;
		/// <summary>
		/// One slot per reward; slot i receives reward i. The most rewards any path adds is five
		/// (the epic chest and VIP5 chest), so this array and CardRewards need at least five
		/// entries.
		/// </summary>
		public RectTransform[] CardRewardsPosition;

		[Header("UI")]
		public Button FreeChestButton;
		public Sprite FreeChestSprite;

		public Button BasicChestButton;
		public Sprite BasicChestSprite;

		public Button ExtraChestButton;
		public Sprite ExtraChestSprite;

		public Button SuperChestButton;
		public Sprite SuperChestSprite;

		public Button CommonChestButton;
		public Sprite CommonChestSprite;

		public Button EpicChestButton;
		public Sprite EpicChestSprite;

		public Button RareChestButton;
		public Sprite RareChestSprite;

		public Button JawaraChestButton;
		public Sprite JawaraChestSprite;

		public Button NextButton;
		public CanvasGroup NextButtonCanvas;
		public CanvasGroup CoinsContainer;
		public Text CoinsText;

		public CharacterCardRewardUIItem[] CardRewards;

		/// <summary>
		/// Rewards of the chest now being opened. Each Action method clears and refills it, and
		/// OpenPanel and PlaceReward then read it. The popup methods create it if it is null before
		/// any Action runs.
		/// </summary>
		private List<CardRewardData> CurrentCardReward = new List<CardRewardData>();
		/// <summary>
		/// Coins credited by PlaceReward after the card animation, not at purchase time.
		/// </summary>
		private int CurrentCoinsReward;
		/// <summary>
		/// Credited only when isStarterPackMode is set.
		/// </summary>
		private int CurrentGemsReward;
		
		/// <summary>
		/// Cached and reused across runs of PlaceReward instead of allocating a new wait per yield.
		/// A card holds 1.8 s at the show position, each move settles for 0.5 s, and there is a 0.7
		/// s pause before the next button fades in.
		/// </summary>
		WaitForSeconds PlaceRewardFirstWait = new WaitForSeconds(1.8f);
		WaitForSeconds PlaceRewardSecondWait = new WaitForSeconds(0.5f);
		WaitForSeconds PlaceRewardThirdWait = new WaitForSeconds(0.7f);

		[Header("StarterPack")]
		public CanvasGroup GemsContainer;
		public Text GemsText;
		/// <summary>
		/// Set by GetStarterpackAction and cleared inside PlaceReward right after the gems are
		/// credited, so a later chest does not repeat the gem step.
		/// </summary>
		private bool isStarterPackMode = false;
		
		/// <summary>
		/// Wires every button once. NextButton closes the reward panel.
		/// </summary>
		void Start()
		{
			NextButton.onClick.AddListener(ClosePanel);
			FreeChestButton.onClick.AddListener(GetFreeChest);
			BasicChestButton.onClick.AddListener(GetBasicChest);
			ExtraChestButton.onClick.AddListener(GetExtraChest);
			SuperChestButton.onClick.AddListener(GetSuperChest);
			CommonChestButton.onClick.AddListener(GetCommonChest);
			EpicChestButton.onClick.AddListener(GetEpicChest);
			RareChestButton.onClick.AddListener(GetRareChest);
			JawaraChestButton.onClick.AddListener(GetJawaraChest);
		}
		
		/// <summary>
		/// Listens for ad completion only while enabled. OnDisable removes the same handler, so the
		/// subscription count stays at one and a reward popup opens once per finished ad.
		/// </summary>
		private void OnEnable()
		{
			Ads.onAdEnds += OnFreeStuffAdsEnd;
		}

		private void OnDisable()
		{
			Ads.onAdEnds -= OnFreeStuffAdsEnd;
		}

		/// <summary>
		/// Recomputes the three daily VIP free flags and writes the matching price labels in
		/// ShopUI. The thresholds are common above level 2, rare above 3 and epic above 4, each
		/// also needing today's date to be later than the stored last claim date. Example: at
		/// VipLevel 4 with no claims today, common and rare become free, but epic shows 200 because
		/// 4 is not above 4. At VipLevel 2 or lower nothing runs, so flags and labels keep their
		/// previous values.
		/// </summary>
		public void checkVIPFreeChest()
		{
			if(VIP.VipLevel>2)
			{
				VIPFreeCommon = false;
				VIPFreeRare = false;
				VIPFreeEpic = false;

				if(VIP.VipLevel>2)
				{
					var timeCommon = Data.SaveData.VipFreeCommonChestLastActive.Date;
					// Compares date parts only, so a claim late in the day allows another right
					// after local midnight.
					if( (DateTime.Now.Date)>timeCommon)
					{
						VIPFreeCommon = true;
						UI.ShopUI.hargaCommon.text = Language.GetLocalizedText("free");
					}
					else
					{
						UI.ShopUI.hargaCommon.text = COMMON_CHEST_PRICE.ToString() + "";
					}
				}
				

				if(VIP.VipLevel>3 && (DateTime.Now.Date)>Data.SaveData.VipFreeRareChestLastActive.Date)
				{
					VIPFreeRare = true;
					UI.ShopUI.hargaRare.text = Language.GetLocalizedText("free");
				}
				else
				{
					UI.ShopUI.hargaRare.text = RARE_CHEST_PRICE.ToString() + "";
				}
				

				if(VIP.VipLevel>4 && (DateTime.Now.Date)>Data.SaveData.VipFreeEpicChestLastActive.Date)
				{
					VIPFreeEpic = true;
					UI.ShopUI.hargaEpic.text = Language.GetLocalizedText("free");
				}
				else
				{
					UI.ShopUI.hargaEpic.text = EPIC_CHEST_PRICE.ToString() + "";
				}
			}
		}
		
		/// <summary>
		/// The ad is shown only when the ShopUI cooldown has run out and the device reports a
		/// network. Otherwise a short notification explains why nothing happens.
		/// </summary>
		public void GetFreeChest()
		{
			if (UI.ShopUI.FreeChestRemainingCooldown <= 0)
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					Ads.AdsFreeChest();
				}
				else
				{
					Notif.ShowNotification("No Internet !", 2f);
				}
			}
			else
			{
				Notif.ShowNotification("Not yet!", 2f);
			}
		}

		/// <summary>
		/// Ignores any ad id other than "FreeChest", so ads for other purposes do not open this
		/// popup.
		/// </summary>
		public void OnFreeStuffAdsEnd(string _id)
		{
			if (_id == "FreeChest")
			{
				dapetFreeChestAbisTontonIklan();
			}
		}

		/// <summary>
		/// Builds the free chest preview with the same formula GetFreeChestAction uses. Coins are
		/// totalGpm times MultiplierChest1, truncated to int, and 20 cards. Above VIP level 2 both
		/// values are multiplied by VipLevel-1; for example, VipLevel 4 shows "X60".
		/// </summary>
		public void dapetFreeChestAbisTontonIklan()
		{
			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest1);
			int amountReward = 20;

			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				amountReward *= (VIP.VipLevel-1);
			}

			string coinsText = coinsReward.ToString();
			string amountText = "X"+amountReward.ToString();
			// The arguments are title, sprite, coin text and price text, then three groups of a
			// row flag, amount text and localized label, one group per reward row, then the
			// callback run on confirm.
			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("free"), 
					FreeChestSprite, 
					coinsText,
					Language.GetLocalizedText("free"),
					true, 
					amountText, 
					Language.GetLocalizedText("hero_common"), 
					false, 
					"", 
					"", 
					false, 
					"", 
					"", 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetFreeChestAction();
					}
				);
		}

		/// <summary>
		/// Grants the free chest after the popup is confirmed. The amount is split across two
		/// random free cards, so 20 becomes 10 and 10.
		/// </summary>
		public void GetFreeChestAction()
		{
			// The claim time is stamped, the bonus countdown restarted and the save written before
			// any reward is built, so the cooldown is already in effect.
			Data.SaveData.ChestBonusLastActive = DateTime.Now;
			UI.ShopUI.DisableChestBonusCoroutine();
			UI.ShopUI.RefreshFreeChestBonus();
			Data.SaveGameData();

			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest1);
			int amountReward = 20;
			
			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				amountReward *= (VIP.VipLevel-1);
			}

			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();
			
			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			// amountReward is 20 times a whole number, so it is always even and halving it loses
			// no card.
			CardRewardData CardReward = Data.SaveData.GenerateFreeRandomCard(amountReward / 2);
			CardReward.AdditionalStock = (amountReward / 2);
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);

			// Passes the first card's ID so the generator can pick a different second card.
			CardRewardData CardReward_2 = Data.SaveData.GenerateFreeRandomCard(amountReward / 2, CurrentClaimedCard);
			CardReward_2.AdditionalStock = (amountReward / 2);
			CurrentClaimedCard.Add(CardReward_2.CardData.CardID);
			CurrentCardReward.Add(CardReward_2);
			
			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "FreeChest");
			OpenPanel();
		}

		/// <summary>
		/// The basic chest has no VIP scaling. It always previews 0 coins and X20 common cards at
		/// the coin price.
		/// </summary>
		public void GetBasicChest()
		{
			int coinsReward = 0;
			int amountReward = 20;
			hargaChest = BASIC_CHEST_PRICE.ToString()+" Coins";
			string coinsText = coinsReward.ToString();
			string amountText = "X"+amountReward.ToString();
			
			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();

			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("chest_basic"), 
					BasicChestSprite, 
					coinsText,
					hargaChest,
					true, 
					amountText, 
					Language.GetLocalizedText("hero_common"), 
					false, 
					"", 
					"", 
					false, 
					"", 
					"", 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetBasicChestAction();
					}
				);
		}

		void GetBasicChestAction()
		{
			// The balance is checked at confirmation time, not when the popup opens, so the check
			// sees the current coins.
			if (!Inventory.HaveEnoughCoins(BASIC_CHEST_PRICE))
			{
				Notif.ShowNotification(Language.GetLocalizedText("coinnotenough"), 1f);
				return;
			}

			int coinsReward = 0;
			int amountReward = 20;

			Inventory.ReduceCoins(BASIC_CHEST_PRICE);
			
			// No null check here; the popup method runs first and ensures the list exists.
			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			CardRewardData CardReward = Data.SaveData.GenerateRandomCommonCard(amountReward);
			// Records the granted amount on the reward entry that PlaceReward hands to each card
			// view.
			CardReward.AdditionalStock = (amountReward);
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);
			
			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "BasicChest");
			OpenPanel();
		}

		/// <summary>
		/// Previews 40 common and 15 rare cards for coins, with no coin reward and no VIP scaling.
		/// </summary>
		public void GetExtraChest()
		{
			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();			
			
			int coinsReward = 0;
			int commonAmountReward = 40;
			int rareAmountReward = 15;
			hargaChest = EXTRA_CHEST_PRICE.ToString()+" Coins";
			string coinsText = coinsReward.ToString();
			string commonAmountText = "X"+commonAmountReward.ToString();
			string rareAmountText = "X"+rareAmountReward.ToString();
			
			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("chest_extra"), 
					ExtraChestSprite, 
					coinsText,
					hargaChest,
					true, 
					commonAmountText, 
					Language.GetLocalizedText("hero_common"), 
					true, 
					rareAmountText, 
					Language.GetLocalizedText("hero_rare"), 
					false, 
					"", 
					"", 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetExtraChestAction();
					}
				);
		}

		void GetExtraChestAction()
		{
			if (!Inventory.HaveEnoughCoins(EXTRA_CHEST_PRICE))
			{
				Notif.ShowNotification(Language.GetLocalizedText("coinnotenough"), 1f);
				return;
			}

			int coinsReward = 0;
			int commonAmountReward = 40;
			int rareAmountReward = 15;

			Inventory.ReduceCoins(EXTRA_CHEST_PRICE);
			
			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			CardRewardData CardReward = Data.SaveData.GenerateRandomCommonCard(commonAmountReward);
			CardReward.AdditionalStock = (commonAmountReward);
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);
			
			CardRewardData CardReward_2 = Data.SaveData.GenerateRandomRareCard(rareAmountReward);
			CardReward_2.AdditionalStock = (rareAmountReward);
			CurrentClaimedCard.Add(CardReward_2.CardData.CardID);
			CurrentCardReward.Add(CardReward_2);
			
			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "ExtraChest");
			OpenPanel();
		}

		/// <summary>
		/// Previews 80 common, 30 rare and 10 epic cards. The third row uses the "hero_legend"
		/// label for the epic amount.
		/// </summary>
		public void GetSuperChest()
		{
			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();

			int coinsReward = 0;
			int commonAmountReward = 80;
			int rareAmountReward = 30;
			int epicAmountReward = 10;
			hargaChest = SUPER_CHEST_PRICE.ToString()+" Coins";
			string coinsText = coinsReward.ToString();
			string commonAmountText = "X"+commonAmountReward.ToString();
			string rareAmountText = "X"+rareAmountReward.ToString();
			string epicAmountText = "X"+epicAmountReward.ToString();

			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("chest_super"), 
					SuperChestSprite, 
					coinsText,
					hargaChest,
					true, 
					commonAmountText, 
					Language.GetLocalizedText("hero_common"), 
					true, 
					rareAmountText, 
					Language.GetLocalizedText("hero_rare"), 
					true, 
					epicAmountText, 
					Language.GetLocalizedText("hero_legend"), 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetSuperChestAction();
					}
				);
		}

		void GetSuperChestAction()
		{
			if (!Inventory.HaveEnoughCoins(SUPER_CHEST_PRICE))
			{
				Notif.ShowNotification(Language.GetLocalizedText("coinnotenough"), 1f);
				return;
			}

			int coinsReward = 0;
			int commonAmountReward = 80;
			int rareAmountReward = 30;
			int epicAmountReward = 10;

			Inventory.ReduceCoins(SUPER_CHEST_PRICE);

			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			CardRewardData CardReward = Data.SaveData.GenerateRandomCommonCard(commonAmountReward);
			CardReward.AdditionalStock = (commonAmountReward);
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);
			
			// The rare pick receives the common card's ID in its exclusion list.
			CardRewardData CardReward_2 = Data.SaveData.GenerateRandomRareCard(rareAmountReward, CurrentClaimedCard);
			CardReward_2.AdditionalStock = (rareAmountReward);
			CurrentClaimedCard.Add(CardReward_2.CardData.CardID);
			CurrentCardReward.Add(CardReward_2);

			CardRewardData CardReward_3 = Data.SaveData.GenerateRandomEpicCard(epicAmountReward);
			CardReward_3.AdditionalStock = (epicAmountReward);
			CurrentClaimedCard.Clear();
			CurrentClaimedCard.Add(CardReward_3.CardData.CardID);
			CurrentCardReward.Add(CardReward_3);
			
			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "SuperChest");
			OpenPanel();
		}

		/// <summary>
		/// The common chest pays coins from MultiplierChest2 and 100 common cards, both scaled by
		/// VipLevel-1 above level 2. For example, VipLevel 3 shows X200, which the Action later
		/// splits 100 + 100.
		/// </summary>
		public void GetCommonChest()
		{
			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest2);
			int amountReward = 100;

			hargaChest = COMMON_CHEST_PRICE.ToString()+" Gems";
			if(VIPFreeCommon)
				hargaChest = Language.GetLocalizedText("free");

			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				amountReward *= (VIP.VipLevel-1);
			}

			string coinsText = coinsReward.ToString();
			string amountText = "X"+amountReward.ToString();

			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();

			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("chest_common"), 
					CommonChestSprite, 
					coinsText,
					hargaChest,
					true, 
					amountText, 
					Language.GetLocalizedText("hero_common"), 
					false, 
					"", 
					"", 
					false, 
					"", 
					"", 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetCommonChestAction();
					}
				);
		}

		void GetCommonChestAction()
		{
			// On the free path the claim date is stamped and saved, and the gem check is skipped.
			// On the paid path the method stops early if the player lacks the gems.
			if(VIPFreeCommon)
			{
				Data.SaveData.VipFreeCommonChestLastActive = DateTime.Now;
				Data.SaveGameData();
			}
			else
			{
				if (!Inventory.HaveEnoughGems(COMMON_CHEST_PRICE))
				{
					Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
					return;
				}
			}

			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest2);
			int amountReward = 100;

			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				amountReward *= (VIP.VipLevel-1);
			}

			// Gems are taken only on the paid path.
			if(!VIPFreeCommon)
			{
				Inventory.ReduceGems(COMMON_CHEST_PRICE);
			}	
			
			// Rechecking after the stamp turns VIPFreeCommon false, because today's date is no
			// longer later than the stored one, and resets the shop label to the gem price. This
			// must run after the stamp.
			if(VIPFreeCommon)
			{
				checkVIPFreeChest();
			}
			
			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			// With the base 100 the split is 50 + 50; at VipLevel 4 it is 300, giving 150 + 150.
			CardRewardData CardReward = Data.SaveData.GenerateRandomCommonCard(amountReward / 2);
			CardReward.AdditionalStock = (amountReward / 2);
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);

			CardRewardData CardReward_2 = Data.SaveData.GenerateRandomCommonCard(amountReward / 2, CurrentClaimedCard);
			CardReward_2.AdditionalStock = (amountReward / 2);
			CurrentClaimedCard.Add(CardReward_2.CardData.CardID);
			CurrentCardReward.Add(CardReward_2);
			
			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "CommonChest");
			OpenPanel();
		}

		/// <summary>
		/// The epic chest pays coins from MultiplierChest3 and starts at 200 common, 100 rare and
		/// 50 epic cards, all scaled above VIP level 2. For example, VipLevel 3 previews X400, X200
		/// and X100.
		/// </summary>
		public void GetEpicChest()
		{
			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest3);
			int commonAmountReward = EPIC_CHEST_PRICE;
			int rareAmountReward = 100;
			int epicAmountReward = 50;

			hargaChest = EPIC_CHEST_PRICE.ToString()+" Gems";
			if(VIPFreeEpic)
				hargaChest = Language.GetLocalizedText("free");

			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				commonAmountReward *= (VIP.VipLevel-1);
				rareAmountReward *= (VIP.VipLevel-1);
				epicAmountReward *= (VIP.VipLevel-1);
			}
			
			string coinsText = coinsReward.ToString();
			string commonAmountText = "X"+commonAmountReward.ToString();
			string rareAmountText = "X"+rareAmountReward.ToString();
			string epicAmountText = "X"+epicAmountReward.ToString();

			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();

			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("chest_legendary"), 
					EpicChestSprite, 
					coinsText,
					hargaChest,
					true, 
					commonAmountText, 
					Language.GetLocalizedText("hero_common"), 
					true, 
					rareAmountText, 
					Language.GetLocalizedText("hero_rare"), 
					true, 
					epicAmountText, 
					Language.GetLocalizedText("hero_legend"), 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetEpicChestAction();
					}
				);
		}

		void GetEpicChestAction()
		{
			
			// Same free or paid handling as the common chest, using the epic claim date and flag.
			if(VIPFreeEpic)
			{
				Data.SaveData.VipFreeEpicChestLastActive = DateTime.Now;
				Data.SaveGameData();
			}
			else
			{
				if (!Inventory.HaveEnoughGems(EPIC_CHEST_PRICE))
				{
					Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
					return;
				}
			}

			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest3);
			int commonAmountReward = EPIC_CHEST_PRICE;
			int rareAmountReward = 100;
			int epicAmountReward = 50;

			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				commonAmountReward *= (VIP.VipLevel-1);
				rareAmountReward *= (VIP.VipLevel-1);
				epicAmountReward *= (VIP.VipLevel-1);
			}

			if(!VIPFreeEpic)
			{
				Inventory.ReduceGems(EPIC_CHEST_PRICE);
			}
			
			if(VIPFreeEpic)
			{
				checkVIPFreeChest();
			}

			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			// Builds five reward entries: two common halves, two rare halves and one epic. At base
			// amounts these are 100 + 100, 50 + 50 and 50.
			CardRewardData CardReward = Data.SaveData.GenerateRandomCommonCard(commonAmountReward / 2);
			CardReward.AdditionalStock = (commonAmountReward / 2);
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);

			CardRewardData CardReward_2 = Data.SaveData.GenerateRandomCommonCard(commonAmountReward / 2, CurrentClaimedCard);
			CardReward_2.AdditionalStock = (commonAmountReward / 2);
			CurrentClaimedCard.Add(CardReward_2.CardData.CardID);
			CurrentCardReward.Add(CardReward_2);

			CardRewardData CardReward_3 = Data.SaveData.GenerateRandomRareCard(rareAmountReward / 2);
			CardReward_3.AdditionalStock = (rareAmountReward / 2);
			// The exclusion list is reset so it holds only the first rare ID, letting the second
			// rare pick avoid it regardless of the common picks.
			CurrentClaimedCard.Clear();
			CurrentClaimedCard.Add(CardReward_3.CardData.CardID);
			CurrentCardReward.Add(CardReward_3);

			CardRewardData CardReward_4 = Data.SaveData.GenerateRandomRareCard(rareAmountReward / 2, CurrentClaimedCard);
			CardReward_4.AdditionalStock = (rareAmountReward / 2);
			CurrentClaimedCard.Add(CardReward_4.CardData.CardID);
			CurrentCardReward.Add(CardReward_4);

			CardRewardData CardReward_5 = Data.SaveData.GenerateRandomEpicCard(epicAmountReward);
			CardReward_5.AdditionalStock = (epicAmountReward);
			CurrentClaimedCard.Add(CardReward_5.CardData.CardID);
			CurrentCardReward.Add(CardReward_5);
			
			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "EpicChest");
			OpenPanel();
		}

		/// <summary>
		/// The rare chest pays coins from MultiplierChest4 and starts at 150 common and 50 rare
		/// cards. The Action splits each into two cards: 75 + 75 and 25 + 25 at base, or 150 + 150
		/// and 50 + 50 at VipLevel 3.
		/// </summary>
		public void GetRareChest()
		{
			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();

			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest4);
			int commonAmountReward = RARE_CHEST_PRICE;
			int rareAmountReward = 50;

			hargaChest = RARE_CHEST_PRICE.ToString()+" Gems";
			if(VIPFreeRare)
				hargaChest = Language.GetLocalizedText("free");

			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				commonAmountReward *= (VIP.VipLevel-1);
				rareAmountReward *= (VIP.VipLevel-1);
			}

			string coinsText = coinsReward.ToString();
			string commonAmountText = "X"+commonAmountReward.ToString();
			string rareAmountText = "X"+rareAmountReward.ToString();

			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("chest_rare"), 
					RareChestSprite, 
					coinsText,
					hargaChest,
					true, 
					commonAmountText, 
					Language.GetLocalizedText("hero_common"), 
					true, 
					rareAmountText, 
					Language.GetLocalizedText("hero_rare"), 
					false, 
					"", 
					"", 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetRareChestAction();
					}
				);
		}

		void GetRareChestAction()
		{
			// Same free or paid handling as the common chest, using the rare claim date and flag.
			if(VIPFreeRare)
			{
				Data.SaveData.VipFreeRareChestLastActive = DateTime.Now;
				Data.SaveGameData();
			}
			else
			{
				if (!Inventory.HaveEnoughGems(RARE_CHEST_PRICE))
				{
					Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
					return;
				}
			}

			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest4);
			int commonAmountReward = RARE_CHEST_PRICE;
			int rareAmountReward = 50;

			if(VIP.VipLevel>2)
			{
				coinsReward *= (VIP.VipLevel-1);
				commonAmountReward *= (VIP.VipLevel-1);
				rareAmountReward *= (VIP.VipLevel-1);
			}

			if(!VIPFreeRare)
			{
				Inventory.ReduceGems(RARE_CHEST_PRICE);
			}
			
			if(VIPFreeRare)
			{
				checkVIPFreeChest();
			}

			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			CardRewardData CardReward = Data.SaveData.GenerateRandomCommonCard(commonAmountReward / 2);
			CardReward.AdditionalStock = (commonAmountReward / 2);
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);

			CardRewardData CardReward_2 = Data.SaveData.GenerateRandomCommonCard(commonAmountReward / 2, CurrentClaimedCard);
			CardReward_2.AdditionalStock = (commonAmountReward / 2);
			CurrentClaimedCard.Add(CardReward_2.CardData.CardID);
			CurrentCardReward.Add(CardReward_2);

			CardRewardData CardReward_3 = Data.SaveData.GenerateRandomRareCard(rareAmountReward / 2);
			CardReward_3.AdditionalStock = (rareAmountReward / 2);
			CurrentClaimedCard.Clear();
			CurrentClaimedCard.Add(CardReward_3.CardData.CardID);
			CurrentCardReward.Add(CardReward_3);

			CardRewardData CardReward_4 = Data.SaveData.GenerateRandomRareCard(rareAmountReward / 2, CurrentClaimedCard);
			CardReward_4.AdditionalStock = (rareAmountReward / 2);
			CurrentClaimedCard.Add(CardReward_4.CardData.CardID);
			CurrentCardReward.Add(CardReward_4);
			
			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "RareChest");
			OpenPanel();
		}

		/// <summary>
		/// The Jawara chest shows a fixed X10 with no VIP scaling; coins come from
		/// MultiplierChest5.
		/// </summary>
		public void GetJawaraChest()
		{
			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest5);
			string coinsText = coinsReward.ToString();
			string priceText = JAWARA_CHEST_PRICE.ToString()+" Gems";
			UI.ShopUI.OpenChestPopup(
					Language.GetLocalizedText("chest_warrior"), 
					JawaraChestSprite, 
					coinsText,
					priceText,
					true, 
					"X10", 
					Language.GetLocalizedText("hero_jawara"), 
					false, 
					"", 
					"", 
					false, 
					"", 
					"", 
					() => {
						UI.ShopUI.CloseChestPopup();
						GetJawaraChestAction();
					}
				);
		}

		void GetJawaraChestAction()
		{
			if (!Inventory.HaveEnoughGems(JAWARA_CHEST_PRICE))
			{
				Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
				return;
			}

			int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChest5);

			Inventory.ReduceGems(JAWARA_CHEST_PRICE);
			
			CurrentCardReward.Clear();

			List<string> CurrentClaimedCard = new List<string>();

			// Grants a single random Jawara card with an amount of 10.
			CardRewardData CardReward = Data.SaveData.GenerateRandomJawaraCard(10);
			CardReward.AdditionalStock = 10;
			CurrentClaimedCard.Add(CardReward.CardData.CardID);
			CurrentCardReward.Add(CardReward);

			CurrentCoinsReward = coinsReward;
			Analytic.LogShop("Chest", "JawaraChest");
			OpenPanel();
		}

		/// <summary>
		/// Opens the one-time VIP2 chest popup unless canChest2 records it as already bought, in
		/// which case it returns silently. OpenVIPChest indices 0 to 3 are used for the VIP2 to
		/// VIP5 chests.
		/// </summary>
		public void GetVIP2Chest()
		{
			if(Data.SaveData.canChest2==true)
			{
				return;
			}
			else
			{
				int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP1);
				UI.ShopUI.CoinVIP2.text = coinsReward.ToString();
				UI.ShopUI.OpenVIPChest(0);
			}	
		}

		/// <summary>
		/// Requires VIP level 2 or higher and 50 gems. It then marks the chest bought, hides the
		/// popup and adds two fixed named cards. Cards are added through AddCard here at
		/// confirmation, while coins wait for PlaceReward. The canChest2 flag is saved by the
		/// SaveGameData call at the end of PlaceReward.
		/// </summary>
		public void GetVIP2ChestAction()
		{
			if(VIP.VipLevel<2)
			{
				Notif.ShowNotification(Language.GetLocalizedText("notvip2"), 1f);
				return;
			}
			else
			{
				if (!Inventory.HaveEnoughGems(50))
				{
					Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
					return;
				}

				Inventory.ReduceGems(50);
				Data.SaveData.canChest2 = true;
				VIP.checkVIPChestAttemp();
				UI.ShopUI.PanelPopUpChest.SetActive(false);

				CurrentCoinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP1);

				if (CurrentCardReward == null)
					CurrentCardReward = new List<CardRewardData>();
				
				CurrentCardReward.Clear();

				// Each AddCard result is wrapped in a new CardRewardData with the same amount,
				// here RARE_CHEST_PRICE (150), so the panel can show it.
				CardData CardData = Data.SaveData.AddCard("Mister Tukal", CardType.Character, RARE_CHEST_PRICE);
				CardRewardData CardReward = new CardRewardData();
				CardReward.CardData = CardData;
				CardReward.AdditionalStock = RARE_CHEST_PRICE;
				CurrentCardReward.Add(CardReward);

				CardData CardData_2 = Data.SaveData.AddCard("Si Pitung", CardType.Character, 50);
				CardRewardData CardReward_2 = new CardRewardData();
				CardReward_2.CardData = CardData_2;
				CardReward_2.AdditionalStock = 50;
				CurrentCardReward.Add(CardReward_2);
				

				Analytic.LogShop("Chest", "VIP2Chest");
				OpenPanel();
			}	
		}

		public void GetVIP3Chest()
		{
			if(Data.SaveData.canChest3==true)
			{
				return;
			}
			else
			{
				int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP2);
				UI.ShopUI.CoinVIP3.text = coinsReward.ToString();
				UI.ShopUI.OpenVIPChest(1);
			}	
		}

		/// <summary>
		/// Requires VIP level 3 and 100 gems, and grants three fixed spell cards of 200, 100 and
		/// 50.
		/// </summary>
		public void GetVIP3ChestAction()
		{
			if(VIP.VipLevel<3)
			{
				Notif.ShowNotification(Language.GetLocalizedText("notvip3"), 1f);
				return;
			}
			else
			{
				if (!Inventory.HaveEnoughGems(100))
				{
					Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
					return;
				}

				Inventory.ReduceGems(100);
				Data.SaveData.canChest3 = true;
				VIP.checkVIPChestAttemp();
				UI.ShopUI.PanelPopUpChest.SetActive(false);

				CurrentCoinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP2);

				if (CurrentCardReward == null)
					CurrentCardReward = new List<CardRewardData>();
				
				CurrentCardReward.Clear();

				CardData CardData = Data.SaveData.AddCard("Tanah", CardType.Spell, EPIC_CHEST_PRICE);
				CardRewardData CardReward = new CardRewardData();
				CardReward.CardData = CardData;
				CardReward.AdditionalStock = EPIC_CHEST_PRICE;
				CurrentCardReward.Add(CardReward);

				CardData CardData_2 = Data.SaveData.AddCard("Petir", CardType.Spell, 100);
				CardRewardData CardReward_2 = new CardRewardData();
				CardReward_2.CardData = CardData_2;
				CardReward_2.AdditionalStock = 100;
				CurrentCardReward.Add(CardReward_2);

				CardData CardData_3 = Data.SaveData.AddCard("Api", CardType.Spell, 50);
				CardRewardData CardReward_3 = new CardRewardData();
				CardReward_3.CardData = CardData_3;
				CardReward_3.AdditionalStock = 50;
				CurrentCardReward.Add(CardReward_3);

				Analytic.LogShop("Chest", "VIP3Chest");
				OpenPanel();
			}	
		}

		public void GetVIP4Chest()
		{
			if(Data.SaveData.canChest4==true)
			{
				return;
			}
			else
			{
				int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP3);
				UI.ShopUI.CoinVIP4.text = coinsReward.ToString();
				UI.ShopUI.OpenVIPChest(2);
			}	
		}

		/// <summary>
		/// Requires VIP level 4 and 150 gems (RARE_CHEST_PRICE), and grants four fixed character
		/// cards of 300, 300, 300 and 150.
		/// </summary>
		public void GetVIP4ChestAction()
		{
			if(VIP.VipLevel<4)
			{
				Notif.ShowNotification(Language.GetLocalizedText("notvip4"), 1f);
				return;
			}
			else
			{
				if (!Inventory.HaveEnoughGems(RARE_CHEST_PRICE))
				{
					Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
					return;
				}

				Inventory.ReduceGems(RARE_CHEST_PRICE);
				Data.SaveData.canChest4 = true;
				VIP.checkVIPChestAttemp();
				UI.ShopUI.PanelPopUpChest.SetActive(false);

				CurrentCoinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP3);

				if (CurrentCardReward == null)
					CurrentCardReward = new List<CardRewardData>();
				
				CurrentCardReward.Clear();

				CardData CardData = Data.SaveData.AddCard("Si Buta", CardType.Character, 300);
				CardRewardData CardReward = new CardRewardData();
				CardReward.CardData = CardData;
				CardReward.AdditionalStock = 300;
				CurrentCardReward.Add(CardReward);

				CardData CardData_2 = Data.SaveData.AddCard("Tuyul", CardType.Character, 300);
				CardRewardData CardReward_2 = new CardRewardData();
				CardReward_2.CardData = CardData_2;
				CardReward_2.AdditionalStock = 300;
				CurrentCardReward.Add(CardReward_2);

				CardData CardData_3 = Data.SaveData.AddCard("Ormas", CardType.Character, 300);
				CardRewardData CardReward_3 = new CardRewardData();
				CardReward_3.CardData = CardData_3;
				CardReward_3.AdditionalStock = 300;
				CurrentCardReward.Add(CardReward_3);

				CardData CardData_4 = Data.SaveData.AddCard("Wiro Sableng", CardType.Character, RARE_CHEST_PRICE);
				CardRewardData CardReward_4 = new CardRewardData();
				CardReward_4.CardData = CardData_4;
				CardReward_4.AdditionalStock = RARE_CHEST_PRICE;
				CurrentCardReward.Add(CardReward_4);

				Analytic.LogShop("Chest", "VIP4Chest");
				OpenPanel();
			}	
		}

		public void GetVIP5Chest()
		{
			if(Data.SaveData.canChest5==true)
			{
				return;
			}
			else
			{
				int coinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP4);
				UI.ShopUI.CoinVIP5.text = coinsReward.ToString();
				UI.ShopUI.OpenVIPChest(3);
			}	
		}

		/// <summary>
		/// Requires VIP level 5 and 200 gems (EPIC_CHEST_PRICE), and grants five fixed cards of
		/// 500, 500, 250, 250 and 250. This is one of the paths that fills five slots.
		/// </summary>
		public void GetVIP5ChestAction()
		{
			if(VIP.VipLevel<5)
			{
				Notif.ShowNotification(Language.GetLocalizedText("notvip5"), 1f);
				return;
			}
			else
			{
				if (!Inventory.HaveEnoughGems(EPIC_CHEST_PRICE))
				{
					Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
					return;
				}

				Inventory.ReduceGems(EPIC_CHEST_PRICE);
				Data.SaveData.canChest5 = true;
				VIP.checkVIPChestAttemp();
				UI.ShopUI.PanelPopUpChest.SetActive(false);

				CurrentCoinsReward = (int)(MiningManager.Instance.totalGpm*GPMIncomeMultiplier.Instance.MultiplierChestVIP4);

				if (CurrentCardReward == null)
					CurrentCardReward = new List<CardRewardData>();
				
				CurrentCardReward.Clear();

				CardData CardData = Data.SaveData.AddCard("Kang Ojek", CardType.Character, 500);
				CardRewardData CardReward = new CardRewardData();
				CardReward.CardData = CardData;
				CardReward.AdditionalStock = 500;
				CurrentCardReward.Add(CardReward);

				CardData CardData_2 = Data.SaveData.AddCard("Ucok Baba", CardType.Character, 500);
				CardRewardData CardReward_2 = new CardRewardData();
				CardReward_2.CardData = CardData_2;
				CardReward_2.AdditionalStock = 500;
				CurrentCardReward.Add(CardReward_2);

				CardData CardData_3 = Data.SaveData.AddCard("Hiluk", CardType.Character, 250);
				CardRewardData CardReward_3 = new CardRewardData();
				CardReward_3.CardData = CardData_3;
				CardReward_3.AdditionalStock = 250;
				CurrentCardReward.Add(CardReward_3);

				CardData CardData_4 = Data.SaveData.AddCard("Anak STM", CardType.Character, 250);
				CardRewardData CardReward_4 = new CardRewardData();
				CardReward_4.CardData = CardData_4;
				CardReward_4.AdditionalStock = 250;
				CurrentCardReward.Add(CardReward_4);

				CardData CardData_5 = Data.SaveData.AddCard("Gundala Petir", CardType.Character, 250);
				CardRewardData CardReward_5 = new CardRewardData();
				CardReward_5.CardData = CardData_5;
				CardReward_5.AdditionalStock = 250;
				CurrentCardReward.Add(CardReward_5);

				Analytic.LogShop("Chest", "VIP5Chest");
				OpenPanel();
			}	
		}

		/// <summary>
		/// Grants a fixed bundle of 50000 coins, 500 gems and three named cards (200, 100 and 50).
		/// It checks no price of its own. The mode flag makes PlaceReward also credit the gems.
		/// </summary>
		public void GetStarterpackAction()
		{
			isStarterPackMode = true;

			CurrentCoinsReward = 50000;
			CurrentGemsReward = 500;

			if (CurrentCardReward == null)
				CurrentCardReward = new List<CardRewardData>();
			
			CurrentCardReward.Clear();

			CardData CardData = Data.SaveData.AddCard("Gogon", CardType.Character, EPIC_CHEST_PRICE);
			CardRewardData CardReward = new CardRewardData();
			CardReward.CardData = CardData;
			CardReward.AdditionalStock = EPIC_CHEST_PRICE;
			CurrentCardReward.Add(CardReward);

			CardData CardData_2 = Data.SaveData.AddCard("Si Pitung", CardType.Character, 100);
			CardRewardData CardReward_2 = new CardRewardData();
			CardReward_2.CardData = CardData_2;
			CardReward_2.AdditionalStock = 100;
			CurrentCardReward.Add(CardReward_2);

			CardData CardData_3 = Data.SaveData.AddCard("Bang Rhomi", CardType.Character, 50);
			CardRewardData CardReward_3 = new CardRewardData();
			CardReward_3.CardData = CardData_3;
			CardReward_3.AdditionalStock = 50;
			CurrentCardReward.Add(CardReward_3);

			OpenPanel();
		}

		/// <summary>
		/// Animates the reward panel in through a builder that UI.OpenPanel returns, running its
		/// OnStart, OnMiddle and OnComplete callbacks. At start it marks the window state, hides
		/// the next button and both currency displays, and zeroes their texts. It then hides every
		/// slot and card before showing one slot per reward, so a chest with two rewards leaves the
		/// other slots hidden.
		/// </summary>
		void OpenPanel()
		{
			UI.OpenPanel(Background, Container, 1)
			.OnStart(() => 
			{
				State.UIWindowPosition = UIWindowPosition.ChestReward;

				NextButtonCanvas.alpha = 0;
				CoinsContainer.alpha = 0;
				GemsContainer.alpha = 0;
				CoinsText.text = "0";
				GemsText.text = "0";
				
				// This loop is bounded by CardRewardsPosition but also indexes CardRewards, so
				// CardRewards must be at least as long.
				for (int i = 0; i < CardRewardsPosition.Length; i++) {
					CardRewardsPosition [i].gameObject.SetActive (false);
					CardRewards [i].gameObject.SetActive (false);
				}

				// Shows one slot per reward and assumes the reward count does not exceed the slot
				// count.
				for (int i = 0; i < CurrentCardReward.Count; i++) {
					CardRewardsPosition [i].gameObject.SetActive (true);
				}
			})
			.OnMiddle (() => 
			{
			})
			.OnComplete (() => 
			{	
				// Run function
				PlaceTheReward();
			})
			.Start();
		}

		/// <summary>
		/// Animates the panel out and returns the window state to the shop. NextButton is bound
		/// here, and it is only faded in at the end of PlaceReward.
		/// </summary>
		public void ClosePanel()
		{
			UI.ClosePanel(Background, Container)
			.OnStart(() => 
			{
				State.UIWindowPosition = UIWindowPosition.Shop;
			})
			.OnMiddle (() => 
			{
			})
			.OnComplete (() => 
			{	
			})
			.Start();
		}
		
		/// <summary>
		/// Plays the victory sound once, then starts the per-card sequence.
		/// </summary>
		void PlaceTheReward()
		{
			Sound.PlayVictorySound();
			StartCoroutine(PlaceReward());
		}

		/// <summary>
		/// Shows each reward card in turn. A card is initialized, placed at PopPosition at zero
		/// scale, then moved to ShowPosition while scaling to 1.2 over 0.8 s. After a 1.8 s hold it
		/// moves to its slot while scaling back to 1 over 0.5 s, then waits 0.5 s. That is about
		/// 2.3 s per card, so five cards take about 11.5 s before the coins appear.
		/// </summary>
		IEnumerator PlaceReward()
		{	
			// Waits one frame before the first card reads any positions.
			yield return null;
			for (int i = 0; i < CurrentCardReward.Count; i++)
			{
				CardRewards[i].Initialize(CurrentCardReward[i]);
				CardRewards[i].transform.position = PopPosition.position;
				CardRewards[i].transform.localScale = Vector3.zero;
				CardRewards[i].gameObject.SetActive(true);
				CardRewards[i].transform.DOMove(ShowPosition.position, 0.8f).SetEase(Ease.InOutBack);
				Sound.PlayUpgradeSound();
				CardRewards[i].transform.DOScale(1.2f, 0.8f).SetEase(Ease.OutBack).OnComplete(()=>{});

				yield return PlaceRewardFirstWait;
				
				// Reward i always lands in slot i, which OpenPanel activated.
				CardRewards[i].transform.DOMove(CardRewardsPosition[i].position, 0.5f).SetEase(Ease.InBack);
				CardRewards[i].transform.DOScale(1f, 0.5f);
				yield return PlaceRewardSecondWait;
			}
			
			CoinsContainer.DOFade(1, 0.5f);
			yield return PlaceRewardSecondWait;

			// Coins are credited here, after all cards are shown, then displayed with a scrambled
			// count-up text.
			Inventory.AddCoins(CurrentCoinsReward);
			Sound.PlayTextChangeSound();
			CoinsText.DOText(CurrentCoinsReward.ToString(), 0.7f, false, ScrambleMode.All);

			// Only the starter pack path reaches this branch. It clears its flag before crediting
			// so the gem step runs once.
			if (isStarterPackMode)
			{
				yield return PlaceRewardSecondWait;
				isStarterPackMode = false;

				GemsContainer.DOFade(1, 0.5f);
				Inventory.AddGems(CurrentGemsReward);
				Sound.PlayTextChangeSound();
				GemsText.DOText(CurrentGemsReward.ToString(), 0.7f, false, ScrambleMode.All);
			}

			yield return PlaceRewardThirdWait;
			NextButtonCanvas.DOFade (1, 0.5f);
			// One save covers the coins, gems, cards and purchase flags changed during this chest.
			Data.SaveGameData();
		}
	}
}
