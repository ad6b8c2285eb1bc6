// Battles, online services and the smaller screens walked through the host's scenes and console.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Quanenex.Host;

namespace Quanenex.Tests
{
	/// <summary>Small helpers shared by the tests.</summary>
	static class TestHelpers
	{
		/// <summary>
		/// Each test calls this last, so an error the engine collected during the run fails the
		/// test even when every other assertion passed.
		/// </summary>
		public static void NoErrors() { Assert.Empty(Engine.Errors); }

		/// <summary>Fight tab, fight button, then the "Battle" scene.</summary>
		public static BattleManager ToBattle(Game g)
		{
			g.Run("click Menu/Fight", "click FightButton");
			// RunTo reports whether the named scene was reached. Asserting it here stops the
			// caller from reading BattleManager.Instance while still in the menu.
			Assert.True(g.RunTo("Battle"));
			return BattleManager.Instance;
		}

		/// <summary>
		/// Returns the first match among the objects FindObjectsOfType yields, which in the stub
		/// are only those active in the hierarchy, or null when there is none.
		/// </summary>
		public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(); }
		/// <summary>
		/// The null-conditional chain yields null when the image is not found or has no sprite, so
		/// a test can assert on the name directly.
		/// </summary>
		public static string SpriteOf(string _path) { return CommandRunner.Find<Image>(_path, true)?.sprite?.name; }
		/// <summary>
		/// A plain substring search over the text dump that g.Screen() returns.
		/// </summary>
		public static bool Shown(Game g, string _text) { return g.Screen().Contains(_text); }
	}

	/// <summary>The GameServer stand-in as a child process on 127.0.0.1 with a free port; killed on dispose.</summary>
	sealed class ServerProcess : IDisposable
	{
		public readonly string Url;
		readonly Process m_Process;

		public ServerProcess()
		{
			// Binding to port 0 lets the system pick a free port. The listener is then stopped at
			// once so the server process can bind that same number.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int _port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			string _dir = AppContext.BaseDirectory;
			// Climbs from the test binaries' folder until a folder holding the built server DLL is
			// found. Trimming the trailing slash makes each GetDirectoryName step drop one real
			// folder level.
			while (_dir != null && !File.Exists(Path.Combine(_dir, "stubs/GameServer/bin/Debug/net10.0/GameServer.dll")))
			{
				_dir = Path.GetDirectoryName(_dir.TrimEnd('/'));
			}
			// If the walk reached the top without finding the DLL, _dir is null and the test fails
			// here, before any process is started.
			Assert.NotNull(_dir);
			m_Process = Process.Start(new ProcessStartInfo("dotnet", "stubs/GameServer/bin/Debug/net10.0/GameServer.dll " + _port)
			{
				WorkingDirectory = _dir, RedirectStandardOutput = true, UseShellExecute = false,
			});
			// ReadLine blocks until the server writes its first line, or returns null if the
			// process ends first. Anything other than a line containing "listening" counts as a
			// failed start.
			string _line = m_Process.StandardOutput.ReadLine();
			if (_line == null || !_line.Contains("listening"))
			{
				// The process is killed before throwing, so a half-started server does not outlive
				// the test.
				Dispose();
				throw new InvalidOperationException("GameServer did not start: " + _line);
			}
			// A background reader drains the rest of the redirected output so the server never
			// blocks on a full pipe. IsBackground keeps this thread from holding the test process
			// open.
			new System.Threading.Thread(() => { while (m_Process.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();
			Url = "http://127.0.0.1:" + _port;
		}

		public void Dispose()
		{
			// Kill can throw when the process has already exited; that case is ignored, and the
			// wait is capped at five seconds.
			try { m_Process.Kill(); m_Process.WaitForExit(5000); } catch (Exception) { }
			m_Process.Dispose();
		}
	}

	public class BattleAndOnlineTests
	{
		/// <summary>
		/// Plays one whole stage through the scene: enemy spawn, a moving summon, a spell hit,
		/// tapping drops that change coins and gems, and the win returning to "UI" with the stage
		/// saved to disk.
		/// </summary>
		[Fact]
		public void BattleSpawnsFightsCastsDropsAndWinReturnsToMenu()
		{
			using Game g = new Game(true);
			// The save is edited before the menu loads. Tanah goes into the fourth party slot,
			// which this test then plays as Card4.
			g.ToMenu(d => d.Party[3] = "Tanah");
			BattleManager b = TestHelpers.ToBattle(g);
			b.m_DropItem.chanceDrop = 1f; // every kill drops, so coins and gems come too
			Assert.True(b.EnemyAvatar.Mana < 1f);
			g.Wait(2.1f);
			Assert.Contains(b.InstantiatedEnemyCharacter, u => u.ID == "Ormas");
			g.Run("click Card1");
			BasicBehaviour petruk = b.InstantiatedPlayerCharacter.Single();
			float x0 = petruk.transform.position.x;
			g.Wait(0.5f);
			Assert.True(petruk.transform.position.x > x0);
			// Card4 followed by a touch on the field casts the spell; the one-second wait lets its
			// hit and damage number appear before the checks.
			g.Run("click Card4", "touch 380 100", "wait 1");
			Assert.True(g.Logged("Sound Tanah hit"));
			Assert.Contains(TestHelpers.Find<Quanenex.Battle.BattleUI.DamageHitHUD>().GetComponentsInChildren<Text>(false), t => t.text == "20");
			List<string> _tapped = new List<string>();
			// Each round plays every card, touches the field and waits half a second. So at most
			// 200 rounds (about 100 seconds of game time) run, ending early once the scene leaves
			// "Battle".
			for (int n = 0; n < 200 && g.Scene == "Battle"; n++)
			{
				g.Run("click Card1", "click Card2", "click Card3", "click Card4", "touch 500 100");
				for (int i = 1; i <= 4 && g.Scene == "Battle"; i++)
				{
					// An active drop whose label is still empty has not been tapped yet. After the
					// tap the label shows what it gave.
					if (g.Active("DropItem/Drop" + i + "/theButton") && g.Text("Drop" + i + "/theButton/Text") == "")
					{
						long _sum = Game.Coins + Game.Gems;
						g.Run("click DropItem/Drop" + i + "/theButton");
						string _t = g.Text("Drop" + i + "/theButton/Text");
						_tapped.Add(_t);
						// A "+N" label must raise coins plus gems by exactly N, while ENEMY or
						// TEAM labels leave the sum unchanged. For example, a sum of 1000 and a
						// label of "+25" must give 1025; long.Parse accepts the leading plus.
						Assert.Equal(_sum + (_t.StartsWith("+") ? long.Parse(_t) : 0), Game.Coins + Game.Gems);
					}
				}
				g.Wait(0.5f);
			}
			Assert.NotEmpty(_tapped);
			// Only the numeric form is anchored: a label passes if it is "+" and digits, or if it
			// contains ENEMY or TEAM anywhere.
			Assert.All(_tapped, t => Assert.Matches(@"^\+\d+$|ENEMY|TEAM", t));
			Assert.Contains(_tapped, t => t.StartsWith("+"));
			Assert.True(g.Logged("Analytics completeStage {chapterID=Chapter 1, stageID=Chapter 1 - 1}"));
			Assert.True(g.Logged("Battle won"));
			Assert.Equal("UI", g.Scene);
			Assert.True(g.DiskSave().HasStage("Chapter 1 - 1"));
			TestHelpers.NoErrors();
		}

		/// <summary>
		/// A fresh start goes to the tutorial. The test checks that launching the spell removes the
		/// hint and records "Launch Spell" in the saved file, not only in memory.
		/// </summary>
		[Fact]
		public void TutorialLaunchSpellCompletes()
		{
			using Game g = new Game(true);
			g.Start();
			Assert.True(g.RunTo("Tutorial"));
			const string Hint = "Tap the Tanah card, then touch the field to launch the spell";
			Assert.True(TestHelpers.Shown(g, Hint));
			g.Run("click Card4", "touch 380 100", "wait 1");
			Assert.False(TestHelpers.Shown(g, Hint));
			SaveData s = g.DiskSave();
			Assert.Equal("Launch Spell", s.Tutorial.LastTutorialID);
			Assert.Contains("Launch Spell", s.Tutorial.CompletedTutorial);
			TestHelpers.NoErrors();
		}

		/// <summary>
		/// Claiming PVP rewards shows one reward at a time, and each Next press reveals the next
		/// one.
		/// </summary>
		[Fact]
		public void PvpRewardsRevealedOneByOneWithNext()
		{
			using Game g = new Game(true);
			// Starting with five Tuyul cards makes the third reward a top-up rather than a new
			// card: 5 + 30 = 35, and NewCardObject stays hidden.
			g.ToMenu(d => d.AddCard("Tuyul", CardType.Character, 5));
			g.Run("click Menu/PVP", "click ClaimButton", "wait 4");
			Assert.Equal(("Si Pitung", "+20"), (g.Text("Reward1/CardName"), g.Text("Reward1/AdditionalStock")));
			Assert.True(g.Active("Reward1/NewCardObject"));
			// The new card's stock is already on disk while its reward is still on screen.
			Assert.Equal(20, g.DiskSave().GetCard("Si Pitung").CardStock.DisplayLong);
			Assert.True(g.Active("NextButtonCanvas/NextButton"));
			g.Run("click NextButtonCanvas/NextButton", "wait 4");
			Assert.Equal(("Air", "+15"), (g.Text("Reward1/CardName"), g.Text("Reward1/AdditionalStock")));
			Assert.Equal(CardType.Spell, Game.Data.GetCard("Air").CardType);
			g.Run("click NextButtonCanvas/NextButton", "wait 4");
			Assert.Equal(("Tuyul", "+30"), (g.Text("Reward1/CardName"), g.Text("Reward1/AdditionalStock")));
			Assert.False(g.Active("Reward1/NewCardObject"));
			Assert.Equal(35, Game.Data.GetCard("Tuyul").CardStock.DisplayLong);
			g.Run("click NextButtonCanvas/NextButton", "wait 4");
			Assert.False(g.Active("Reward1/CardName"));
			// After the third Next press no reward card remains, and all three reward ids are
			// stored in the saved PVP data.
			Assert.Equal(new[] { "pvp1", "pvp2", "pvp3" }, g.DiskSave().PVPData.PVPRewardedID);
			TestHelpers.NoErrors();
		}

		/// <summary>
		/// Runs against the local server process. It checks a valid code's payout, the notification
		/// and the closed panel, then that two quick presses of a second code pay only once.
		/// </summary>
		[Fact]
		public void RedeemValidCodePaysAndIsMarkedUsed()
		{
			using ServerProcess server = new ServerProcess();
			using Game g = new Game();
			g.Options.ServerUrl = server.Url;
			g.ToMenu();
			g.Run("click Menu/Redeem", "type redeemInput BONUS2024", "click executeRedeem", "wait 1");
			Assert.Equal((8500L, 75L), (Game.Coins, Game.Gems));
			Assert.Equal("8500", g.Text("Canvas/CoinsText"));
			Assert.True(g.Logged("Notification Bonus 500 Coins  & 25 Gems"));
			Assert.True(g.Logged("log : success"));
			Assert.False(g.Active("Redeem/RedeemPanel"));

			// A second press before the reply pays nothing more.
			g.Run("click Menu/Redeem", "type redeemInput GEMS50");
			// Invoking onClick directly and then clicking gives two presses before any reply
			// arrives. The 50-gem code must still move gems only from 75 to 125, and the button
			// must be usable again afterwards.
			TestHelpers.Find<RedeemManager>().executeRedeem.onClick.Invoke();
			g.Run("click executeRedeem", "wait 1");
			Assert.Equal((8500L, 125L), (Game.Coins, Game.Gems));
			Assert.True(TestHelpers.Find<RedeemManager>().executeRedeem.interactable);
			TestHelpers.NoErrors();
		}

		[Fact]
		public void RatePopupOnSixthCallAndStoreOpenedOnce()
		{
			using Game g = new Game(true);
			g.ToMenu();
			// A load sets the counter to 2, so the sixth count is the fourth press.
			g.Run("click Menu/Rate", "click Menu/Rate", "click Menu/Rate", "wait 1");
			Assert.False(g.Active("Rate/Background/Container/OKButton"));
			g.Run("click Menu/Rate", "wait 1");
			Assert.True(g.Active("Rate/Background/Container/OKButton"));
			g.Run("click Rate/Background/Container/OKButton", "wait 1");
			// Assert.Single requires exactly one log line with this URL, so the OK press opens the
			// store once.
			Assert.Single(g.Log, l => l == "OpenURL https://play.google.com/store/apps/details?id=com.example.cardgame");
			Assert.True(g.DiskSave().RateReviewOpened);
			// Twelve more presses after the store was opened show no popup and log no second
			// OpenURL, since RateReviewOpened is now saved.
			for (int i = 0; i < 12; i++)
			{
				g.Run("click Menu/Rate");
			}
			g.Wait(1);
			Assert.False(g.Active("Rate/Background/Container/OKButton"));
			Assert.Single(g.Log, l => l.StartsWith("OpenURL"));
			TestHelpers.NoErrors();
		}

		[Fact]
		public void QuitCancelClosesConfirmSavesAndQuits()
		{
			using Game g = new Game(true);
			g.ToMenu();
			// Cancel must close the confirm box without setting Engine.QuitRequested.
			g.Run("click Menu/Quit", "wait 1", "click Quit/Background/Container/CancelButton", "wait 1");
			Assert.False(g.Active("Quit/Background/Container/QuitButton"));
			Assert.False(Engine.QuitRequested);
			// The name is changed only in memory. Finding it on disk after Quit proves that
			// quitting saves first.
			Game.Data.PVPData.UserName = "Unsaved Until Quit";
			g.Run("click Menu/Quit", "wait 1", "click Quit/Background/Container/QuitButton");
			Assert.True(Engine.QuitRequested);
			Assert.True(g.Logged("Quit"));
			Assert.Equal("Unsaved Until Quit", g.DiskSave().PVPData.UserName);
			TestHelpers.NoErrors();
		}

		/// <summary>
		/// Without a server, both photos keep their default sprites and no lookup result is logged.
		/// With the server, the own photo and a known rival's photo are downloaded, while an
		/// unknown name gets "empty" and keeps the default.
		/// </summary>
		[Fact]
		public void ProfilePhotosDefaultOfflineAndEnemyThroughServer()
		{
			using (Game g = new Game(true))
			{
				g.ToMenu();
				Assert.Equal("FotoSule", TestHelpers.SpriteOf("MyPhoto/FotoImage"));
				TestHelpers.Find<ProfilePhoto>().CheckEnemyPict("Rival", "42");
				Assert.Equal("FotoEnemy", TestHelpers.SpriteOf("EnemyPhoto/FotoImage"));
				Assert.False(g.Logged("Result ="));
			}
			using ServerProcess server = new ServerProcess();
			using Game o = new Game();
			o.Options.ServerUrl = server.Url;
			o.ToMenu(d => d.FacebookID = "100002");
			// Returns the width of the texture behind the image's sprite, or null when there is
			// none. A width of 50 marks the downloaded picture rather than a default sprite.
			Func<string, int?> _downloaded = p => CommandRunner.Find<Image>(p, true).sprite?.texture?.width;
			Assert.Equal(50, _downloaded("MyPhoto/FotoImage"));
			TestHelpers.Find<ProfilePhoto>().CheckEnemyPict("Nobody", "7");
			o.Wait(1);
			Assert.True(o.Logged("Result = empty"));
			Assert.Equal("FotoEnemy", TestHelpers.SpriteOf("EnemyPhoto/FotoImage"));
			TestHelpers.Find<ProfilePhoto>().CheckEnemyPict("Rival", "42");
			o.Wait(1);
			Assert.True(o.Logged("FB ID : 100001"));
			Assert.Equal(50, _downloaded("EnemyPhoto/FotoImage"));
			TestHelpers.NoErrors();
		}

		[Fact]
		public void SavedCostumesShownAndInDetailStatsAndSpells()
		{
			using Game g = new Game(true);
			g.ToMenu(d =>
			{
				// Three saved costume pieces must appear on the full-body avatar, while the
				// Default and Mahkota pieces stay hidden.
				d.UsedCostums = new DalangSavedCostums { Kepala = "Blangkon", Badan = "Beskap", Tangan = "Keris" };
				d.Party[3] = "Tanah";
			});
			foreach (string piece in new[] { "Blangkon", "Beskap", "Keris" })
			{
				Assert.True(g.Active("AvatarFullBody/" + piece));
			}
			Assert.False(g.Active("AvatarFullBody/Default"));
			Assert.False(g.Active("AvatarFullBody/Mahkota"));
			g.Run("click Menu/Deck", "tap Cards/Petruk");
			Assert.Equal(("72", "13"), (g.Text("Container/Health"), g.Text("Container/Attack")));
			g.Run("click CharacterDetail/Background/Container/CloseButton", "click Inventory/Background/Container/CloseButton");
			BattleManager b = TestHelpers.ToBattle(g);
			g.Run("click Card4");
			// Compares the Tanah spell's damage with 23 to three decimal places.
			Assert.Equal(23f, b.GetSpell("Tanah").Damage, 3);
			TestHelpers.NoErrors();
		}

		[Fact]
		public void SpecialOfferReadShownAndBannerDownloaded()
		{
			// The first run must not show the special shop. The second run reads the offer's gems,
			// coins, sku and notice, but downloads its banner only once the shop is opened.
			using (Game off = new Game(true))
			{
				off.ToMenu();
				Assert.False(off.Active("ShopDynamic/ShopSpecial"));
			}
			using Game g = new Game();
			g.ToMenu();
			InAppSpecial s = GlobalManager.Instance.m_InApp.IAS;
			Assert.True(g.Active("ShopDynamic/ShopSpecial"));
			Assert.Equal((300, 25000, "special_offer_1"), (s.DynApp.RewardGem, s.DynApp.RewardCoins, s.DynApp.sku));
			Assert.Equal("Purchase successful! 300 Gems 25000 Coins ", s.specialNotif);
			Assert.False(s.imageLoaded);
			g.Run("click Menu/Shop", "wait 1");
			Assert.True(s.imageLoaded);
			Assert.Contains("SpecialBanner: texture 8x4", g.Screen());
			TestHelpers.NoErrors();
		}

		[Fact]
		public void AdsReportTheirIds()
		{
			using Game g = new Game();
			g.ToMenu();
			AdsManager ads = GlobalManager.Instance.m_AdsManager;
			List<string> ids = new List<string>();
			// Every ad end reports its id to this list. Null ids are filtered out below, so only
			// the named ends are compared, in call order.
			ads.onAdEnds += id => ids.Add(id);
			ads.AdsPendapatanOffline();
			ads.AdsProfitBisnis();
			ads.AdsDoubleUnlimited();
			ads.AdsDoubleChapterWin();
			ads.AdsChangeOpponent();
			Assert.Equal(new[] { "Offline", "AdsProfitBisnis", "DoubleUnlimited", "DoubleChapterWin", "ChangeOpponent" }, ids.Where(i => i != null));
			ids.Clear();
			// The id given to ShowRewardedAds must come back through onAdEnds and in the rewarded
			// log line.
			TestHelpers.Find<AdmobReward>().ShowRewardedAds("Bonus");
			Assert.Contains("Bonus", ids);
			Assert.True(g.Logged("RewardID rewarded = Bonus"));
			TestHelpers.NoErrors();
		}

		[Fact]
		public void Ads_LoadAgainAfterAnOfflineStartAndLeaveNoHandlersBehind()
		{
			using Game g = new Game(true);
			g.Start();
			Assert.True(g.RunTo("Tutorial"));
			// The tutorial's managers are destroyed when its battle ends in "UI".
			SceneManager.LoadScene("UI");
			Assert.True(g.RunTo("UI"));
			// The game started without internet; switching reachability here checks that ads work
			// once it returns.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			List<string> ids = new List<string>();
			GlobalManager.Instance.m_AdsManager.onAdEnds += id => ids.Add(id);
			// The log is cleared so that the count below covers only this one ad.
			g.ClearLog();
			GlobalManager.Instance.m_AdsManager.AdsFreeGems();
			Assert.Equal("FreeGems", ids.First());
			// One handler each for AdsManager and AdmobReward.
			Assert.Equal(2, g.Log.Count(l => l.StartsWith("RewardID rewarded =")));
			TestHelpers.NoErrors();
		}

		/// <summary>
		/// Known keys return their English text, while an unknown key or null returns an empty
		/// string. After switching to Indonesian, this key still returns the English text.
		/// </summary>
		[Fact]
		public void LanguageTextsByKeyUnknownEmpty()
		{
			using Game g = new Game(true);
			g.ToMenu();
			LanguageManager l = GlobalManager.Instance.m_LanguageManager;
			Assert.Equal("Invalid redeem code!", l.GetLocalizedText("emptyRedeem"));
			Assert.Equal("Something went wrong, please try again later!", l.GetLocalizedText("error"));
			Assert.Equal("", l.GetLocalizedText("no_such_key"));
			Assert.Equal("", l.GetLocalizedText(null));
			l.ActiveLanguage = Languages.Indonesian;
			Assert.Equal("Invalid redeem code!", l.GetLocalizedText("emptyRedeem"));
			TestHelpers.NoErrors();
		}

		[Fact]
		public void SmallParts()
		{
			using Game g = new Game();
			g.ToMenu();
			Assert.True(InternetStats.Instance.Online);
			Assert.True(g.Active("CrossPromotion/m_PromotionPanel"));
			// Opening the promotion and then the more-games link must log exactly these two URLs
			// in this order, and the promotion panel must close afterwards.
			g.Run("click m_PromotionPanel/m_OpenButton", "click MoreGames/Goto");
			Assert.Equal(new[] { "OpenURL https://play.google.com/store/apps/details?id=com.example.othergame", "OpenURL https://play.google.com/store/apps/developer?id=Example" },
				g.Log.Where(x => x.StartsWith("OpenURL")));
			Assert.False(g.Active("CrossPromotion/m_PromotionPanel"));

			GameObject handle = new GameObject("Handle");
			handle.transform.SetParent(UserInterface.Instance.transform, false);
			CanvasGroup group = handle.AddComponent<CanvasGroup>();
			handle.AddComponent<DragNDropUI>();
			// After the drag, the handle must be the one recorded in DragNDropUI.ItemCharacter,
			// its position must go from (2, 3) to (200, 300), and it must end inactive with its
			// CanvasGroup blocking raycasts again.
			handle.transform.position = new Vector3(2f, 3f, 0f);
			g.Run("drag Handle");
			Assert.Same(handle, DragNDropUI.ItemCharacter);
			Assert.Equal(new Vector3(200f, 300f, 0f), handle.transform.position);
			Assert.False(handle.activeSelf);
			Assert.True(group.blocksRaycasts);

			BattleManager b = TestHelpers.ToBattle(g);
			// Exactly one of the loading images may be active, and the screen dump names which of
			// the three it is.
			Assert.Single(GlobalManager.Instance.m_LoadingRandom.LoadingObject, o => o.activeSelf);
			Assert.Matches("Image GlobalManager/LoadingRandom/Loading[1-3]: loading [1-3]", g.Screen());
			Assert.True(g.Active("MapEffects/Rain"));
			Assert.False(g.Active("MapEffects/Fog"));
			g.Wait(2f);
			Assert.True(g.Logged("Camera shake"));
			AnimationListener listener = b.EnemyAvatar.Anim.GetComponent<AnimationListener>();
			GameObject flag = new GameObject("Flag");
			listener.ObjectToDeactivate.Add(flag);
			// The log is cleared so the exact list below holds only these calls. An unknown sound
			// name logs nothing, and DeactiveObject turns off the added flag.
			g.ClearLog();
			listener.SendEvent(0);
			listener.PlaySoundByName("summon");
			listener.PlaySoundByName("no such sound");
			listener.ShakeCamera();
			listener.DeactiveObject();
			Assert.Equal(new[] { "Sound click", "Sound summon", "Camera shake" }, g.Log);
			Assert.False(flag.activeSelf);

			// With reachability off, CheckConnection must flip Online to false.
			Application.internetReachability = NetworkReachability.NotReachable;
			InternetStats.Instance.CheckConnection();
			Assert.False(InternetStats.Instance.Online);
			// The fields are set after AddComponent but before any frame runs. With a one-second
			// delay the scene is still "Battle" after 0.5 seconds and "UI" after 1.5.
			LoadSceneInstant instant = new GameObject("Instant").AddComponent<LoadSceneInstant>();
			instant.sceneName = "UI";
			instant.delayTime = 1f;
			g.Wait(0.5f);
			Assert.Equal("Battle", g.Scene);
			g.Wait(1f);
			Assert.Equal("UI", g.Scene);
			TestHelpers.NoErrors();
		}
	}
}
