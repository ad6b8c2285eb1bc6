/*
 * Runs the shop screen, a separate gem-shop panel and their confirmation popups. Start wires every
 * button to a handler and computes coin rewards by multiplying MiningManager.Instance.totalGpm by
 * per-pack multipliers. Coin packs are paid in gems once the player confirms in the shared coins
 * popup, while gem packs, treasures, hot deals and subscriptions go straight to InApp. Free chest,
 * coins and gems share one pattern: a Shop.Refresh* callback stores the remaining seconds, a
 * per-frame coroutine counts them down on screen, and the matching IEnumerator field lets
 * DisableBonusCoroutine stop the countdown when the panel closes. Free gems are granted only after
 * Ads.onAdEnds reports the "FreeGems" ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
    public class ShopUI : BaseClass
    {
        /// <summary>
        /// Coin pack prices, in gems: the confirm callbacks pass them to Inventory.HaveEnoughGems
        /// and ReduceGems, and the popup shows them as text.
        /// </summary>
        private const int COINS_PACK_1_PRICE = 40;
        private const int COINS_PACK_2_PRICE = 100;
        private const int COINS_PACK_3_PRICE = 250;

        /// <summary>
        /// A localization key, not shown text: every use passes it through
        /// Language.GetLocalizedText to fill a cooldown label whose timer has reached zero.
        /// </summary>
        private const string FREE_PRICE = "free";

        [Header("Panels")]
        public Image Background;
        public CanvasGroup Container;

        [Header("UI")]
        public Button BuyFreeCoinsButton;
        public Sprite FreeCoinsSprite;
        /// <summary>
        /// Starting values only; Start calls GenerateCoinsShopRewardGPM, which replaces this and
        /// the three pack rewards with amounts scaled from the current mining rate.
        /// </summary>
        private int COINS_FREE_REWARD = 2000;
        public Button BuyCoinsPack1Button;
        public Sprite CoinsPack1Sprite;
        private int COINS_PACK_1_REWARD = 5000;
        public Button BuyCoinsPack2Button;
        public Sprite CoinsPack2Sprite;
        private int COINS_PACK_2_REWARD = 30000;
        public Button BuyCoinsPack3Button;
        public Sprite CoinsPack3Sprite;
        private int COINS_PACK_3_REWARD = 200000;
        public Button BuyFreeGemsButton;
        public Button BuyGemsPack1Button;
        public Button BuyGemsPack2Button;
        public Button BuyGemsPack3Button;
        public Button BuyGemsPack4Button;
        public Button BuyGemsPack5Button;
        public Button BuyGemsPack6Button;
        public Button BuyGemTreasure1;
        public Button BuyGemTreasure2;
        public Button BuyGemTreasure3;

        public Text hargaTreasure1;
        public Text hargaTreasure2;
        public Text hargaTreasure3;
        public Text hargaTreasure4;
        public Text hargaTreasure5;

        public Button BuyHotDeal1;

        public Text FreeChestCooldown;
        public Image FreeChestIcon;
        public Text FreeCoinsCooldown;
        public Image FreeCoinsIcon;
        public Text FreeGemsCooldown;
        public Image FreeGemsIcon;

        public List<Text> InAppConsumablePriceText;
        public Text InAppSubscriptionPriceText;

        public Button SubscriberChest;
        public Button SubscriberBuyButton;

        public ChestPopup ChestPopup;
        public CoinsPopup CoinsPopup;
        public GemsPopup FreeCoinsPopup;
        public Text FreeCoinAmount;
        public GemsPopup GemsPopup;

        [Header("Gems Shop")]
        public Image GemShopBackground;
        public CanvasGroup GemShopContainer;

        public List<Text> GemShopInAppConsumablePriceText;
        public Button GemShopBuyGemsPack1Button;
        public Button GemShopBuyGemsPack2Button;
        public Button GemShopBuyGemsPack3Button;
        public Button GemShopBuyGemsPack4Button;
        public Button GemShopBuyGemsPack5Button;
        public Button GemShopBuyGemsPack6Button;
        public Button GemShopCloseButton;

        [Header("some vip stuff")]
        public Text hargaCommon;
        public Text hargaRare;
        public Text hargaEpic;
        public GameObject[] VipChest;
        public Text CoinVIP2;
        public Text CoinVIP3;
        public Text CoinVIP4;
        public Text CoinVIP5;

        public Button[] VIPOpenChest;
        public Button[] VIPClaimChest;
        public GameObject PanelPopUpChest;

        /// <summary>
        /// Remaining seconds on each free-item cooldown; a Refresh* callback sets the value and the
        /// matching countdown coroutine lowers it every frame; BuyFreeCoins, BuyFreeGems and
        /// dapetFreeGemsAbisNontonIklan act only when it is zero or below.
        /// </summary>
        [HideInInspector]
        public float FreeChestRemainingCooldown;
        [HideInInspector]
        public float FreeCoinsRemainingCooldown;
        [HideInInspector]
        public float FreeGemsRemainingCooldown;

        /// <summary>
        /// Each field keeps the exact IEnumerator handed to StartCoroutine, because StopCoroutine
        /// must get that same object to stop the running countdown; each stays null until its first
        /// positive cooldown.
        /// </summary>
        private IEnumerator FreeChestCooldownFunction;
        private IEnumerator FreeCoinsCooldownFunction;
        private IEnumerator FreeGemsCooldownFunction;
        /// <summary>
        /// Both the main shop gem-pack buttons and the gem-shop panel buttons call the same
        /// BuyGemsPack handlers, so a purchase works the same whichever panel it came from.
        /// </summary>
        private void Start()
        {
            BuyFreeCoinsButton.onClick.AddListener(BuyFreeCoins);
            BuyCoinsPack1Button.onClick.AddListener(BuyCoinsPack1);
            BuyCoinsPack2Button.onClick.AddListener(BuyCoinsPack2);
            BuyCoinsPack3Button.onClick.AddListener(BuyCoinsPack3);
            BuyFreeGemsButton.onClick.AddListener(BuyFreeGems);
            BuyGemsPack1Button.onClick.AddListener(BuyGemsPack1);
            BuyGemsPack2Button.onClick.AddListener(BuyGemsPack2);
            BuyGemsPack3Button.onClick.AddListener(BuyGemsPack3);
            BuyGemsPack4Button.onClick.AddListener(BuyGemsPack4);
            BuyGemsPack5Button.onClick.AddListener(BuyGemsPack5);
            BuyGemsPack6Button.onClick.AddListener(buyGemsPack6);

            GemShopBuyGemsPack1Button.onClick.AddListener(BuyGemsPack1);
            GemShopBuyGemsPack2Button.onClick.AddListener(BuyGemsPack2);
            GemShopBuyGemsPack3Button.onClick.AddListener(BuyGemsPack3);
            GemShopBuyGemsPack4Button.onClick.AddListener(BuyGemsPack4);
            GemShopBuyGemsPack5Button.onClick.AddListener(BuyGemsPack5);
            GemShopBuyGemsPack6Button.onClick.AddListener(buyGemsPack6);

            BuyGemTreasure1.onClick.AddListener(buyTreasure1);
            BuyGemTreasure2.onClick.AddListener(buyTreasure2);
            BuyGemTreasure3.onClick.AddListener(buyTreasure3);
            GemShopCloseButton.onClick.AddListener(CloseGemShopPanel);
            SubscriberChest.onClick.AddListener(TakeSubscriberChest);
            SubscriberBuyButton.onClick.AddListener(buySubscribtion);


            // Close buttons are wired once here; the popups' BuyButtons are rewired each time a
            // popup opens, because the confirm action changes with the pack.
            ChestPopup.CloseButton.onClick.AddListener(CloseChestPopup);
            CoinsPopup.CloseButton.onClick.AddListener(CloseCoinsPopup);
            GemsPopup.CloseButton.onClick.AddListener(CloseGemsPopup);
            FreeCoinsPopup.CloseButton.onClick.AddListener(CloseFreeCoinsPopup);

            BuyHotDeal1.onClick.AddListener(buyHotDeal1);
            // Runs last so reward amounts and the free-coin label are ready before the first
            // purchase; it needs MiningManager.Instance and GPMIncomeMultiplier.Instance to exist
            // by Start.
            GenerateCoinsShopRewardGPM();
        }

        /// <summary>
        /// Each reward is totalGpm times one multiplier, cast to int, so any fraction is dropped;
        /// for example a totalGpm of 120 with MultiplierShop2 at 40 makes pack 1 worth 4800 coins.
        /// Only the free amount has a label updated here; pack amounts become text only when
        /// OpenCoinsPopup is called.
        /// </summary>
        public void GenerateCoinsShopRewardGPM()
        {
            COINS_FREE_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierShop1);
            FreeCoinAmount.text = COINS_FREE_REWARD.ToString() + " Coins";

            COINS_PACK_1_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierShop2);
            COINS_PACK_2_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierShop3);
            COINS_PACK_3_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierShop4);
        }

        /// <summary>
        /// Subscribing on enable and unsubscribing on disable keeps exactly one handler attached
        /// while the shop object is active, so a re-enabled shop does not receive each ad result
        /// twice.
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
        /// Levels 1 to 5 each pick their own VIP free-coin multiplier; any other level keeps the
        /// previous COINS_FREE_REWARD and only logs. Either way the resulting value goes to
        /// UI.VipUI.setCoinsAmount, and it is the amount BuyFreeCoins later grants, though the
        /// FreeCoinAmount label is left as it was.
        /// </summary>
        public void setFreeCoinsByVIPLevel(int vipLevel)
        {
            if(vipLevel ==1)
            {
                COINS_FREE_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierVIPFreeCoin1);
            }
            else if (vipLevel == 2)
            {
                COINS_FREE_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierVIPFreeCoin2);
            }
            else if (vipLevel == 3)
            {
                COINS_FREE_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierVIPFreeCoin3);
            }
            else if (vipLevel == 4)
            {
                COINS_FREE_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierVIPFreeCoin4);
            }
            else if (vipLevel == 5)
            {
                COINS_FREE_REWARD = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierVIPFreeCoin5);
            }

            else
            {
                Debug.Log("Ciee");
            }

            Debug.Log("Coins = " + COINS_FREE_REWARD);

            UI.VipUI.setCoinsAmount(COINS_FREE_REWARD);
        }

        /// <summary>
        /// Hides every VIP chest object and the popup container so only the chest chosen afterwards
        /// stays visible.
        /// </summary>
        public void CloseVIPChest()
        {
            for (int i = 0; i < VipChest.Length; i++)
            {
                VipChest[i].SetActive(false);
            }
            PanelPopUpChest.SetActive(false);
        }

        /// <summary>
        /// VipChest[id] is indexed before any branch, so an id outside the array throws there. Ids
        /// 0 to 3 map to MultiplierChestVIP1 to 4 but write into CoinVIP2 to CoinVIP5, one number
        /// higher; an id of 4 or more that still fits the array shows a chest without setting any
        /// reward text.
        /// </summary>
        public void OpenVIPChest(int id)
        {
            CloseVIPChest();
            PanelPopUpChest.SetActive(true);
            VipChest[id].SetActive(true);

            if (id == 0)
            {
                int reward = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierChestVIP1);
                UI.ShopUI.CoinVIP2.text = reward.ToString();
            }
            else if (id == 1)
            {
                int reward = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierChestVIP2);
                UI.ShopUI.CoinVIP3.text = reward.ToString();
            }
            else if (id == 2)
            {
                int reward = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierChestVIP3);
                UI.ShopUI.CoinVIP4.text = reward.ToString();
            }
            else if (id == 3)
            {
                int reward = (int)(MiningManager.Instance.totalGpm * GPMIncomeMultiplier.Instance.MultiplierChestVIP4);
                UI.ShopUI.CoinVIP5.text = reward.ToString();
            }
        }

        public void OpenPanel()
        {
            // When the window position is already Shop, the OnStart block is skipped; that block
            // starts fresh countdown coroutines and overwrites the IEnumerator fields, so running
            // it again while earlier countdowns are active would leave those earlier coroutines
            // out of reach of DisableBonusCoroutine.
            if (State.UIWindowPosition == UIWindowPosition.Shop)
            {
                return;
            }
            
            // Everything in OnStart runs when the open transition begins: other tabs close, the
            // window position becomes Shop, and the three cooldowns are read again from Shop
            // before the subscriber chest and VIP checks run.
            UI.OpenPanel(Background, Container)
                .OnStart(() =>
                {
                    UI.CloseAllTab();
                    State.UIWindowPosition = UIWindowPosition.Shop;
                    Sound.PlayClickSound();
                    RefreshFreeChestBonus();
                    RefreshFreeCoinsBonus();
                    RefreshFreeGemsBonus();
                    InApp.CheckDailySubscriberChest();
                    VIP.checkVIPstatus();
                    UI.ChestReward.checkVIPFreeChest();
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        /// <summary>
        /// Countdowns are stopped in OnComplete, so the timers keep ticking during the closing
        /// transition; their remaining-seconds fields then stay frozen until the next OpenPanel
        /// refreshes them.
        /// </summary>
        public void ClosePanel()
        {
            UI.ClosePanel(Background, Container)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() => 
                {
                    DisableBonusCoroutine();
                })
                .Start();
        }

        /// <summary>
        /// Closes at once with no transition by hiding the container and background, and stops the
        /// countdowns in the same call.
        /// </summary>
        public void QuickClosePanel()
        {
            Container.alpha = 0;
            Background.gameObject.SetActive(false);
            DisableBonusCoroutine();
        }

        public void OpenGemShopPanel()
        {
            UI.OpenPanel(GemShopBackground, GemShopContainer)
                .OnStart(() =>
                {
                    Sound.PlayClickSound();
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        public void CloseGemShopPanel()
        {
            UI.ClosePanel(GemShopBackground, GemShopContainer)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        /// <summary>
        /// Immediate counterpart of CloseGemShopPanel; there are no gem-shop coroutines to stop.
        /// </summary>
        public void QuickCloseGemShopPanel()
        {
            GemShopContainer.alpha = 0;
            GemShopBackground.gameObject.SetActive(false);
        }

        /// <summary>
        /// Stops all three countdowns; each Disable* checks its field for null first because a
        /// field is set only once a positive cooldown has started a coroutine.
        /// </summary>
        public void DisableBonusCoroutine()
        {
            DisableChestBonusCoroutine();
            DisableCoinsBonusCoroutine();
            DisableGemsBonusCoroutine();
        }

        public void DisableCoinsBonusCoroutine()
        {
            if (FreeCoinsCooldownFunction != null)
            {
                StopCoroutine(FreeCoinsCooldownFunction);
            }
        }

        public void DisableChestBonusCoroutine()
        {
            if (FreeChestCooldownFunction != null)
            {
                StopCoroutine(FreeChestCooldownFunction);
            }
        }

        public void DisableGemsBonusCoroutine()
        {
            if (FreeGemsCooldownFunction != null)
            {
                StopCoroutine(FreeGemsCooldownFunction);
            }
        }

        /// <summary>
        /// Does nothing when the cooldown is still running; the handler does not show a notice,
        /// unlike BuyFreeGems.
        /// </summary>
        public void BuyFreeCoins()
        {
            if (FreeCoinsRemainingCooldown <= 0)
            {
                Sound.PlayClickSound();
                // The grant happens only when the popup's buy button is pressed, not when the
                // popup opens.
                OpenFreeCoinsPopup(() =>
                {
                    Sound.PlayClickSound();
                    CloseFreeCoinsPopup();

                    Inventory.AddCoins(COINS_FREE_REWARD);
                    // The claim time is recorded with DateTime.Now, local time, and saved, so the
                    // next RefreshFreeCoinsBonus computes a fresh cooldown from it.
                    Data.SaveData.CoinsBonusLastActive = System.DateTime.Now;

                    // The old countdown is stopped before the refresh starts a new one, so only
                    // one coroutine writes FreeCoinsCooldown.text and the field holds the one that
                    // is running.
                    DisableCoinsBonusCoroutine();
                    RefreshFreeCoinsBonus();

                    Analytic.LogShop("Coins", "BuyFreeCoins");

                    Data.SaveGameData();
                });
            }
        }

        public void BuyCoinsPack1()
        {
            Sound.PlayClickSound();
            // The popup shows the reward as a string taken when it opens, while the confirm
            // callback reads COINS_PACK_1_REWARD again when pressed, so a reward recalculation in
            // between makes the granted amount differ from the one shown.
            OpenCoinsPopup(CoinsPack1Sprite, COINS_PACK_1_REWARD.ToString(), COINS_PACK_1_PRICE.ToString(), () =>
            {
                // Gems are checked only at confirmation; with too few, the popup stays open and a
                // "gemnotenough" notice appears, and nothing is spent or saved.
                if (Inventory.HaveEnoughGems(COINS_PACK_1_PRICE))
                {
                    Sound.PlayClickSound();
                    CloseCoinsPopup();
                    // Gems are taken before coins are added, and the save comes only after both
                    // inventory changes and the analytics log.
                    Inventory.ReduceGems(COINS_PACK_1_PRICE);
                    Inventory.AddCoins(COINS_PACK_1_REWARD);

                    Analytic.LogShop("Coins", "BuyCoinsPack1");

                    Data.SaveGameData();
                }
                else
                {
                    Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
                }
            });
        }

        public void BuyCoinsPack2()
        {
            Sound.PlayClickSound();
            // Same flow as BuyCoinsPack1 with pack 2's price, reward and sprite.
            OpenCoinsPopup(CoinsPack2Sprite, COINS_PACK_2_REWARD.ToString(), COINS_PACK_2_PRICE.ToString(), () =>
            {
                if (Inventory.HaveEnoughGems(COINS_PACK_2_PRICE))
                {
                    Sound.PlayClickSound();
                    CloseCoinsPopup();
                    Inventory.ReduceGems(COINS_PACK_2_PRICE);
                    Inventory.AddCoins(COINS_PACK_2_REWARD);

                    Analytic.LogShop("Coins", "BuyCoinsPack2");

                    Data.SaveGameData();
                }
                else
                {
                    Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
                }
            });
        }

        public void BuyCoinsPack3()
        {
            Sound.PlayClickSound();
            // Same flow as BuyCoinsPack1 with pack 3's price, reward and sprite.
            OpenCoinsPopup(CoinsPack3Sprite, COINS_PACK_3_REWARD.ToString(), COINS_PACK_3_PRICE.ToString(), () =>
            {
                if (Inventory.HaveEnoughGems(COINS_PACK_3_PRICE))
                {
                    Sound.PlayClickSound();
                    CloseCoinsPopup();
                    Inventory.ReduceGems(COINS_PACK_3_PRICE);
                    Inventory.AddCoins(COINS_PACK_3_REWARD);

                    Analytic.LogShop("Coins", "BuyCoinsPack3");

                    Data.SaveGameData();
                }
                else
                {
                    Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"), 1f);
                }
            });
        }

        /// <summary>
        /// Only starts an ad: the gems themselves come later through OnFreeStuffAdsEnd. An active
        /// cooldown shows "Not yet!", and no network connection shows "No Internet!" without
        /// starting the ad.
        /// </summary>
        public void BuyFreeGems()
        {
            if (FreeGemsRemainingCooldown <= 0)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Ads.AdsFreeGems();
                }
                else
                {
                    Notif.ShowNotification("No Internet!", 2f);
                }
            }
            else
            {
                Notif.ShowNotification("Not yet!", 2f);
            }
        }

        /// <summary>
        /// Reacts only to the "FreeGems" ad id; results for other ad ids pass through this handler
        /// with no effect.
        /// </summary>
        public void OnFreeStuffAdsEnd(string _id)
        {
            if (_id == "FreeGems")
            {
                dapetFreeGemsAbisNontonIklan();
            }
        }

        /// <summary>
        /// The cooldown is checked again here because the ad result arrives later, and a cooldown
        /// started meanwhile blocks the reward.
        /// </summary>
        public void dapetFreeGemsAbisNontonIklan()
        {
            if (FreeGemsRemainingCooldown <= 0)
            {
                StopCoroutine(ienumerator_dapetFreeGemsAbisNontonIklan());
                StartCoroutine(ienumerator_dapetFreeGemsAbisNontonIklan());
            }
        }

        /// <summary>
        /// Waits one second after the ad result before showing the gems popup; the gems are granted
        /// only when its buy button is pressed.
        /// </summary>
        IEnumerator ienumerator_dapetFreeGemsAbisNontonIklan()
        {
            Debug.Log("Start ienumerator");
            yield return new WaitForSeconds(1);
            OpenGemsPopup(() =>
            {
                CloseGemsPopup();
                // InApp.BuyFreeGems grants the gems; afterwards the claim time is saved and the
                // countdown is restarted in the same order as for free coins.
                InApp.BuyFreeGems();

                Data.SaveData.GemsBonusLastActive = System.DateTime.Now;

                DisableGemsBonusCoroutine();
                RefreshFreeGemsBonus();

                Analytic.LogShop("Gems", "BuyFreeGems");

                Data.SaveGameData();
            });
        }

        /// <summary>
        /// The gem pack, treasure, subscription and hot deal handlers play a click and hand off to
        /// InApp, so this class has no say in price checks or rewards for them.
        /// </summary>
        public void BuyGemsPack1()
        {
            Sound.PlayClickSound();
            InApp.BuyGemsPack1();
        }

        public void BuyGemsPack2()
        {
            Sound.PlayClickSound();
            InApp.BuyGemsPack2();
        }

        public void BuyGemsPack3()
        {
            Sound.PlayClickSound();
            InApp.BuyGemsPack3();
        }

        public void BuyGemsPack4()
        {
            Sound.PlayClickSound();
            InApp.BuyGemsPack4();
        }

        public void BuyGemsPack5()
        {
            Sound.PlayClickSound();
            InApp.BuyGemsPack5();
        }

        public void buyGemsPack6()
        {
            Sound.PlayClickSound();
            InApp.buyGemsPack6();
        }

        public void buyTreasure1()
        {
            Sound.PlayClickSound();
            InApp.buyTreasure1();
        }
        public void buyTreasure2()
        {
            Sound.PlayClickSound();
            InApp.buyTreasure2();
        }
        public void buyTreasure3()
        {
            Sound.PlayClickSound();
            InApp.buyTreasure3();
        }

        public void TakeSubscriberChest()
        {
            Sound.PlayClickSound();
            InApp.TakeDailySubscriberChest();
        }

        public void buySubscribtion()
        {
            Sound.PlayClickSound();
            InApp.BuySubscription();
        }

        public void buyHotDeal1()
        {
            Sound.PlayClickSound();
            InApp.BuyHotDeal1();
        }

        /// <summary>
        /// Shop.RefreshChestBonus reports the remaining seconds through the callback. Zero or less
        /// shows the localized free label with the normal material; a positive value greys the icon
        /// and starts a countdown coroutine. It does not stop an earlier countdown, so callers stop
        /// it first, as DisableBonusCoroutine and the Buy* confirm actions do.
        /// </summary>
        public void RefreshFreeChestBonus()
        {
            Shop.RefreshChestBonus((_remainingCooldown) =>
            {
                FreeChestRemainingCooldown = _remainingCooldown;
                if (FreeChestRemainingCooldown <= 0)
                {
                    FreeChestCooldown.text = Language.GetLocalizedText(FREE_PRICE);
                    FreeChestIcon.material = Resources.MaterialNormalUI;
                }
                else
                {
                    FreeChestIcon.material = Resources.MaterialGreyscaleUI;
                    FreeChestCooldownFunction = StartFreeChestCooldown();
                    StartCoroutine(FreeChestCooldownFunction);
                }
            });
        }

        /// <summary>
        /// Each frame the label shows the remaining time as hours, minutes and seconds, and the
        /// field loses Time.deltaTime; 3725.4 seconds shows "01:02:05". TimeSpan.Hours excludes
        /// whole days, so 90000 seconds (1 day 1 hour) shows "01:00:00".
        /// </summary>
        private IEnumerator StartFreeChestCooldown()
        {
            while (FreeChestRemainingCooldown > 0)
            {
                System.TimeSpan timespan = System.TimeSpan.FromSeconds(FreeChestRemainingCooldown);
                FreeChestCooldown.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timespan.Hours, timespan.Minutes, timespan.Seconds);

                FreeChestRemainingCooldown -= Time.deltaTime;
                yield return null;
            }

            // The last frame can push the value below zero, so it is set to exactly 0 before the
            // free label and normal material come back, which keeps the <= 0 checks in the buy
            // handlers consistent.
            FreeChestRemainingCooldown = 0;

            FreeChestCooldown.text = Language.GetLocalizedText(FREE_PRICE);
            FreeChestIcon.material = Resources.MaterialNormalUI;
        }

        /// <summary>
        /// Same refresh pattern as the chest, using Shop.RefreshCoinsBonus and the coin label and
        /// icon.
        /// </summary>
        public void RefreshFreeCoinsBonus()
        {
            Shop.RefreshCoinsBonus((_remainingCooldown) =>
            {
                FreeCoinsRemainingCooldown = _remainingCooldown;
                if (FreeCoinsRemainingCooldown <= 0)
                {
                    FreeCoinsCooldown.text = Language.GetLocalizedText(FREE_PRICE);
                    FreeCoinsIcon.material = Resources.MaterialNormalUI;
                }
                else
                {
                    FreeCoinsIcon.material = Resources.MaterialGreyscaleUI;
                    FreeCoinsCooldownFunction = StartFreeCoinsCooldown();
                    StartCoroutine(FreeCoinsCooldownFunction);
                }
            });
        }

        /// <summary>
        /// Same per-frame countdown as the chest, driving FreeCoinsRemainingCooldown and its label.
        /// </summary>
        private IEnumerator StartFreeCoinsCooldown()
        {
            while (FreeCoinsRemainingCooldown > 0)
            {
                System.TimeSpan timespan = System.TimeSpan.FromSeconds(FreeCoinsRemainingCooldown);
                FreeCoinsCooldown.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timespan.Hours, timespan.Minutes, timespan.Seconds);

                FreeCoinsRemainingCooldown -= Time.deltaTime;
                yield return null;
            }

            FreeCoinsRemainingCooldown = 0;

            FreeCoinsCooldown.text = Language.GetLocalizedText(FREE_PRICE);
            FreeCoinsIcon.material = Resources.MaterialNormalUI;
        }

        /// <summary>
        /// Same refresh pattern as the chest, using Shop.RefreshGemsBonus and the gem label and
        /// icon.
        /// </summary>
        public void RefreshFreeGemsBonus()
        {
            Shop.RefreshGemsBonus((_remainingCooldown) =>
            {
                FreeGemsRemainingCooldown = _remainingCooldown;
                if (FreeGemsRemainingCooldown <= 0)
                {
                    FreeGemsCooldown.text = Language.GetLocalizedText(FREE_PRICE);
                    FreeGemsIcon.material = Resources.MaterialNormalUI;
                }
                else
                {
                    FreeGemsIcon.material = Resources.MaterialGreyscaleUI;
                    FreeGemsCooldownFunction = StartFreeGemsCooldown();
                    StartCoroutine(FreeGemsCooldownFunction);
                }
            });
        }

        /// <summary>
        /// Same per-frame countdown as the chest, driving FreeGemsRemainingCooldown and its label.
        /// </summary>
        private IEnumerator StartFreeGemsCooldown()
        {
            while (FreeGemsRemainingCooldown > 0)
            {
                System.TimeSpan timespan = System.TimeSpan.FromSeconds(FreeGemsRemainingCooldown);
                FreeGemsCooldown.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timespan.Hours, timespan.Minutes, timespan.Seconds);
                FreeGemsRemainingCooldown -= Time.deltaTime;
                yield return null;
            }

            FreeGemsRemainingCooldown = 0;

            FreeGemsCooldown.text = Language.GetLocalizedText(FREE_PRICE);
            FreeGemsIcon.material = Resources.MaterialNormalUI;
        }

        /// <summary>
        /// The three optional frames are each shown only when their flag is true and hidden
        /// otherwise, so frames from an earlier call never carry over; their amount and type
        /// strings are used only for shown frames. Every text and sprite is set in OnStart, as the
        /// open transition begins.
        /// </summary>
        public void OpenChestPopup(string _chestType, Sprite _chestImage, string _coinsAmount, string _gemsAmount, bool _firstFrame = false, string _firstFrameAmount = "", string _firstFrameType = "", bool _secondFrame = false, string _secondFrameAmount = "", string _secondFrameType = "", bool _thirdFrame = false, string _thirdFrameAmount = "", string _thirdFrameType = "", System.Action BuyAction = null)
        {
            // Removing every listener first means each call replaces the previous buy action
            // rather than adding to it; with a null BuyAction the button does nothing.
            ChestPopup.BuyButton.onClick.RemoveAllListeners();
            ChestPopup.BuyButton.onClick.AddListener(() =>
            {
                if(BuyAction != null)
                {
                    BuyAction();
                }
            });
            UI.OpenPanel(ChestPopup.Background, ChestPopup.Container, 0.8f)
                .OnStart(() =>
                {
                    ChestPopup.ChestType.text = _chestType;
                    ChestPopup.ChestImage.sprite = _chestImage;

                    if (_firstFrame)
                    {
                        ChestPopup.FirstFrame.Parent.SetActive(true);
                        ChestPopup.FirstFrame.FrameAmount.text = _firstFrameAmount;
                        ChestPopup.FirstFrame.FrameType.text = _firstFrameType;

                        
                    }
                    else
                    {
                        ChestPopup.FirstFrame.Parent.SetActive(false);
                    }

                    if (_secondFrame)
                    {
                        ChestPopup.SecondFrame.Parent.SetActive(true);
                        ChestPopup.SecondFrame.FrameAmount.text = _secondFrameAmount;
                        ChestPopup.SecondFrame.FrameType.text = _secondFrameType;
                    }
                    else
                    {
                        ChestPopup.SecondFrame.Parent.SetActive(false);
                    }

                    if (_thirdFrame)
                    {
                        ChestPopup.ThirdFrame.Parent.SetActive(true);
                        ChestPopup.ThirdFrame.FrameAmount.text = _thirdFrameAmount;
                        ChestPopup.ThirdFrame.FrameType.text = _thirdFrameType;
                    }
                    else
                    {
                        ChestPopup.ThirdFrame.Parent.SetActive(false);
                    }

                    ChestPopup.CoinsAmount.text = _coinsAmount;
                    ChestPopup.GemsAmount.text = _gemsAmount;
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        public void CloseChestPopup()
        {
            UI.ClosePanel(ChestPopup.Background, ChestPopup.Container)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        /// <summary>
        /// The one coins popup serves all three coin packs; the sprite and both amount texts are
        /// filled in OnStart, and the confirm action replaces any previous one.
        /// </summary>
        public void OpenCoinsPopup(Sprite _coinsIcon, string _coinsAmount, string _gemsAmount, System.Action BuyAction)
        {
            CoinsPopup.BuyButton.onClick.RemoveAllListeners();
            CoinsPopup.BuyButton.onClick.AddListener(() =>
            {
                if(BuyAction != null)
                {
                    BuyAction();
                }
            });
            UI.OpenPanel(CoinsPopup.Background, CoinsPopup.Container, 0.8f)
                .OnStart(() =>
                {
                    CoinsPopup.CoinsImage.sprite = _coinsIcon;
                    CoinsPopup.CoinsAmount.text = _coinsAmount;
                    CoinsPopup.GemsAmount.text = _gemsAmount;
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        public void CloseCoinsPopup()
        {
            UI.ClosePanel(CoinsPopup.Background, CoinsPopup.Container)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        /// <summary>
        /// Shows the free-coins popup with no text changes; the amount label comes from
        /// FreeCoinAmount, set in GenerateCoinsShopRewardGPM.
        /// </summary>
        public void OpenFreeCoinsPopup(System.Action BuyAction)
        {
            FreeCoinsPopup.BuyButton.onClick.RemoveAllListeners();
            FreeCoinsPopup.BuyButton.onClick.AddListener(() =>
            {
                if(BuyAction != null)
                {
                    BuyAction();
                }
            });
            UI.OpenPanel(FreeCoinsPopup.Background, FreeCoinsPopup.Container, 0.8f)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        public void CloseFreeCoinsPopup()
        {
            UI.ClosePanel(FreeCoinsPopup.Background, FreeCoinsPopup.Container)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        /// <summary>
        /// Shows the gems popup and replaces its confirm action in the same way as the other
        /// popups; the gems popup has no content set here.
        /// </summary>
        public void OpenGemsPopup(System.Action BuyAction)
        {
            GemsPopup.BuyButton.onClick.RemoveAllListeners();
            GemsPopup.BuyButton.onClick.AddListener(() =>
            {
                if(BuyAction != null)
                {
                    BuyAction();
                }
            });
            UI.OpenPanel(GemsPopup.Background, GemsPopup.Container, 0.8f)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }

        public void CloseGemsPopup()
        {
            UI.ClosePanel(GemsPopup.Background, GemsPopup.Container)
                .OnStart(() =>
                {
                })
                .OnMiddle(() =>
                {
                })
                .OnComplete(() =>
                {
                })
                .Start();
        }
    }
}
