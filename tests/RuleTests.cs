// The rules, branches and error paths that battles, redeem, the rate prompt and saves rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Quanenex.Tests
{
	/// <summary>
	/// These tests reach past the menus into the save, battle managers and avatars, changing fields
	/// during a battle and stepping single frames.
	/// </summary>
	public class RuleTests
	{
		[Fact]
		public void CardDraws_ExclusionGivesAnotherCardOfTheChestsRank()
		{
			using Game g = new Game(true);
			g.ToMenu();
			SaveData d = Game.Data;
			ResourceManager r = GlobalManager.Instance.m_Resource;
			// Each draw function is paired with the rank every card it returns must have.
			var draws = new (Func<int, List<string>, CardRewardData> Draw, CharacterRank Rank)[]
			{
				((n, s) => d.GenerateFreeRandomCard(n, s), CharacterRank.Common),
				((n, s) => d.GenerateRandomCommonCard(n, s), CharacterRank.Common),
				((n, s) => d.GenerateRandomRareCard(n, s), CharacterRank.Rare),
				((n, s) => d.GenerateRandomEpicCard(n, s), CharacterRank.Epic),
			};
			// Fixed seeds make the 60 rounds repeatable.
			for (int seed = 0; seed < 60; seed++)
			{
				UnityEngine.Random.InitState(seed);
				foreach (var x in draws)
				{
					// The set of owned cards is taken before each draw, so NewCard can be checked
					// against what was owned before.
					HashSet<string> _owned = d.CardInventory.Select(c => c.CardID).ToHashSet();
					CardRewardData a = x.Draw(5, null);
					string _id = a.CardData.CardID;
					Assert.Equal(!_owned.Contains(_id), a.NewCard);
					// Excluding the card just drawn must give a different one.
					CardRewardData b = x.Draw(5, new List<string> { _id });
					Assert.NotEqual(_id, b.CardData.CardID);
					foreach (CardRewardData c in new[] { a, b })
					{
						// A card with no character resource is looked up as a spell; the card type
						// must follow the same split.
						CharacterRank _rank = r.GetCharacterResource(c.CardData.CardID)?.Stats.Rank ?? r.GetSpellResource(c.CardData.CardID).GetStats().Rank;
						Assert.Equal(x.Rank, _rank);
						Assert.Equal(r.GetCharacterResource(c.CardData.CardID) != null ? CardType.Character : CardType.Spell, c.CardData.CardType);
					}
				}
			}
			// Every Rare character owned and excluded: the draw still gives a Rare card.
			List<string> _rare = r.GetRankedCharacterResourceList(CharacterRank.Rare).Select(c => c.ID).ToList();
			// Owns and excludes every Rare character, so any Rare result must come from elsewhere,
			// such as a spell.
			_rare.ForEach(id => d.AddCard(id, CardType.Character, 1));
			for (int seed = 0; seed < 20; seed++)
			{
				UnityEngine.Random.InitState(seed);
				string _id = d.GenerateRandomRareCard(5, _rare).CardData.CardID;
				Assert.Equal(CharacterRank.Rare, r.GetCharacterResource(_id)?.Stats.Rank ?? r.GetSpellResource(_id).GetStats().Rank);
			}
			TestHelpers.NoErrors();
		}

		[Fact]
		public void EnemySpawn_TankerFirstThenReadyCardsInOrderWhenManaExceedsCost()
		{
			using Game g = new Game(true);
			g.ToMenu();
			BattleManager b = TestHelpers.ToBattle(g);
			EnemyAvatar e = b.EnemyAvatar;
			EnemyCooldown Cd(string id) => e.Cooldowns.Single(c => c.ID == id);
			Assert.Equal(new[] { "Tuyul", "Ormas", "Kang Ojek", "Air" }, e.Cooldowns.Select(c => c.ID));
			// Tuyul comes off cooldown before Ormas, and after 2 seconds three enemy characters
			// are on the field.
			Assert.True(Cd("Ormas").Cooldown > Cd("Tuyul").Cooldown);
			g.Wait(2f);
			Assert.Equal(3, b.InstantiatedEnemyCharacter.Count);

			// Stopping mana fill and clearing cooldowns leaves mana alone deciding what spawns.
			e.ManaFillSpeed = 0f;
			e.Cooldowns.ForEach(c => c.Cooldown = 0f);
			e.Mana = 2f;
			g.Wait(0.1f);
			// With 2 mana nothing spawns: mana must exceed the cost, not just match it.
			Assert.Equal(2f, e.Mana);
			Assert.All(e.Cooldowns, c => Assert.Equal(0f, c.Cooldown));

			e.Mana = 2.5f;
			Engine.Frame();
			// At 2.5 mana Tuyul spawns first and costs 2, leaving 0.5, and its cooldown resets
			// while Air stays unused.
			Assert.Equal(0.5f, e.Mana, 3);
			Assert.Equal(Cd("Tuyul").StartingCooldown, Cd("Tuyul").Cooldown);
			Assert.Equal(0f, Cd("Air").Cooldown);
			g.Wait(2.1f);
			Assert.Equal(4, b.InstantiatedEnemyCharacter.Count);
			// After 2.1 seconds the spawn has appeared, and the cooldown has counted down by more
			// than 2.
			Assert.True(Cd("Tuyul").Cooldown < Cd("Tuyul").StartingCooldown - 2f);

			e.Mana = 10f;
			Engine.Frame();
			// At 10 mana Tuyul is cooling down, so Ormas and Kang Ojek spawn for 8 together,
			// leaving 2, too little for Air.
			Assert.Equal(2f, e.Mana, 3);
			Assert.True(Cd("Ormas").Cooldown > 0 && Cd("Kang Ojek").Cooldown > 0);
			Assert.Equal(0f, Cd("Air").Cooldown);

			e.Cooldowns.ForEach(c => c.Cooldown = c.ID == "Air" ? 0f : 100f);
			e.Mana = 2.5f;
			Engine.Frame();
			// With only Air ready, 2.5 mana casts it as an enemy spell, leaving 0.5.
			Assert.Equal(0.5f, e.Mana, 3);
			Assert.True(b.GetSpell("Air").gameObject.activeSelf);
			Assert.Equal("Enemy", b.GetSpell("Air").Tag);
			TestHelpers.NoErrors();
		}

		[Fact]
		public void SpellDamage_CompoundsByLevelAndMatchingCostumesOnlyForPlayerSpells()
		{
			using Game g = new Game(true);
			g.ToMenu(d =>
			{
				d.Party[3] = "Tanah";
				d.GetCard("Tanah").CardLevel = new Currency(3);
				d.UsedCostums = new DalangSavedCostums { Kepala = "Mahkota", Badan = "Beskap", Tangan = "Keris", Kaki = "Selop" };
			});
			BattleManager b = TestHelpers.ToBattle(g);
			g.Run("click Card4");
			SpellBehavior tanah = b.GetSpell("Tanah");
			// Base 20 grows by 1.1 for each of two levels, then by 1.2 and 1.15 from the costume
			// set: about 33.396.
			Assert.Equal(20f * 1.1f * 1.1f * 1.2f * 1.15f, tanah.Damage, 3);
			Assert.Equal(new Vector2(3f, 2f), (Vector2)tanah.GetComponent<BoxCollider2D>().size);

			UnityEngine.EventSystems.EventSystem.PointerOverUI = true;
			g.Run("touch 380 100", "wait 1");
			Assert.False(g.Logged("Sound Tanah start"));
			// A touch while the pointer is over the UI casts nothing, and no spell stays pending.
			Assert.Equal(0, b.PlayerAvatar.PendingSpell);
			UnityEngine.EventSystems.EventSystem.PointerOverUI = false;
			g.Run("touch 380 100", "wait 1");
			Assert.True(g.Logged("Sound Tanah hit"));

			b.EnemyAvatar.Mana = 10f;
			Assert.True(b.EnemyAvatar.ActivateSpell("Air"));
			// The enemy's Air spell gets no level or costume factors and keeps its base 15.
			Assert.Equal(15f, b.GetSpell("Air").Damage, 3);
			TestHelpers.NoErrors();
		}

		[Fact]
		public void Drops_CappedPerBattleAndTappedForCoinsGemsAndBuffs()
		{
			using Game g = new Game(true);
			g.ToMenu();
			BattleManager b = TestHelpers.ToBattle(g);
			DropItem d = b.m_DropItem;
			b.PlayerAvatar.Health = 1e6f; // keeps the battle going while drops are timed
			// With every buff drop turned off, only coins and gems can drop.
			d.DropBuffHeal = d.DropBuffIncreaseDamage = d.DropBuffStunEnemies = d.DropBuffReduceDamageEnemies = d.DropBuffSlowDownMove = false;
			int coins = 0, gems = 0, shown = 0;
			// 300 rolls, each shown drop hidden at once, total 3 coins and 1 gem, which is the cap
			// for a battle.
			for (int i = 0; i < 300; i++)
			{
				d.ShowDropItem(Vector2.zero);
				foreach (dropItemObject o in d.DropItems.Where(o => o.parent.activeSelf))
				{
					shown++;
					coins += o.icon.sprite == d.coinImage ? 1 : 0;
					gems += o.icon.sprite == d.gemImage ? 1 : 0;
					o.parent.SetActive(false);
				}
			}
			Assert.Equal((3, 1, 4), (coins, gems, shown));
			d.chanceDrop = 1f; // every roll passes, yet nothing is left that may drop
			d.ShowDropItem(Vector2.zero);
			Assert.DoesNotContain(d.DropItems, o => o.parent.activeSelf);
			g.Wait(7f); // the auto-hide timers of those drops run out

			// Kind 0 forces a coin drop; the first tap adds 10 to 49 coins and shows the amount,
			// and a second tap adds nothing.
			d.getButtonListener(new Vector2(1f, 0f), 0);
			g.Run("click DropItem/Drop1/theButton");
			long added = Game.Coins - 8000;
			Assert.InRange(added, 10, 49);
			Assert.Equal("+" + added, g.Text("Drop1/theButton/Text"));
			g.Run("click DropItem/Drop1/theButton");
			Assert.Equal(8000 + added, Game.Coins);
			// Kind 1 forces a gem drop worth 1 or 2 gems.
			d.getButtonListener(Vector2.zero, 1);
			Assert.True(g.Active("DropItem/Drop2"));
			g.Run("click DropItem/Drop2/theButton");
			Assert.InRange(Game.Gems, 51, 52);

			g.Run("click Card1");
			BasicBehaviour unit = b.InstantiatedPlayerCharacter.Single();
			unit.Health = 10f;
			// Kind 2 heals the unit by 15 (10 to 25); from 59 the heal stops at the 60 maximum.
			d.getButtonListener(Vector2.zero, 2);
			g.Run("click DropItem/Drop3/theButton");
			Assert.Equal(25f, unit.Health, 3);
			unit.Health = 59f;
			d.getButtonListener(Vector2.zero, 2);
			g.Run("click DropItem/Drop4/theButton");
			Assert.Equal(60f, unit.Health, 3);

			// After 3.1 seconds the earlier drop is gone; a new one is still shown at 6 seconds
			// and gone by 6.7.
			g.Wait(3.1f);
			Assert.False(g.Active("DropItem/Drop1"));
			d.getButtonListener(Vector2.zero, 0);
			g.Wait(6f);
			Assert.True(g.Active("DropItem/Drop1"));
			g.Wait(0.7f);
			Assert.False(g.Active("DropItem/Drop1"));
			TestHelpers.NoErrors();
		}

		[Fact]
		public void Spells_HitEveryGatheredTargetThoughOneIsGoneFirst()
		{
			using Game g = new Game(true);
			g.ToMenu(d => d.Party[3] = "Tanah");
			BattleManager b = TestHelpers.ToBattle(g);
			// Two extra enemies let the spell gather at least two targets.
			b.SpawnEnemyCharacter("Tuyul", 1);
			b.SpawnEnemyCharacter("Tuyul", 1);
			g.Run("click Card4", "touch 800 100");
			List<BasicBehaviour> hit = b.GetSpell("Tanah").Targets.Select(t => t.GetComponent<BasicBehaviour>()).Where(u => u != null).Distinct().ToList();
			Assert.True(hit.Count >= 2);
			UnityEngine.Object.Destroy(hit[0].gameObject); // killed before the spell's damage frame
			g.Wait(1f);
			// The surviving targets still take the full 20 damage.
			Assert.All(hit.Skip(1), u => Assert.Equal(u.StartingHealth - 20f, u.Health, 3));
			TestHelpers.NoErrors();
		}

		[Fact]
		public void Redeem_UsedUnknownEmptyAndUnreachableServer()
		{
			using ServerProcess server = new ServerProcess();
			using Game g = new Game();
			// The game talks to a local server process started for this test.
			g.Options.ServerUrl = server.Url;
			g.ToMenu();
			g.Run("click Menu/Redeem", "click executeRedeem", "wait 1");
			// An empty code sends no request, and the panel stays open.
			Assert.DoesNotContain(g.Log, l => l.StartsWith("log :"));
			Assert.True(g.Active("Redeem/RedeemPanel"));

			g.Run("type redeemInput NOPE", "click executeRedeem", "wait 1");
			Assert.True(g.Logged("Notification Invalid redeem code!"));
			// An unknown code gives a notice and clears the input field.
			Assert.Equal("", g.Text("redeemInput/Text") ?? "");

			g.Run("type redeemInput welcome100", "click executeRedeem", "wait 1");
			Assert.Equal(8100, Game.Coins);
			g.Run("click Menu/Redeem", "type redeemInput WELCOME100", "click executeRedeem", "wait 1");
			// The same code in other letter case counts as already used, so coins stay at 8100 and
			// gems at 50.
			Assert.True(g.Logged("Notification This code has already been used!"));
			Assert.Equal((8100L, 50L), (Game.Coins, Game.Gems));

			g.ClearLog();
			// Points redeem at an address the test expects nobody to answer.
			TestHelpers.Find<RedeemManager>().URL = "http://127.0.0.1:1/jurway/services.php";
			g.Run("type redeemInput BONUS2024", "click executeRedeem", "wait 1");
			Assert.True(g.Logged("Notification Something went wrong, please try again later!"));
			Assert.Equal(8100, Game.Coins);
			TestHelpers.NoErrors();
		}

		[Fact]
		public void Rate_DontShowAgainHoldsThatDayOnly()
		{
			using Game g = new Game(true);
			g.ToMenu();
			// The prompt opens on the fourth click.
			g.Run("click Menu/Rate", "click Menu/Rate", "click Menu/Rate", "click Menu/Rate", "wait 1");
			Assert.True(g.Active("Rate/Background/Container/OKButton"));
			g.Run("toggle JanganTampilkanToggle", "click Rate/Background/Container/CancelButton", "wait 1");
			Assert.False(g.Active("Rate/Background/Container/OKButton"));
			// Ticking the toggle and cancelling saves the don't-display flag.
			Assert.True(g.DiskSave().RateReviewDontDisplayAgain);
			// Eight more clicks that day still show nothing.
			for (int i = 0; i < 8; i++)
			{
				g.Run("click Menu/Rate");
			}
			g.Wait(1);
			Assert.False(g.Active("Rate/Background/Container/OKButton"));
			Game.Data.RateReviewLastOpenTime = DateTime.Now.AddDays(-1); // the count passed six on the hidden day
			g.Run("click Menu/Rate", "wait 1");
			// On a later day a single click opens the prompt again, since the count went past six
			// on the hidden day.
			Assert.True(g.Active("Rate/Background/Container/OKButton"));
			g.Run("click Rate/Background/Container/CancelButton", "wait 1");

			Game.Data.RateReviewLastOpenTime = DateTime.Now.AddDays(-1);
			GlobalManager.Instance.m_Data.SaveGameData();
			// Saving with yesterday's time and restarting clears the flag, so four clicks open the
			// prompt again.
			g.Restart();
			g.Run("click Menu/Rate", "click Menu/Rate", "click Menu/Rate", "click Menu/Rate", "wait 1");
			Assert.True(g.Active("Rate/Background/Container/OKButton"));
			Assert.False(Game.Data.RateReviewDontDisplayAgain);
			// Only cancel was pressed, so no store page was opened.
			Assert.DoesNotContain(g.Log, l => l.StartsWith("OpenURL"));
			TestHelpers.NoErrors();
		}

		[Fact]
		public void SaveMigration_OldSaveFieldsFilledAndSpellCardsRetyped()
		{
			using Game g = new Game(true);
			// Empties or wrongly types fields, making the save look like an older one.
			g.ToMenu(d =>
			{
				d.CurrentStage = string.Empty;
				d.CurrentChapter = null;
				d.Tutorial = null;
				d.StagesEnemies = null;
				d.PVPData.PVPRewardedID = null;
				d.GetCard("Tanah").CardType = CardType.Character;
				d.AddCard("Petir", CardType.Character, 1);
				d.AddCard("Api", CardType.Character, 1);
				d.RateReviewCounter = 5;
			});
			SaveData s = Game.Data;
			// Loading fills in the default chapter and stage and empty collections, and lowers the
			// rate counter from 5 to 2.
			Assert.Equal(("Chapter 1", "Chapter 1 - 1"), (s.CurrentChapter, s.CurrentStage));
			Assert.Empty(s.Tutorial.CompletedTutorial);
			Assert.False(s.Tutorial.TutorialActive);
			Assert.Empty(s.StagesEnemies);
			Assert.Empty(s.PVPData.PVPRewardedID);
			Assert.Equal(2, s.RateReviewCounter);
			Assert.Equal(CardType.Character, s.GetCard("Petruk").CardType);
			// Spell cards stored as characters are changed back to spells, while real characters
			// keep their type.
			Assert.Equal((CardType.Spell, CardType.Spell), (s.GetCard("Tanah").CardType, s.GetCard("Petir").CardType));
			Assert.Equal(CardType.Spell, s.GetCard("Api").CardType);
			TestHelpers.NoErrors();
		}
	}
}
