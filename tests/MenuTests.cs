// The menu screens walked through the host's scenes and console, and the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Quanenex.Tests
{
	/// <summary>
	/// Each test builds its own Game and disposes it when the method ends. It drives the menus with
	/// text commands such as click, tap, type, drag and wait, then checks visible texts, the
	/// in-memory save and the save read back from disk.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Path of the text element that holds pop-up notices; tests read it right after an action
		/// is refused or confirmed.
		/// </summary>
		const string Notice = "m_NotificationText";

		/// <summary>
		/// Closing check shared by the tests: a screen that logs an engine error fails the test
		/// even if every text looked right.
		/// </summary>
		static void NoErrors() { Assert.Empty(Engine.Errors); }

		[Fact]
		public void SplashShowsLogoAndTipThenTutorialOrUi()
		{
			using Game g = new Game(true, BuildType.Thailand);
			g.Start();
			// A short wait lets the splash screen draw before the logo and tip are read.
			g.Wait(0.05f);
			Assert.Contains("gameLogo: LogoThailand", g.Screen());
			Assert.False(string.IsNullOrEmpty(g.Text("TipsText")));
			Assert.True(g.RunTo("Tutorial"));
			// A second start of the same game lands on the UI scene rather than the tutorial.
			g.Restart();
			Assert.Equal("UI", g.Scene);
			NoErrors();
		}

		[Fact]
		public void FirstStartCreatesSaveAndKeepsName()
		{
			using Game g = new Game(true);
			g.Start();
			Assert.True(g.RunTo("Tutorial"));
			// DiskSave reads the file that the first start wrote, so these are the starting
			// values: 8000 coins, 50 gems, three party slots filled and a Tanah card.
			SaveData d = g.DiskSave();
			Assert.Equal(8000, d.Coins.DisplayLong);
			Assert.Equal(50, d.Gems.DisplayLong);
			Assert.Equal(new[] { "Petruk", "Gareng", "Emak Emak" }, d.Party.Take(3));
			Assert.True(d.HasCard("Tanah"));
			Assert.Equal("Enter your name", g.Text("NameInput/Background/Container/Title"));
			// A name made only of spaces is refused, so the prompt title is still there after OK.
			g.Run("type NameInput \"  \"", "click OKButton", "wait 1");
			Assert.Equal("Enter your name", g.Text("NameInput/Background/Container/Title"));
			g.Run("type NameInput Budi", "click OKButton", "wait 1");
			Assert.Equal("Budi", g.DiskSave().PVPData.UserName);
			// After a restart the name is still loaded and the prompt is not shown again.
			g.Restart();
			Assert.Equal("Budi", Game.Data.PVPData.UserName);
			Assert.DoesNotContain("Enter your name", g.Screen());
			NoErrors();
		}

		[Fact]
		public void ResourceTextsFollowChanges()
		{
			using Game g = new Game(true);
			// ToMenu applies this edit to the save before the menu appears, which puts the level
			// label at 4.
			g.ToMenu(d => d.PlayerLevel = new Currency(4));
			Assert.Equal(("8000", "50", "4"), (g.Text("Canvas/CoinsText"), g.Text("Canvas/GemsText"), g.Text("Canvas/LevelText")));
			// Coins pack 1 trades gems for coins: 8000 becomes 13000 coins and 50 becomes 10 gems,
			// so 5000 coins for 40 gems.
			g.Run("click Menu/Shop", "click BuyCoinsPack1Button", "click CoinsPopup/Background/Container/BuyButton");
			Assert.Equal(("13000", "10"), (g.Text("Canvas/CoinsText"), g.Text("Canvas/GemsText")));
			g.Run("click Shop/Background/Container/CloseButton", "click Map/Site1", "click UpgradeButton");
			// The first site upgrade costs 60 coins: 13000 - 60 = 12940.
			Assert.Equal("12940", g.Text("Canvas/CoinsText"));
			NoErrors();
		}

		[Fact]
		public void MiningSiteAccruesCollectsUpgradesAndUnlocks()
		{
			using Game g = new Game(true);
			g.ToMenu();
			g.Run("click Map/Site1");
			Assert.Equal("MINING SITE 1", g.Text("labelMiningSiteId"));
			Assert.Equal(("1000 Coins Max", "100 Coins /Minutes", "120 Coins /Minutes"), (g.Text("labelMaxCapacity"), g.Text("labelGPM"), g.Text("labelNextGPM")));
			Assert.Equal(("60", "110"), (g.Text("UpgradeButton/Text"), g.Text("UpgradeButtonCapacity/Text")));
			// After 61 seconds, a full minute at 100 per minute has filled the site, so collecting
			// gives 8000 + 100 = 8100.
			g.Wait(61);
			g.Run("click CollectButton");
			Assert.Equal(8100, Game.Coins);
			Assert.Contains("100 Coins added to Inventory", g.Text(Notice));
			g.Run("click UpgradeButton", "click UpgradeButtonCapacity");
			// Rate upgrade 60 plus capacity upgrade 110 leaves 7930 coins, and the labels move on
			// to the level 2 values.
			Assert.Equal(8100 - 60 - 110, Game.Coins);
			Assert.Equal(("120/Minutes", "1100 Coins Max"), (g.Text("labelGPMBar"), g.Text("labelMaxCapacity")));
			Assert.Equal((2, 2), (g.DiskSave().ms1Level, g.DiskSave().ms1LCapacity));
			g.Run("click PanelCollect/CloseButton", "click Map/Site2", "click UnlockButton");
			// With 7930 coins the 10000-coin unlock is refused and site 2 stays at level 0.
			Assert.Equal("Require 10000 Coins !", g.Text(Notice));
			Assert.Equal(0, Game.Data.ms2Level);
			NoErrors();
		}

		[Fact]
		public void DailyRewardPaysCurrentDayOnly()
		{
			using Game g = new Game(true);
			// Setting the last daily date to yesterday makes a reward due, and the tutorial id
			// must be past that point or the panel stays hidden.
			g.ToMenu(d => { d.Tutorial.LastTutorialID = "Launch Spell"; d.currentDailyDate = DateTime.Now.AddDays(-1); });
			Assert.Contains("Button Canvas/DailyReward", g.Screen());
			// Only the current day's button accepts clicks; Run returns text saying why a click
			// did nothing.
			Assert.Contains("not interactable", g.Run("click Day2"));
			g.Run("click Day1");
			// Day 1 pays 10 * 100 = 1000 coins, giving 9000.
			Assert.Equal(8000 + 10 * 100, Game.Coins);
			Assert.Equal(1, g.DiskSave().dailyRewardCounter);
			// Calling GetReward directly for a day that is not current leaves coins, gems and
			// counter unchanged.
			TestHelpers.Find<DailyRewardManager>().GetReward(3); // not the current day: nothing
			Assert.Equal((9000L, 50L, 1), (Game.Coins, Game.Gems, Game.Data.dailyRewardCounter));
			NoErrors();
		}

		[Fact]
		public void ShopFreeCoinsCooldownAndGemCoinPacks()
		{
			using Game g = new Game(true);
			g.ToMenu();
			// The free coins add 3000 after a short wait, and the cooldown starts just under an
			// hour, shown as 00:5x:xx.
			g.Run("click Menu/Shop", "click BuyFreeCoinsButton", "click FreeCoinsPopup/Background/Container/BuyButton", "wait 2");
			Assert.Equal(11000, Game.Coins);
			Assert.Matches(@"^00:5\d:\d\d$", g.Text("FreeCoinsCooldown"));
			g.Run("click BuyFreeCoinsButton");
			// While the cooldown runs, opening the popup hides its buy button.
			Assert.False(g.Active("FreeCoinsPopup/Background/Container/BuyButton"));
			g.Run("click BuyCoinsPack1Button", "click CoinsPopup/Background/Container/BuyButton");
			// Same pack as before: 11000 + 5000 = 16000 coins, 50 - 40 = 10 gems.
			Assert.Equal((16000L, 10L), (Game.Coins, Game.Gems));
			g.Run("click BuyCoinsPack2Button", "click CoinsPopup/Background/Container/BuyButton");
			Assert.Equal("Not enough gems!", g.Text(Notice));
			// Pack 2 costs more than the 10 gems left, so it is refused and both totals stay put.
			Assert.Equal((16000L, 10L), (Game.Coins, Game.Gems));
			NoErrors();
		}

		[Fact]
		public void FreeGemsAndFreeChestThroughRewardedAd()
		{
			using Game g = new Game();
			g.ToMenu();
			g.Run("click Menu/Shop", "click BuyFreeGemsButton", "wait 1.5");
			// The rewarded-ad flow logs the reward id before the popup can be confirmed.
			Assert.True(g.Logged("RewardID rewarded = FreeGems"));
			g.Run("click GemsPopup/Background/Container/BuyButton", "wait 1");
			// Free gems add 5: 50 becomes 55.
			Assert.Equal(55, Game.Gems);
			Assert.Matches(@"^00:5\d:\d\d$", g.Text("FreeGemsCooldown"));
			g.Run("click BuyFreeGemsButton");
			Assert.Equal("Not yet!", g.Text(Notice));
			// Total card stock before the free chest, summed over every inventory entry, so any
			// card granted raises it.
			int _cards = Game.Data.CardInventory.Sum(c => (int)c.CardStock.DisplayLong);
			g.Run("click FreeChestButton", "wait 1.5", "click ChestPopup/Background/Container/BuyButton", "wait 8");
			Assert.True(Game.Data.CardInventory.Sum(c => (int)c.CardStock.DisplayLong) > _cards);
			// The free chest cooldown starts between three and four hours.
			Assert.Matches(@"^0[34]:\d\d:\d\d$", g.Text("FreeChestCooldown"));
			NoErrors();
		}

		[Fact]
		public void PurchasesFailUnpaidAndGrantWhenPaid()
		{
			using Game g = new Game(true);
			g.ToMenu();
			g.Run("click Starterpack/m_StarterpackPanel/m_BuyButton");
			// Until the purchase stub is told to pay, every purchase fails and nothing is
			// credited.
			Assert.Equal("Purchase failed!", g.Text(Notice));
			Assert.Equal((8000L, 50L), (Game.Coins, Game.Gems));
			// From here on store purchases succeed for the rest of the test.
			UnityPurchasing.SetPaysForTest(true);
			g.Run("click Starterpack/m_StarterpackPanel/m_BuyButton", "wait 10");
			// The starter pack adds 50000 coins and 500 gems, grants a card and marks itself done.
			Assert.Equal((58000L, 550L), (Game.Coins, Game.Gems));
			Assert.True(Game.Data.HasCard("Gogon") && Game.Data.doneStarterPack);
			// An empty string from Run means no command reported a problem.
			Assert.Equal("", g.Run("click NextButton", "wait 1", "click Menu/Home", "click Menu/Shop", "click BuyGemsPack2Button", "click BuyGemTreasure1", "wait 1"));
			// Gem pack 2 and gem treasure 1 together take the totals from 58000 to 60000 coins and
			// from 550 to 1300 gems.
			Assert.Equal((60000L, 1300L), (Game.Coins, Game.Gems));
			Assert.Contains("SubscriberChest (not interactable)", g.Screen());
			g.Run("click SubscriberBuyButton", "wait 1");
			// Subscribing stores the Berlangganan flag on disk and unlocks the subscriber chest.
			Assert.True(g.DiskSave().Berlangganan);
			Assert.DoesNotContain("SubscriberChest (not interactable)", g.Screen());
			NoErrors();
		}

		[Fact]
		public void ChestsChargeRevealCardsThenCreditCoins()
		{
			using Game g = new Game(true);
			g.ToMenu(d => d.Gems = new Currency(100));
			g.Run("click Menu/Shop", "click BasicChestButton", "click ChestPopup/Background/Container/BuyButton");
			// With 8000 coins the basic chest is refused.
			Assert.Equal("Not enough coins!", g.Text(Notice));
			int _stock = Game.Data.CardInventory.Sum(c => (int)c.CardStock.DisplayLong);
			g.Run("click CommonChestButton", "click ChestPopup/Background/Container/BuyButton");
			// The common chest costs 70 gems (100 to 30), and coins stay at 8000 until the cards
			// are revealed.
			Assert.Equal((30L, 8000L), (Game.Gems, Game.Coins));
			Assert.True(g.Logged("Analytics Shop {Chest=CommonChest}"));
			g.Wait(10);
			// Coins are credited only after the reveal finishes, which is why the test waits 10
			// seconds.
			Assert.True(Game.Coins > 8000);
			Assert.Contains("Reward1/CardName", g.Screen());
			SaveData d = g.DiskSave();
			// The disk save holds the same coin total, so the credit was saved.
			Assert.Equal(Game.Coins, d.Coins.DisplayLong);
			Assert.True(d.CardInventory.Sum(c => (int)c.CardStock.DisplayLong) > _stock);
			NoErrors();
		}

		[Fact]
		public void VipLevelFreeCoinsAndVipChest()
		{
			using Game g = new Game(true);
			// A VIP history of 400 gems gives VIP level 2, whose free coins amount is 4000.
			g.ToMenu(d => { d.GemsVIPHistory = new Currency(400); d.canChest3 = true; });
			g.Run("click Menu/Vip");
			Assert.Equal((2, "4000"), (Game.Data.VipLevel, g.Text("Vip/CoinsAmount")));
			g.Run("click Vip/CloseButton", "click Menu/Shop");
			Assert.Contains("VIP3Chest (not interactable)", g.Screen());
			UnityPurchasing.SetPaysForTest(true);
			g.Run("click Menu/Shop", "click BuyGemsPack1Button", "click Shop/Background/Container/CloseButton", "wait 1");
			// Gem pack 1 adds 100 gems (50 to 150) and its history raises VIP to 3.
			Assert.Equal((3, 150L), (Game.Data.VipLevel, Game.Gems));
			g.Run("click Menu/Vip");
			Assert.Equal("5000", g.Text("Vip/CoinsAmount"));
			g.Run("click Vip/CloseButton", "click Menu/Shop", "click VIP2Chest", "click VIP2ChestPopup/ClaimButton", "wait 8");
			// The VIP2 chest charges 50 gems (150 to 100) and then locks.
			Assert.Equal(100, Game.Gems);
			Assert.Contains("VIP2Chest (not interactable)", g.Screen());
			g.Run("click VIP4Chest", "click VIP4ChestPopup/ClaimButton");
			// At VIP 3 the VIP4 chest is refused with a notice.
			Assert.Equal("You need VIP 4 for this chest!", g.Text(Notice));
			NoErrors();
		}

		[Fact]
		public void CardDetailFrameUpgradeSkillAndBuyHero()
		{
			using Game g = new Game(true);
			g.ToMenu();
			g.Run("click Menu/Deck", "tap Cards/Petruk");
			// Level 1 values: 60 health and 12 attack.
			Assert.Equal(("Petruk", "60", "12", "Level 1/ 40"), (g.Text("CharName"), g.Text("Container/Health"), g.Text("Container/Attack"), g.Text("Container/Level")));
			// An owned card shows no hero price; LabelPriceHero returns null.
			Assert.Equal(("100", "500", null), (g.Text("LevelUpgradePrice"), g.Text("LevelFrameBuyPrice"), g.Text("LabelPriceHero")));
			g.Run("click LevelFrameBuyButton");
			// The first frame costs 500 coins and the price then doubles to 1000.
			Assert.Equal((7500L, "1000"), (Game.Coins, g.Text("LevelFrameBuyPrice")));
			g.Run("click LevelFrameBuyButton", "click LevelUpgradeButton");
			// Two frames and one upgrade: 8000 - 500 - 1000 - 100 = 6400.
			Assert.Equal(8000 - 500 - 1000 - 100, Game.Coins);
			// Level 2 raises health by 10 percent, from 60 to 66.
			Assert.Equal(("Level 2/ 40", "66"), (g.Text("Container/Level"), g.Text("Container/Health")));
			g.Run("tap Skill1");
			Assert.False(string.IsNullOrEmpty(g.Text("SkillNameText")));
			g.Run("click CharacterDetail/Background/Container/CloseButton", "click Inventory/Background/Container/CloseButton", "click Menu/Fight", "tap Enemy1");
			// An enemy card opened from the fight panel shows neither an upgrade price nor a frame
			// price.
			Assert.Equal((null, null), (g.Text("LevelUpgradePrice"), g.Text("LevelFrameBuyPrice")));
			g.Run("click BuyDirectHero");
			Assert.Equal("Not enough gems!", g.Text(Notice));
			// With 50 gems the direct hero buy is refused and the card is not granted.
			Assert.False(Game.Data.HasCard("Tuyul"));
			NoErrors();
		}

		[Fact]
		public void DeckTilesRemoveDragAndDetail()
		{
			using Game g = new Game(true);
			// A stock of 2 fills Tanah's bar (2/2) and shows the upgrade label.
			g.ToMenu(d => d.GetCard("Tanah").CardStock = new Currency(2));
			g.Run("click Menu/Deck");
			Assert.Equal(("IN PARTY", "LOCKED", "2/2", "UPGRADE"), (g.Text("Cards/Gareng/CardUsedObject/Label"), g.Text("Cards/Tuyul/CardLockedObject/Label"), g.Text("Cards/Tanah/LevelBarParent/LevelBarText"), g.Text("Cards/Tanah/LevelBarParent/LevelUpgrade/Label")));
			g.Run("tap Party/Slot2");
			// Tapping a party slot empties it to an empty string, and the tile loses its IN PARTY
			// label.
			Assert.Equal("", Game.Data.Party[1]);
			Assert.Equal("Empty", g.Text("Party/Slot2/EmptyObject/Label"));
			Assert.Null(g.Text("Cards/Gareng/CardUsedObject/Label"));
			// Dropping a tile on DropReceiver puts the card in the party and saves it; party
			// members hide the upgrade label.
			Assert.Equal("", g.Run("drag Cards/Tanah DropReceiver"));
			Assert.Contains("Tanah", g.DiskSave().Party);
			Assert.Equal(("IN PARTY", null), (g.Text("Cards/Tanah/CardUsedObject/Label"), g.Text("Cards/Tanah/LevelBarParent/LevelUpgrade/Label")));
			// Tile names use an underscore where the card id has a space.
			g.Run("tap Cards/Emak_Emak");
			Assert.Equal("Emak Emak", g.Text("CharName"));
			NoErrors();
		}

		[Fact]
		public void FightPanelShowsCardsAndStartsBattle()
		{
			using Game g = new Game(true);
			g.ToMenu();
			g.Run("click Menu/Fight");
			// Img reads sprite names, so the checks confirm which character art is loaded.
			Assert.Equal(("Chapter 1 - 1", "Petruk 1", "Tuyul 1"), (g.Text("StageName"), Img("Player1/CharacterBase"), Img("Enemy1/CharacterBase")));
			g.Run("tap Enemy1");
			Assert.Equal("Tuyul", g.Text("CharName"));
			Assert.True(g.Active("BuyDirectHero"));
			// An enemy card offers buying and not upgrading.
			Assert.False(g.Active("LevelUpgradeButton"));
			g.Run("click CharacterDetail/Background/Container/CloseButton", "click FightButton");
			Assert.True(g.RunTo("Battle"));
			NoErrors();
		}

		// ---- Rules these screens rest on ----

		[Fact]
		public void Rule_MiningCapUnlockChecksAndMaxLevel()
		{
			using Game g = new Game(true);
			// Site 1 at level 19 with 990 stored; after 61 seconds collecting brings 60000 coins
			// up to 61000.
			g.ToMenu(d => { d.ms1Level = 19; d.ms1LastCpcty = 990; d.Coins = new Currency(60000); d.PlayerLevel = new Currency(4); });
			g.Wait(61);
			g.Run("click Map/Site1", "click CollectButton");
			Assert.Equal(61000, Game.Coins);
			g.Run("click UpgradeButton");
			Assert.True(Game.Coins < 61000);
			// One more upgrade reaches level 20, and the button then reads MAX.
			Assert.Equal(("MAX", 20), (g.Text("UpgradeButton/Text"), g.DiskSave().ms1Level));
			long _coins = Game.Coins;
			g.Run("click UpgradeButton");
			// At the top level the click is refused and costs nothing.
			Assert.Equal(("Maximum Level !!!", _coins), (g.Text(Notice), Game.Coins));
			g.Run("click PanelCollect/CloseButton", "click Map/Site3", "click UnlockButton");
			// Site 3 needs player level 5, one above the save's 4.
			Assert.Equal("Require Player Level : 5", g.Text(Notice));
			// The number before the slash in the combined rate label.
			long _gpm = long.Parse(g.Text("labelGPMBar").Split('/')[0]);
			g.Run("click PanelCollect/CloseButton", "click Map/Site2", "click UnlockButton");
			Assert.Equal((_coins - 10000, 1), (Game.Coins, g.DiskSave().ms2Level));
			// Unlocking site 2 costs 10000 coins and adds 200 per minute to the combined rate.
			Assert.Equal((_gpm + 200) + "/Minutes", g.Text("labelGPMBar"));
			NoErrors();
		}

		[Fact]
		public void Rule_DailyRewardGatedByTutorialAndCounterWraps()
		{
			using (Game g = new Game(true))
			{
				g.ToMenu(d => d.currentDailyDate = DateTime.Now.AddDays(-1));
				// Without the tutorial id the Day1 button stays inactive even though a reward is
				// due.
				Assert.False(g.Active("Day1"));
			}
			using (Game g = new Game(true))
			{
				// A counter of 6 makes day 7 current, and a VIP history of 5000 gives VIP 5.
				g.ToMenu(d => { d.Tutorial.LastTutorialID = "Launch Spell"; d.currentDailyDate = DateTime.Now.AddDays(-3); d.dailyRewardCounter = 6; d.GemsVIPHistory = new Currency(5000); });
				// Going to the shop and back makes the VIP level be worked out again.
				g.Run("click Menu/Shop", "click Menu/Home");
				Assert.Equal(5, Game.Data.VipLevel);
				g.Run("click Day7", "wait 1");
				Assert.Equal(0, g.DiskSave().dailyRewardCounter);
				// Day 7 at VIP 5 pays double: 8000 + 6000 coins and 50 + 60 gems, and the counter
				// wraps to 0.
				Assert.Equal((8000 + 30 * 100 * 2, 50 + 30 * 2), (Game.Coins, Game.Gems));
				Assert.Equal(40, Game.Data.GetCard("Si Pitung").CardStock.DisplayLong);
				NoErrors();
			}
		}

		[Fact]
		public void Rule_ShopCooldownsComeFromSavedTimes()
		{
			using Game g = new Game(true);
			// Saved start times drive every cooldown: coins 30 minutes ago leaves 29 to 30 minutes
			// of an hour; gems 2 hours ago are ready; chest 1 hour ago leaves 2 to 3 hours.
			g.ToMenu(d => { d.CoinsBonusLastActive = DateTime.Now.AddMinutes(-30); d.GemsBonusLastActive = DateTime.Now.AddHours(-2); d.ChestBonusLastActive = DateTime.Now.AddHours(-1); });
			g.Run("click Menu/Shop");
			Assert.Matches(@"^00:(29|30):\d\d$", g.Text("FreeCoinsCooldown"));
			Assert.Equal("Free", g.Text("FreeGemsCooldown"));
			Assert.Matches(@"^0[23]:\d\d:\d\d$", g.Text("FreeChestCooldown"));
			g.Run("click BuyFreeCoinsButton", "click FreeChestButton");
			Assert.False(g.Active("FreeCoinsPopup/Background/Container/BuyButton"));
			Assert.Equal("Not yet!", g.Text(Notice));
			// Both refused claims leave the coins at 8000.
			Assert.Equal(8000, Game.Coins);
		}

		[Fact]
		public void Rule_ChestPricesAndShortfallNotices()
		{
			using Game g = new Game(true);
			g.ToMenu(d => { d.Coins = new Currency(100000); d.Gems = new Currency(399); });
			g.Run("click Menu/Shop", "click SuperChestButton", "click ChestPopup/Background/Container/BuyButton");
			// The super chest costs more than 100000 coins.
			Assert.Equal("Not enough coins!", g.Text(Notice));
			g.Run("click JawaraChestButton", "click ChestPopup/Background/Container/BuyButton");
			Assert.Equal("Not enough gems!", g.Text(Notice));
			// The jawara chest needs more than 399 gems; neither refusal charges anything.
			Assert.Equal((100000L, 399L), (Game.Coins, Game.Gems));
			g.Run("click ExtraChestButton", "click ChestPopup/Background/Container/BuyButton");
			// The extra chest takes exactly the 100000 coins, and this check runs before any
			// reveal credit.
			Assert.Equal(0, Game.Coins);
			Assert.True(g.Logged("Analytics Shop {Chest=ExtraChest}"));
			NoErrors();
		}

		[Fact]
		public void Rule_UpgradeNeedsStockAndRareFramesCostGems()
		{
			using Game g = new Game(true);
			// Si Pitung is added with no stock, and a VIP history of 5000 gives VIP 5 once the
			// shop visit works the level out again.
			g.ToMenu(d => { d.AddCard("Si Pitung", CardType.Character, 0); d.GemsVIPHistory = new Currency(5000); });
			g.Run("click Menu/Shop", "click Menu/Home", "click Menu/Deck", "tap Cards/Petruk", "click LevelUpgradeButton");
			// Petruk lacks the cards to upgrade, so nothing is charged.
			Assert.Equal("Not enough cards!", g.Text(Notice));
			Assert.Equal(8000, Game.Coins);
			g.Run("click LevelFrameBuyButton");
			// One frame costs 500 coins and adds one card, taking stock from 1 to 2.
			Assert.Equal((7500L, 2L), (Game.Coins, Game.Data.GetCard("Petruk").CardStock.DisplayLong));
			g.Run("click CharacterDetail/Background/Container/CloseButton", "tap Cards/Si_Pitung");
			// VIP 5: Rare upgrade 200 at a quarter, frames in gems two at a time.
			Assert.Equal(("10", "50"), (g.Text("LevelFrameBuyPrice"), g.Text("LevelUpgradePrice")));
			g.Run("click LevelFrameBuyButton", "click LevelFrameBuyButton");
			// Two gem frames: 10 then 20 gems (50 to 20), the price doubles to 40, and stock grows
			// by two each time, from 0 to 4.
			Assert.Equal((20L, "40", 4L), (Game.Gems, g.Text("LevelFrameBuyPrice"), Game.Data.GetCard("Si Pitung").CardStock.DisplayLong));
			NoErrors();
		}

		/// <summary>
		/// Returns the sprite name of the Image at the path, or null when the image or its sprite
		/// is missing.
		/// </summary>
		static string Img(string _path) { return Quanenex.Host.CommandRunner.Find<UnityEngine.UI.Image>(_path, true)?.sprite?.name; }
	}
}
