// The scenes the game needs, built the way Unity would load them from scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using Quanenex.Battle.BattleUI;
using Quanenex.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Quanenex.Host
{
	/// <summary>
	/// Scene builders: "Splash", "Tutorial", "UI" and "Battle". Each builds its objects inactive,
	/// fills references and values, wires the inspector's button listeners, then activates the
	/// roots (the menu canvas before GlobalManager, whose Awake refreshes its texts; panels that
	/// reach GlobalManager in OnEnable last).
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Set once by Start and read by the Splash, GlobalManager and Menu builders (Build,
		/// SplashSeconds, ServicesUrl) when their scenes load, so Start must run before any
		/// registered scene is loaded.
		/// </summary>
		static HostOptions Options;
		/// <summary>
		/// The stage the menu's Fight button opens, and the stage LoadingRoot writes into a newly
		/// built LoadingManager's bridge data.
		/// </summary>
		public static StageResourceData Stage;
		/// <summary>
		/// Written into the loader's bridge data at the end of Tutorial, after activation, so it
		/// replaces whatever stage the loader held before.
		/// </summary>
		public static StageResourceData TutorialStage;
		/// <summary>
		/// Objects that Late has switched off and that Activate turns on after the roots. Tutorial,
		/// Menu and BattleScene each clear it before building, so entries from an earlier build are
		/// never activated in a later scene.
		/// </summary>
		static readonly List<GameObject> s_Late = new List<GameObject>();

		/// <summary>
		/// Both shortcuts read the live instance each time they are used, so a button listener
		/// reaches whichever UserInterface or GlobalManager exists when it is clicked, not when it
		/// was wired.
		/// </summary>
		static UserInterface UI { get { return UserInterface.Instance; } }
		static GlobalManager Global { get { return GlobalManager.Instance; } }

		/// <summary>Fresh engine, device settings, scenes, then the "Splash" scene.</summary>
		public static void Start(HostOptions _options)
		{
			Engine.Reset();
			_options.Apply();
			// Stored before the scenes are registered, since every builder reads it when its scene
			// loads.
			Options = _options;
			Roster.Ensure();
			// MapIdentity.Rain matches one of the two map effects BattleObjects builds (Rain and
			// Fog); the tutorial's MapIdentity.None matches neither of them.
			Stage = Roster.Stage("Chapter 1 - 1", "Chapter 1", MapIdentity.Rain, "Tuyul", "Ormas", "Kang Ojek", "Air");
			TutorialStage = Roster.Stage("Tutorial", "Chapter 1", MapIdentity.None, "Tuyul", "Gareng");
			// Scene names are keys: loading "UI" runs Menu and loading "Battle" runs BattleScene.
			SceneManager.Register("Splash", Splash);
			SceneManager.Register("Tutorial", Tutorial);
			SceneManager.Register("UI", Menu);
			SceneManager.Register("Battle", BattleScene);
			SceneManager.LoadScene("Splash");
			Engine.Frame();
		}

		/// <summary>
		/// Switches the object off at once and queues it, so its startup waits until Activate has
		/// enabled the roots. It returns the same component, so a builder call can be wrapped
		/// inline, as in `ui.ShopUI = Late(Shop(c))`.
		/// </summary>
		static T Late<T>(T _c) where T : Component
		{
			_c.gameObject.SetActive(false);
			s_Late.Add(_c.gameObject);
			return _c;
		}

		/// <summary>
		/// Roots are enabled in argument order, and null roots are skipped; callers pass null for
		/// the loader when a LoadingManager already exists. Queued objects come next: the loop runs
		/// over a copy of the list, and Unity's bool conversion skips destroyed ones. For Menu the
		/// order is canvas, then GlobalManager, then ShopUI, ChestReward and the dalang body.
		/// </summary>
		static void Activate(params GameObject[] _roots)
		{
			foreach (GameObject r in _roots.Where(r => r != null))
			{
				r.SetActive(true);
			}
			foreach (GameObject g in s_Late.ToList().Where(g => g))
			{
				g.SetActive(true);
			}
			s_Late.Clear();
		}

		#region Splash
		/// <summary>
		/// Uses no late queue, because everything hangs under one root that is enabled in a single
		/// step at the end.
		/// </summary>
		static void Splash()
		{
			GameObject _root = Make.Root("Splash");
			LanguageManager _language = _root.AddComponent<LanguageManager>();
			SplashManager s = _root.AddComponent<SplashManager>();
			s.Build = Options.Build;
			s.timer = Options.SplashSeconds;
			// The LanguageManager on the same root is handed to SplashManager directly instead of
			// being looked up later.
			s.Language = _language;
			s.TipsList = new[] { "tips_1", "tips_2", "tips_3", "tips_4", "tips_5" };
			Make.Fill(s);
			// Runs after Make.Fill, because it reads TheCanvas, gameLogo and TipsText from s and
			// places the logo and the tips text under the canvas.
			Make.Under(s.TheCanvas, s.gameLogo, s.TipsText);
			// Enabled only after Build, timer, Language and the tip keys are set, so SplashManager
			// starts up with every value in place.
			_root.SetActive(true);
		}
		#endregion Splash

		#region Tutorial
		/// <summary>
		/// Builds the name-input canvas, a GlobalManager without menu extras, and a battle set up
		/// for the tutorial. The battle's animation events reach the sound object of the
		/// GlobalManager built in this same scene.
		/// </summary>
		static void Tutorial()
		{
			s_Late.Clear();
			GameObject _canvas = Make.Root("Canvas");
			Interface(_canvas);
			// The promotion panel starts hidden; this scene sets no games for it.
			Make.Add<CrossPromotion>("CrossPromotion", _canvas.transform).m_PromotionPanel.SetActive(false);
			// A loader is built only when none exists, so one from an earlier scene is reused.
			// Otherwise this is null, which Activate skips.
			GameObject _loading = LoadingManager.Instance == null ? LoadingRoot() : null;
			GlobalManager g = BuildGlobal(false);
			BattleManager b = BattleObjects(true, g.m_SoundManager.gameObject);
			Activate(_canvas, _loading, g.gameObject, b.gameObject);
			// Runs after Activate, so it writes to whichever loader is current, including the one
			// LoadingRoot just filled with Stage.
			LoadingManager.Instance.BattleBridgeData.BattleStageData = TutorialStage;
		}
		#endregion Tutorial

		#region GlobalManager
		/// <summary>
		/// _menu is true for the "UI" scene, which adds InAppSpecial, the starter pack, AdmobReward
		/// and an empty tutorial ID. It is false for Tutorial, which sets the tutorial ID to
		/// "Launch Spell". The root is returned without being enabled; callers pass it to Activate.
		/// </summary>
		static GlobalManager BuildGlobal(bool _menu)
		{
			GameObject _root = Make.Root("GlobalManager");
			Transform t = _root.transform;
			GlobalManager g = _root.AddComponent<GlobalManager>();
			g.Build = Options.Build;
			g.m_Data = Make.Go("Data", t).AddComponent<DataManager>();
			g.m_InApp = Make.Add<InAppManager>("InApp", t);
			if (_menu)
			{
				g.m_InApp.IAS = Make.Add<InAppSpecial>("InAppSpecial", g.m_InApp.transform);
			}
			g.m_Inventory = Make.Add<InventoryManager>("Inventory", t);
			g.m_Analytics = Make.Add<AnalyticsManager>("Analytics", t);
			g.m_PVP = Make.Add<PVPManager>("PVP", t);
			// Roster.FillResources is passed as the configure step, so the resource data is set
			// while the object is built.
			g.m_Resource = Make.Add<ResourceManager>("Resource", t, Roster.FillResources);
			g.m_Shop = Make.Add<ShopManager>("Shop", t);
			g.m_State = Make.Add<StateManager>("State", t);
			// The named clips include "summon", which the enemy's summon animation event asks for
			// by name through PlaySoundByName.
			g.m_SoundManager = Make.Add<SoundManager>("Sound", t, s =>
			{
				s.m_ClickSound = new AudioClip("click");
				s.m_CancelSound = new AudioClip("cancel");
				s.m_TextChangeSound = new AudioClip("text change");
				s.m_UpgradeSound = new AudioClip("upgrade");
				s.m_VictorySound = new AudioClip("victory");
				s.m_NamedSounds = new List<AudioClip> { new AudioClip("summon"), new AudioClip("hit"), new AudioClip("coin") };
			});
			g.m_GameService = Make.Add<GameServiceManager>("GameService", t);
			g.m_Notif = Make.Add<NotificationManager>("Notification", t);
			g.m_FacebookManager = Make.Add<FacebookManager>("Facebook", t);
			g.m_AdsManager = Make.Add<AdsManager>("Ads", t);
			g.m_AdsInterstitial = Make.Add<admobInterstitial>("AdsInterstitial", t);
			g.m_Tutorial = Make.Add<TutorialManager>("Tutorial", t, x => x.m_TutorialID = _menu ? "" : "Launch Spell");
			Make.Txt(g.m_Tutorial.m_TutorialPanel.transform, "Hint", "Tap the Tanah card, then touch the field to launch the spell");
			g.m_LanguageManager = Make.Add<LanguageManager>("Language", t);
			g.m_VIPManager = Make.Add<VIPManager>("VIP", t);
			g.m_LoadingRandom = Make.Add<LoadingRandomImage>("LoadingRandom", t);
			// Builds three inactive pictures named Loading1 to Loading3, with sprites "loading 1"
			// to "loading 3"; LoadingRandomImage is given them as an array in that order.
			g.m_LoadingRandom.LoadingObject = Enumerable.Range(1, 3).Select(i =>
			{
				GameObject _picture = Make.Go("Loading" + i, g.m_LoadingRandom.transform, false);
				_picture.AddComponent<Image>().sprite = Make.Sprite("loading " + i);
				return _picture;
			}).ToArray();
			// These pieces are built only for the menu scene, so in the tutorial m_starterPack
			// stays unset and no reward component is added.
			if (_menu)
			{
				g.m_starterPack = Make.Add<StarterpackManager>("Starterpack", t);
				Make.Txt(g.m_starterPack.m_StarterpackPanel.transform, "Offer", "Starter pack: 50000 coins, 500 gems, Gogon, Si Pitung and Bang Rhomi cards");
				Make.Go("AdmobReward", t).AddComponent<AdmobReward>();
			}
			g.m_DalangCostum = Make.Add<DalangCostumManager>("DalangCostum", t);
			Make.Go("InternetStats", t).AddComponent<InternetStats>();
			// The income multiplier's values come from Roster.
			Roster.FillIncome(Make.Go("GPMIncomeMultiplier", t).AddComponent<GPMIncomeMultiplier>());
			return g;
		}

		/// <summary>
		/// The loader starts out holding Stage in its bridge data; Tutorial overwrites this with
		/// TutorialStage after activation.
		/// </summary>
		static GameObject LoadingRoot()
		{
			GameObject _root = Make.Root("LoadingManager");
			_root.AddComponent<LoadingManager>().BattleBridgeData.BattleStageData = Stage;
			return _root;
		}

		/// <summary>
		/// Shared by Tutorial and Menu: the user interface is filled on the canvas, and the
		/// name-input panel is added with its title.
		/// </summary>
		static UserInterface Interface(GameObject _canvas)
		{
			UserInterface ui = Make.Fill(_canvas.AddComponent<UserInterface>());
			ui.NameInputUI = Make.Add<NameInputUI>("NameInput", _canvas.transform);
			Make.Txt(ui.NameInputUI.Container.transform, "Title", "Enter your name");
			return ui;
		}
		#endregion GlobalManager

		#region Menu
		/// <summary>
		/// Panels are built first and the menu buttons wired next; the loader and GlobalManager
		/// come last. Shop and ChestReward go through Late, so they are enabled after
		/// GlobalManager.
		/// </summary>
		static void Menu()
		{
			s_Late.Clear();
			GameObject _canvas = Make.Root("Canvas");
			Transform c = _canvas.transform;
			UserInterface ui = Interface(_canvas);
			Transform _menu = Make.Go("Menu", c).transform;

			// The shop must exist before ChestReward is built, because ChestReward moves its chest
			// buttons into the shop's container.
			ui.ShopUI = Late(Shop(c));
			ui.ChestReward = Late(ChestReward(c, ui.ShopUI));
			ui.CharacterDetailUI = Detail(c);
			ui.ShopDynamic = Make.Add<ShopDynamicUI>("ShopDynamic", _menu);
			ui.InventoryUI = Inventory(c);
			ui.FightUI = Fight(c);
			ui.PVPUI = Pvp(c, _menu);
			// Closable gives each panel a title and a close button, and leaves it hidden until its
			// menu button shows it.
			ui.VipUI = Closable(Make.Add<VipUI>("Vip", c), "VIP free coins");
			ui.DalangCostumUI = Closable(Costumes(c), "Costumes");
			ui.m_UIChapterCameraBoundary = Make.Go("ChapterBoundary", c).AddComponent<CameraChapterBoundary>();
			ui.m_UICamera = Make.Go("UICamera", c).AddComponent<ProCamera2DPanAndZoom>();
			Mining(c);
			DailyReward(c);

			// The redeem address comes from the host options, set on the manager while it is
			// built.
			RedeemManager _redeem = Make.Add<RedeemManager>("Redeem", c, x => x.URL = Options.ServicesUrl);
			Make.Btn(_redeem.RedeemPanel.transform, "CloseButton", () => _redeem.RedeemPanel.SetActive(false));
			RateReviewPopup _rate = Make.Add<RateReviewPopup>("Rate", c);
			Make.Txt(_rate.Container.transform, "Title", "Do you like the game? Rate it!");
			QuitUI _quit = Make.Add<QuitUI>("Quit", c);
			Make.Txt(_quit.Container.transform, "Title", "Quit the game?");
			ProfilePhoto _photo = Make.Add<ProfilePhoto>("ProfilePhoto", c);
			_photo.MyFacebookPhoto = null;
			_photo.EnemyFacebookPhoto = null;
			Make.Add<Photo>("MyPhoto", _menu);
			Make.Add<Photo>("EnemyPhoto", _menu, x => x.EnemyPhoto = true);
			// The promotion list holds a single game entry, and the panel starts hidden.
			CrossPromotion _promo = Make.Add<CrossPromotion>("CrossPromotion", c, x => x.m_Games = new List<AnotherGame> { new AnotherGame { Link = "https://play.google.com/store/apps/details?id=com.example.othergame" } });
			Make.Txt(_promo.m_PromotionPanel.transform, "Title", "Try our other game!");
			_promo.m_PromotionPanel.SetActive(false);
			Make.Add<MoreGames>("MoreGames", _menu, x => x.VisitUrl = "https://play.google.com/store/apps/developer?id=Example");

			Make.Btn(_menu, "Home", () => UI.CloseAllTab());
			// The shop opens first. The special-offer image is changed only when the GlobalManager
			// reached at click time has InAppSpecial, which BuildGlobal adds only for the menu.
			Make.Btn(_menu, "Shop", () =>
			{
				UI.ShopUI.OpenPanel();
				if (Global.m_InApp.IAS != null)
				{
					Global.m_InApp.IAS.ChangeShopImage();
				}
			});
			Make.Btn(_menu, "GemShop", () => UI.ShopUI.OpenGemShopPanel());
			Make.Btn(_menu, "Deck", () => UI.InventoryUI.OpenPanel());
			// Always opens the main Stage, never TutorialStage.
			Make.Btn(_menu, "Fight", () => UI.FightUI.OpenFight(Stage));
			Make.Btn(_menu, "PVP", () => UI.PVPUI.OpenPanel());
			Make.Btn(_menu, "Vip", () => UI.VipUI.gameObject.SetActive(true));
			Make.Btn(_menu, "Costume", () => UI.DalangCostumUI.gameObject.SetActive(true));
			Make.Btn(_menu, "Redeem", () => _redeem.RedeemPanel.SetActive(true));
			Make.Btn(_menu, "Rate", () => _rate.OpenPopup());
			Make.Btn(_menu, "Quit", () => _quit.OpenPanel());

			// The same reuse rule as in Tutorial applies: a loader is built only if none exists
			// yet.
			GameObject _loading = LoadingManager.Instance == null ? LoadingRoot() : null;
			GlobalManager g = BuildGlobal(true);
			Activate(_canvas, _loading, g.gameObject);
		}

		/// <summary>
		/// Adds the title and a close button that hides the panel, starts the panel hidden, and
		/// returns the same component so it can be assigned inline.
		/// </summary>
		static T Closable<T>(T _panel, string _title) where T : Component
		{
			Make.Txt(_panel.transform, "Title", _title);
			Make.Btn(_panel.transform, "CloseButton", () => _panel.gameObject.SetActive(false));
			_panel.gameObject.SetActive(false);
			return _panel;
		}

		/// <summary>
		/// Fills six gem-pack price texts for the main container and six for the gem-shop
		/// container. It then wires four VIP chests for tiers 2 to 5.
		/// </summary>
		static ShopUI Shop(Transform _parent)
		{
			ShopUI s = Make.Add<ShopUI>("Shop", _parent);
			Transform _box = s.Container.transform;
			s.InAppConsumablePriceText = Enumerable.Range(1, 6).Select(i => Make.Txt(_box, "GemsPack" + i + "Price")).ToList();
			s.GemShopInAppConsumablePriceText = Enumerable.Range(1, 6).Select(i => Make.Txt(s.GemShopContainer.transform, "GemsPack" + i + "Price")).ToList();
			Make.Btn(_box, "CloseButton", () => UI.CloseAllTab());

			// The three arrays share an index: index 0 is the VIP 2 chest and index 3 is VIP 5.
			Action[] _open = { () => UI.ChestReward.GetVIP2Chest(), () => UI.ChestReward.GetVIP3Chest(), () => UI.ChestReward.GetVIP4Chest(), () => UI.ChestReward.GetVIP5Chest() };
			Action[] _claim = { () => UI.ChestReward.GetVIP2ChestAction(), () => UI.ChestReward.GetVIP3ChestAction(), () => UI.ChestReward.GetVIP4ChestAction(), () => UI.ChestReward.GetVIP5ChestAction() };
			Text[] _coins = { s.CoinVIP2, s.CoinVIP3, s.CoinVIP4, s.CoinVIP5 };
			Transform _popup = s.PanelPopUpChest.transform;
			// The chest popup becomes a direct child of the shop object, keeping its local
			// placement.
			_popup.SetParent(s.transform, false);
			s.VipChest = new GameObject[4];
			s.VIPOpenChest = new Button[4];
			s.VIPClaimChest = new Button[4];
			for (int i = 0; i < 4; i++)
			{
				// n is a fresh copy for each pass. The loop variable i is shared by all the
				// closures and would read 4 by the time a button is clicked.
				int n = i;
				// For i = 0 this builds button "VIP2Chest" and popup "VIP2ChestPopup"; CoinVIP2 is
				// moved into that popup, and its claim button calls GetVIP2ChestAction.
				s.VIPOpenChest[i] = Make.Btn(_box, "VIP" + (i + 2) + "Chest", () => _open[n]());
				s.VipChest[i] = Make.Go("VIP" + (i + 2) + "ChestPopup", _popup, false);
				Make.Txt(s.VipChest[i].transform, "Title", "VIP " + (i + 2) + " chest");
				_coins[i].transform.SetParent(s.VipChest[i].transform, false);
				s.VIPClaimChest[i] = Make.Btn(s.VipChest[i].transform, "ClaimButton", () => _claim[n]());
			}
			Make.Btn(_popup, "CloseButton", () => UI.ShopUI.CloseVIPChest());
			// The popup starts hidden; the open actions and CloseVIPChest control it later.
			_popup.gameObject.SetActive(false);
			return s;
		}

		/// <summary>
		/// Builds five slot positions and five hidden reward items. It moves the eight chest
		/// buttons into the shop's container, so _shop must already be built.
		/// </summary>
		static ChestRewardUI ChestReward(Transform _parent, ShopUI _shop)
		{
			ChestRewardUI r = Make.Add<ChestRewardUI>("ChestReward", _parent);
			Transform _box = r.Container.transform;
			r.CardRewardsPosition = Enumerable.Range(1, 5).Select(i => (RectTransform)Make.Go("Slot" + i, _box).transform).ToArray();
			r.CardRewards = Enumerable.Range(1, 5).Select(i => Reward(_box, "Reward" + i)).ToArray();
			Make.Under(_shop.Container, r.FreeChestButton, r.BasicChestButton, r.ExtraChestButton, r.SuperChestButton, r.CommonChestButton, r.RareChestButton, r.EpicChestButton, r.JawaraChestButton);
			Make.Under(r.NextButtonCanvas, r.NextButton);
			Make.Under(r.CoinsContainer, r.CoinsText);
			Make.Under(r.GemsContainer, r.GemsText);
			return r;
		}

		/// <summary>
		/// Each reward item gets a "NEW" label on its new-card marker and starts hidden.
		/// </summary>
		static CharacterCardRewardUIItem Reward(Transform _parent, string _name)
		{
			CharacterCardRewardUIItem x = Make.Add<CharacterCardRewardUIItem>(_name, _parent);
			Make.Txt(x.NewCardObject.transform, "Label", "NEW");
			x.gameObject.SetActive(false);
			return x;
		}

		/// <summary>
		/// Builds three hidden skill buttons, each with an icon and a skill card item, and three
		/// star images. It also builds an idle body for every character id and then every spell id,
		/// each with five inactive tiers.
		/// </summary>
		static DetailCharacterUI Detail(Transform _parent)
		{
			DetailCharacterUI d = Make.Add<DetailCharacterUI>("CharacterDetail", _parent);
			Transform _box = d.Container.transform;
			Make.Bar(d.LevelUpdateRequirementBar);
			Make.Under(d.LevelUpgradeButton, d.LevelUpgradePrice);
			Make.Under(d.LevelFrameBuyButton, d.LevelFrameBuyPrice, d.LevelFrameBuyIcon);
			Make.Under(d.BuyDirectHero, d.LabelPriceHero);
			d.SkillsButton = new Button[3];
			d.SkillsImage = new Image[3];
			d.SkillCardUI = new CardSkillUIItem[3];
			for (int i = 0; i < 3; i++)
			{
				d.SkillsButton[i] = Make.Btn(_box, "Skill" + (i + 1));
				d.SkillsImage[i] = Make.Go("Icon", d.SkillsButton[i].transform).AddComponent<Image>();
				d.SkillCardUI[i] = d.SkillsButton[i].gameObject.AddComponent<CardSkillUIItem>();
				d.SkillsButton[i].gameObject.SetActive(false);
			}
			d.Stars = Enumerable.Range(1, 3).Select(i => Make.Go("Star" + i, _box).AddComponent<Image>()).ToArray();
			Transform _bodies = Make.Go("Bodies", _box).transform;
			// Characters come before spells. For an id X, tier 2 gets the sprite "X body 2", and
			// its object is named by Roster.Name(X).
			d.CharacterBodies = Roster.Characters.Select(x => x.ID).Concat(Roster.Spells.Select(x => x.ID)).Select(id =>
			{
				Transform _b = Make.Go(Roster.Name(id), _bodies).transform;
				return new CharacterIdleClass
				{
					ID = id,
					Object = Enumerable.Range(1, 5).Select(i =>
					{
						GameObject _tier = Make.Go("Tier" + i, _b, false);
						_tier.AddComponent<SpriteRenderer>().sprite = Make.Sprite(id + " body " + i);
						return _tier;
					}).ToArray(),
				};
			}).ToList();

			// The skill detail panel and its two texts are looked up on d. The panel gets a close
			// button that goes through CharacterDetailUI at click time, and it starts hidden.
			CanvasGroup _skill = Make.Get<CanvasGroup>(d, "SkillDetailPanel");
			Make.Under(_skill, Make.Get<Text>(d, "SkillNameText"), Make.Get<Text>(d, "SkillDescriptionText"));
			Make.Btn(_skill.transform, "CloseButton", () => UI.CharacterDetailUI.CloseSkillDetail());
			_skill.gameObject.SetActive(false);
			return d;
		}

		/// <summary>
		/// Card tiles list characters first and then spells, under one Canvas that is listed in
		/// CanvasToDisable. Six party slots show "Empty". The drag card and the drop receiver start
		/// hidden.
		/// </summary>
		static InventoryUI Inventory(Transform _parent)
		{
			InventoryUI inv = Make.Add<InventoryUI>("Inventory", _parent);
			Transform _box = inv.Container.transform;
			Transform _cards = Make.Go("Cards", _box).transform;
			inv.CanvasToDisable = new List<Canvas> { _cards.gameObject.AddComponent<Canvas>() };
			inv.CardItems = Roster.Characters.Select(x => Tile(_cards, x.ID, CardType.Character))
				.Concat(Roster.Spells.Select(x => Tile(_cards, x.ID, CardType.Spell))).ToList();
			Transform _party = Make.Go("Party", _box).transform;
			inv.PartyItems = Enumerable.Range(1, 6).Select(i =>
			{
				MenuCardUIItem m = Make.Add<MenuCardUIItem>("Slot" + i, _party);
				Make.Txt(m.EmptyObject.transform, "Label", "Empty");
				return m;
			}).ToList();
			inv.CardDrag = Make.Add<CardDragUI>("CardDrag", _box);
			inv.CardDrag.gameObject.SetActive(false);
			inv.DropReceiver.gameObject.AddComponent<DropReceiver>();
			inv.DropReceiver.gameObject.SetActive(false);
			return inv;
		}

		/// <summary>
		/// ID and CardType are set in the configure step while the tile is built. The "Name" text
		/// shows the raw id, while the object itself is named by Roster.Name.
		/// </summary>
		static PlacedMenuCardUIItem Tile(Transform _parent, string _id, CardType _type)
		{
			PlacedMenuCardUIItem t = Make.Add<PlacedMenuCardUIItem>(Roster.Name(_id), _parent, x =>
			{
				x.ID = _id;
				x.CardType = _type;
			});
			Make.Txt(t.transform, "Name", _id);
			Make.Bar(t.LevelBar);
			Make.Under(t.ManaUsageParent.transform, t.ManaUsage);
			Make.Under(t.LevelBarParent.transform, t.LevelBarText, t.LevelBar, t.LevelUpgrade.transform);
			Make.Txt(t.CardLockedObject.transform, "Label", "LOCKED");
			Make.Txt(t.CardUsedObject.transform, "Label", "IN PARTY");
			Make.Txt(t.LevelUpgrade.transform, "Label", "UPGRADE");
			// The upgrade marker starts hidden, along with its label.
			t.LevelUpgrade.SetActive(false);
			return t;
		}

		/// <summary>
		/// Six player cards and six enemy cards sit in the same container; each starts with its
		/// upgrade icon hidden.
		/// </summary>
		static FightUI Fight(Transform _parent)
		{
			FightUI f = Make.Add<FightUI>("Fight", _parent);
			f.PlayerCards = Enumerable.Range(1, 6).Select(i => FightCard(f.Container.transform, "Player" + i)).ToList();
			f.EnemyCards = Enumerable.Range(1, 6).Select(i => FightCard(f.Container.transform, "Enemy" + i)).ToList();
			return f;
		}

		static FightCardUIItem FightCard(Transform _parent, string _name)
		{
			FightCardUIItem x = Make.Add<FightCardUIItem>(_name, _parent);
			Make.Bar(x.LevelBar);
			Make.Under(x.ManaUsageParent.transform, x.ManaUsage);
			Make.Under(x.LevelBarParent.transform, x.LevelBarText, x.LevelBar);
			Make.Txt(x.LevelUpgradeIcon.transform, "Label", "UPGRADE");
			x.LevelUpgradeIcon.SetActive(false);
			return x;
		}

		/// <summary>
		/// The player detail panel is placed under the menu. Its full-body dalang goes through
		/// Late, so it is enabled after GlobalManager. The PVP reward panel has its own five slots
		/// and reward items.
		/// </summary>
		static PVPUI Pvp(Transform _parent, Transform _menu)
		{
			PVPUI v = Make.Add<PVPUI>("PVP", _parent);
			v.PlayerDetail = Make.Add<PlayerDetailUI>("PlayerDetail", _menu);
			Late(Dalang(v.PlayerDetail.AvatarFullBody));
			PVPRewardUI r = Make.Add<PVPRewardUI>("PVPReward", _parent);
			r.CardRewardsPosition = Enumerable.Range(1, 5).Select(i => (RectTransform)Make.Go("Slot" + i, r.Container.transform).transform).ToArray();
			r.CardRewards = Enumerable.Range(1, 5).Select(i => Reward(r.Container.transform, "Reward" + i)).ToArray();
			Make.Under(r.NextButtonCanvas, r.NextButton);
			v.RewardUI = r;
			// Three rewards: pvp1 gives 20 of Si Pitung, pvp2 gives 15 of Air, and pvp3 gives 30
			// of Tuyul.
			v.Rewards = new List<RewardItem>
			{
				new RewardItem { ID = "pvp1", rewardID = "Si Pitung", jumlah = 20 },
				new RewardItem { ID = "pvp2", rewardID = "Air", jumlah = 15 },
				new RewardItem { ID = "pvp3", rewardID = "Tuyul", jumlah = 30 },
			};
			return v;
		}

		/// <summary>Costume name | slot | class | effect | amount (the worn pieces change the player's dalang and stats).</summary>
		static readonly string[] s_Costumes =
		{
			"Blangkon|Kepala|Fighter|Damage|0.1",
			"Mahkota|Kepala|Sihir|Damage|0.2",
			"Beskap|Badan|Fighter|Health|0.2",
			"Keris|Tangan|Sihir|Damage|0.15",
			"Selop|Kaki|Tank|Health|0.1",
		};

		/// <summary>
		/// For each slot, one group is made per costume row whose second field names that slot, in
		/// table order. Kepala gets Blangkon and Mahkota, Badan gets Beskap and then Default,
		/// Tangan gets Keris, and Kaki gets Selop. Each piece starts inactive, with a sprite of its
		/// own name.
		/// </summary>
		static CustomDalangTatakan Dalang(GameObject _body)
		{
			CustomDalangTatakan d = _body.AddComponent<CustomDalangTatakan>();
			_body.AddComponent<SpriteRenderer>().sprite = Make.Sprite("dalang");
			Func<string, List<DalangObjectGroup>> _groups = slot => s_Costumes.Select(x => x.Split('|')).Where(x => x[1] == slot).Select(x => x[0])
				.Concat(slot == "Badan" ? new[] { "Default" } : new string[0]).Select(n =>
				{
					GameObject _piece = Make.Go(n, _body.transform, false);
					_piece.AddComponent<SpriteRenderer>().sprite = Make.Sprite(n);
					return new DalangObjectGroup { name = n, acceccory = new[] { _piece } };
				}).ToList();
			d.GroupKepala = _groups("Kepala");
			d.GroupBadan = _groups("Badan");
			d.GroupTangan = _groups("Tangan");
			d.GroupKaki = _groups("Kaki");
			return d;
		}

		/// <summary>
		/// Each table row becomes one container. The slot, class and effect fields go through
		/// Enum.Parse, so they must match enum member names exactly or the parse throws. Amounts
		/// are parsed with the invariant culture, so "0.15" reads the same under any locale.
		/// </summary>
		static DalangCostumUI Costumes(Transform _parent)
		{
			DalangCostumUI u = Make.Add<DalangCostumUI>("Costume", _parent);
			u.CostumeUIContainer = s_Costumes.Select(x => x.Split('|')).Select(x =>
			{
				CostumeDataCountainer c = Make.Go(x[0], u.transform).AddComponent<CostumeDataCountainer>();
				c.costumeItemUi = new CostumeItemUI
				{
					stats = new CostumeStats
					{
						namaCostum = x[0],
						TipeAtribut = (AtributType)Enum.Parse(typeof(AtributType), x[1]),
						effects = new[] { new CostumeEffect { classEffect = (ClassType)Enum.Parse(typeof(ClassType), x[2]), effect = (EffectType)Enum.Parse(typeof(EffectType), x[3]), jumlah = float.Parse(x[4], System.Globalization.CultureInfo.InvariantCulture) } },
					},
				};
				// For the Keris row this gives "Keris (Tangan): Sihir Damage +15%", since 0.15
				// times 100 is rounded to 15.
				Make.Txt(c.transform, "Label", x[0] + " (" + x[1] + "): " + x[2] + " " + x[3] + " +" + Math.Round(float.Parse(x[4], System.Globalization.CultureInfo.InvariantCulture) * 100) + "%");
				return c;
			}).ToList();
			return u;
		}

		/// <summary>
		/// Each Roster.MiningSites row is read as default GPM, max capacity, unlock cost and
		/// minimum dalang level, in that order. Row i becomes MiningSite "Site(i+1)" under the
		/// manager and a map button labelled "Mining Site (i+1)".
		/// </summary>
		static void Mining(Transform _parent)
		{
			MiningManager _manager = Make.Go("MiningManager", _parent).AddComponent<MiningManager>();
			MiningUI u = Make.Add<MiningUI>("Mining", _parent);
			Transform _panel = u.PanelCollect.transform;
			Make.Under(_panel, u.labelMiningSiteId, u.Icon, u.UnlockedPanel.transform, u.LockedPanel.transform);
			Make.Under(u.UnlockedPanel.transform, u.labelCapacity, u.labelMaxCapacity, u.labelGPM, u.labelNextGPM, u.labelNextMaxCapacity, u.CollectButton, u.UpgradeButton, u.UpgradeButtonCapacity);
			Make.Under(u.LockedPanel.transform, u.labelUnlockCost, u.labelMinimumDalangLevel, u.UnlockButton);
			// The close button goes through MiningUI.Instance at click time, and the collect panel
			// starts hidden.
			Make.Btn(_panel, "CloseButton", () => MiningUI.Instance.PanelCollect.SetActive(false));
			u.PanelCollect.SetActive(false);

			Transform _map = Make.Go("Map", u.transform).transform;
			u.minerSiteUI = new List<MiningSiteUI>();
			for (int i = 0; i < Roster.MiningSites.Length; i++)
			{
				int[] x = Roster.MiningSites[i];
				MiningSite s = Make.Go("Site" + (i + 1), _manager.transform).AddComponent<MiningSite>();
				s.defaultGPM = x[0];
				s.maxCapacityDefault = x[1];
				s.hargaUnlock = x[2];
				s.dalangMinimalLevel = x[3];
				_manager.miningSite.Add(s);

				// The button gets no listener here; the mining UI receives it as OpenPanel
				// together with its miner sprite and site icon.
				Button _open = Make.Btn(_map, "Site" + (i + 1), null, "Mining Site " + (i + 1));
				GameObject _miner = Make.Go("Miner", _open.transform);
				_miner.AddComponent<SpriteRenderer>().sprite = Make.Sprite("miner");
				u.minerSiteUI.Add(new MiningSiteUI { Miner = _miner, OpenPanel = _open, miningIcon = Make.Sprite("mining site " + (i + 1)) });
			}
		}

		/// <summary>
		/// Each DailyRewards entry is split on '|': the first field is the day, and Roster.Daily
		/// turns the fields into a prize.
		/// </summary>
		static void DailyReward(Transform _parent)
		{
			DailyRewardManager d = Make.Add<DailyRewardManager>("DailyReward", _parent);
			Transform _panel = d.DailyRewardPanel.transform;
			Make.Txt(_panel, "Title", "Daily reward");
			d.theReward = Roster.DailyRewards.Select(r => r.Split('|')).Select(x =>
			{
				RewardPrize p = Roster.Daily(x);
				// Only the non-empty parts are added to the label. A prize with 5 coins and
				// nothing else reads "Day 1: 5 x GPM coins"; a VIP bonus appends "(xN from type)".
				string _label = "Day " + x[0] + ":" + (p.coin > 0 ? " " + p.coin + " x GPM coins" : "") + (p.gems > 0 ? " " + p.gems + " gems" : "")
					+ (p.heroCardAmount > 0 ? " " + p.heroCardAmount + " " + p.heroCard : "") + (p.chest != global::Data.chestPrize.none ? " " + p.chest + " chest" : "")
					+ (p.VIPs != Quanenex.UI.vipBonusType.none ? " (x" + p.VIPPrizeMultiplier + " from " + p.VIPs + ")" : "");
				// The day button gets no listener here. Its "TAKEN" marker is built inactive, and
				// the panel starts hidden.
				p.getReward = Make.Btn(_panel, "Day" + x[0], null, _label);
				p.takenLabel = Make.Go("Taken", p.getReward.transform, false);
				Make.Txt(p.takenLabel.transform, "Label", "TAKEN");
				return p;
			}).ToList();
			Make.Btn(_panel, "CloseButton", () => d.DailyRewardPanel.SetActive(false));
			d.DailyRewardPanel.SetActive(false);
		}
		#endregion Menu

		#region Battle
		/// <summary>
		/// Builds only the loader, when none exists, and the battle. Animation sound events go to
		/// the existing GlobalManager's sound object, or get a null receiver when there is no
		/// GlobalManager.
		/// </summary>
		static void BattleScene()
		{
			s_Late.Clear();
			GameObject _loading = LoadingManager.Instance == null ? LoadingRoot() : null;
			BattleManager b = BattleObjects(false, Global != null ? Global.m_SoundManager.gameObject : null);
			Activate(_loading, b.gameObject);
		}

		/// <summary>
		/// One camera object carries all four ProCamera2D components. The avatar tags match the
		/// opponent tags that units check for: units tagged "Enemy" fight "PlayerHero", and units
		/// tagged "Player" fight "PlayerEnemy".
		/// </summary>
		static BattleManager BattleObjects(bool _tutorial, GameObject _sound)
		{
			GameObject _root = Make.Root("Battle");
			Transform t = _root.transform;
			BattleManager b = _root.AddComponent<BattleManager>();
			GameObject _camera = Make.Go("Camera", t);
			b.m_CameraShake = _camera.AddComponent<ProCamera2DShake>();
			b.m_CameraCinematics = _camera.AddComponent<ProCamera2DCinematics>();
			b.m_CameraPan = _camera.AddComponent<ProCamera2DPanAndZoom>();
			b.m_CameraBoundary = _camera.AddComponent<ProCamera2DNumericBoundaries>();

			// The player sits at x -8 and fills mana at speed 1; the enemy sits at x 8 and fills
			// at 0.5.
			b.PlayerAvatar = Avatar<PlayerAvatar>(t, "PlayerAvatar", "PlayerHero", -8f, 1f, "dalang");
			b.EnemyAvatar = Avatar<EnemyAvatar>(t, "EnemyAvatar", "PlayerEnemy", 8f, 0.5f, "enemy dalang");
			if (_tutorial)
			{
				// In the tutorial, the player gets the first roster spell at level 1, added after
				// Avatar has created an empty list.
				b.PlayerAvatar.PlayerSpellData.Add(new BattleReadySpellData { SpellData = Roster.Spells[0], Level = 1 });
			}
			// The listener sits on the enemy's animation object and forwards events to the sound
			// object's PlayClickSound.
			AnimationListener _listener = b.EnemyAvatar.Anim.gameObject.AddComponent<AnimationListener>();
			_listener.AnimListener = new List<AnimationEventReceiver> { new AnimationEventReceiver { Receiver = _sound, MethodName = "PlayClickSound" } };
			// The HUD must exist before the start banner, because the banner is created as its
			// child.
			b.BattleUI = Hud(t);
			// The summon clip's events: a click and the summon sound, the shake, and the start banner hidden.
			_listener.ObjectToDeactivate = new List<GameObject> { Make.Txt(b.BattleUI.transform, "StartBanner", "Battle start!").gameObject };
			// Timed into the summon clip: the click and the summon sound at 0.1 seconds, the shake
			// at 0.2, and hiding the banner at 0.5.
			b.EnemyAvatar.Anim.AddEvent("summon", 0.1f, "SendEvent", 0);
			b.EnemyAvatar.Anim.AddEvent("summon", 0.1f, "PlaySoundByName", "summon");
			b.EnemyAvatar.Anim.AddEvent("summon", 0.2f, "ShakeCamera");
			b.EnemyAvatar.Anim.AddEvent("summon", 0.5f, "DeactiveObject");
			b.m_DropItem = Drops(t);
			Make.Add<DamageHitHUD>("DamageHitHUD", t);
			MapEffectIdentity _map = Make.Add<MapEffectIdentity>("MapEffects", t);
			// Stage uses Rain, which matches the first effect; TutorialStage uses None, which
			// matches neither.
			_map.TheMap = new List<MapEffect> { Map(_map, "Rain", MapIdentity.Rain), Map(_map, "Fog", MapIdentity.Fog) };

			Transform _pool = Make.Go("SpellPool", t).transform;
			// Each roster spell is copied into the pool and switched off, in roster order.
			b.SpellPool = Roster.Spells.Select(s =>
			{
				SpellBehavior x = UnityEngine.Object.Instantiate(s, _pool);
				x.gameObject.SetActive(false);
				return x;
			}).ToList();
			return b;
		}

		/// <summary>
		/// Every avatar stands at y -2 with a 2 by 4 trigger collider, so unit range triggers can
		/// detect it. It starts with empty character and spell lists and returns a after Make.Fill.
		/// </summary>
		static T Avatar<T>(Transform _parent, string _name, string _tag, float _x, float _manaSpeed, string _sprite) where T : Avatar
		{
			GameObject _go = Make.Go(_name, _parent);
			_go.tag = _tag;
			_go.transform.position = new Vector3(_x, -2f, 0f);
			BoxCollider2D _body = _go.AddComponent<BoxCollider2D>();
			_body.isTrigger = true;
			_body.size = new Vector2(2f, 4f);
			_go.AddComponent<SpriteRenderer>().sprite = Make.Sprite(_sprite);
			T a = _go.AddComponent<T>();
			a.ManaFillSpeed = _manaSpeed;
			a.PlayerCharacterData = new List<BattleReadyCharacterData>();
			a.PlayerSpellData = new List<BattleReadySpellData>();
			return Make.Fill(a);
		}

		/// <summary>
		/// Six card buttons are built; each BattleCardButton has its fields filled from its own
		/// button, and its cooldown bar is set up and added in order. The cancel button sits under
		/// the cast hint.
		/// </summary>
		static BattleUIManager Hud(Transform _parent)
		{
			BattleUIManager u = Make.Add<BattleUIManager>("BattleUI", _parent);
			Make.Bar(u.PlayerHealthBar);
			Make.Bar(u.ManaBar);
			for (int i = 1; i <= 6; i++)
			{
				BattleCardButton c = new BattleCardButton { Button = Make.Btn(u.transform, "Card" + i) };
				Make.FillObject(c, c.Button.transform);
				Make.Bar(c.CooldownBar);
				u.Cards.Add(c);
			}
			Make.Txt(u.CastHint.transform, "Hint", "Touch the field to launch the spell");
			Make.Under(u.CastHint.transform, u.CancelSpellButton);
			u.EnemyHUD = Make.Add<EnemyHUD>("EnemyHUD", u.transform);
			Make.Bar(u.EnemyHUD.CharacterHealthBar);
			return u;
		}

		/// <summary>
		/// The seven effect colours are set while the object is built. It then makes four inactive
		/// drop holders, named Drop1 to Drop4, each with fields filled from its own object.
		/// </summary>
		static DropItem Drops(Transform _parent)
		{
			DropItem d = Make.Add<DropItem>("DropItem", _parent, x =>
			{
				x.coinColor = new Color(1f, 0.85f, 0f, 1f);
				x.gemColor = new Color(0.3f, 0.6f, 1f, 1f);
				x.HealTemenColor = new Color(0f, 1f, 0f, 1f);
				x.IncreaseDamageTemenColor = new Color(1f, 0.5f, 0f, 1f);
				x.DecreaseDamageMusuhColor = new Color(0.6f, 0f, 1f, 1f);
				x.SlowDownMusuhColor = new Color(0f, 1f, 1f, 1f);
				x.StunMusuhColor = new Color(1f, 1f, 0f, 1f);
			});
			d.DropItems = Enumerable.Range(1, 4).Select(i =>
			{
				dropItemObject o = new dropItemObject { parent = Make.Go("Drop" + i, d.transform, false) };
				Make.FillObject(o, o.parent.transform);
				return o;
			}).ToList();
			return d;
		}

		/// <summary>
		/// The sprite name is the lowercased effect name, so "Rain" loads "rain".
		/// </summary>
		static MapEffect Map(Component _owner, string _name, MapIdentity _id)
		{
			GameObject m = Make.Go(_name, _owner.transform);
			m.AddComponent<SpriteRenderer>().sprite = Make.Sprite(_name.ToLowerInvariant());
			return new MapEffect { Map = m, MapID = _id };
		}
		#endregion Battle
	}
}
