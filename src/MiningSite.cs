/*
 * Models one mining site whose GPM and storage cap grow with two separate levels. A coroutine adds
 * GPM to the stored coins once a minute, up to the cap, and the player collects, upgrades or
 * unlocks the site through the shared MiningUI panel. Initialize derives GPM and maxCapacity from
 * the levels and starts mining, and openPanelAction fills the panel and records this site in
 * MiningManager.openedID. Unlock, Upgrade and CollectMoney change state, refresh the manager's
 * total and persist through SaveCapacity. A levelCapacity of 0 marks a locked site.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
    public class MiningSite : BaseClass
    {
        public int id;
        /// <summary>
        /// Both levels become 1 on unlock. Upgrade raises either one only while it is below 20, so
        /// 20 is the highest level.
        /// </summary>
        public int levelGPM;
        public int levelCapacity;
        public long maxCapacityDefault;

        [Header("Initial Data")]
        public int defaultGPM = 100;
        public float GpmMultiplier = 0.2f;
        public float maxCapacityMultiplier = 0.1f;

        [Header("Upgrade GPM")]
        public int hargaUpgradeDefault = 55;
        public float hargaUpgradeMultiplier = 0.1f;

        [Header("Upgrade Capacity")]
        public int hargaUpgradeDefaultCapacity = 100;
        public float hargaUpgradeMultiplierCapacity = 0.1f;

        [Header("Current Data")]
        public long capacity;
        public int GPM;
        public long maxCapacity;

        [Header("Unlock Data")]
        public int hargaUnlock = 10000;
        public int dalangMinimalLevel = 10;

        [Header("UI")]
        public GameObject Miner;
        public Button openPanel;

        /// <summary>
        /// Handle of the running MiningAction coroutine. Once it is non-null, Initialize does not
        /// start a second coroutine on upgrade.
        /// </summary>
        public IEnumerator DoMining;

        public void AddOpenPanelListener()
        {
            openPanel.onClick.AddListener(() => openPanelAction());
        }
        
        /// <summary>
        /// Rebuilds GPM and maxCapacity from the defaults by compounding once per level above 1,
        /// truncating to int at each step. With the defaults 100 and 0.2, level 1 gives 100, level
        /// 2 gives 100 + 20 = 120 and level 3 gives 120 + 24 = 144. Calling it again after an
        /// upgrade gives the same figures as a fresh load, since nothing carries over from the
        /// previous values.
        /// </summary>
        public void Initialize(int _levelGPM, int _levelCapacity)
        {
            levelGPM = _levelGPM;
            levelCapacity = _levelCapacity;

            GPM = defaultGPM;

            for (int i = 1; i < levelGPM; i++)
            {
                GPM = GPM + (int)(GPM * GpmMultiplier);
            }

            maxCapacity = maxCapacityDefault;

            // The cap compounds the same way: with a maxCapacityDefault of 1000 and the multiplier
            // 0.1, level 2 gives 1100 and level 3 gives 1210.
            for (int i = 1; i < levelCapacity; i++)
            {
                maxCapacity = maxCapacity + (int)(maxCapacity * maxCapacityMultiplier);
            }

            if (!Miner.activeInHierarchy)
                Miner.SetActive(true);

            // Only the first Initialize starts mining. Later calls only change GPM and
            // maxCapacity, which the running coroutine reads on its next tick.
            if (DoMining == null)
            {
                DoMining = MiningAction();
                StopCoroutine(DoMining);
                StartCoroutine(DoMining);
            }

        }
        /// <summary>
        /// Fills the shared panel with this site's figures, previews the next level and its price,
        /// and makes this site the target of the panel's buttons.
        /// </summary>
        public void openPanelAction()
        {
            MiningUI.Instance.labelCapacity.text = string.Empty + capacity + " Coins";
            MiningUI.Instance.labelMaxCapacity.text = string.Empty + maxCapacity + " Coins Max";
            MiningUI.Instance.labelGPM.text = string.Empty + GPM + " Coins /Minutes";

            int nextGpm = GPM;
            // The loop runs exactly once and gives the GPM one level up, by the same step as
            // Initialize; for example, 120 becomes 144.
            for (int i = levelGPM; i < levelGPM+1; i++)
            {
                nextGpm = nextGpm + (int)(nextGpm * GpmMultiplier);
            }
            MiningUI.Instance.labelNextGPM.text = string.Empty + nextGpm + " Coins /Minutes";

            long nextCapacity = maxCapacity;
            for (int i = levelCapacity; i < levelCapacity+1; i++)
            {
                nextCapacity = nextCapacity + (int)(nextCapacity * maxCapacityMultiplier);
            }
            MiningUI.Instance.labelNextMaxCapacity.text = string.Empty + nextCapacity + " Coins Max";

            MiningManager.Instance.openedID = id;

            // Price of the next GPM level: hargaUpgradeDefault compounded levelGPM times, the same
            // formula Upgrade charges. With the defaults 55 and 0.1, level 1 gives 55 + 5 = 60 and
            // level 2 gives 60 + 6 = 66.
            int upgrade = hargaUpgradeDefault;

            for (int i = 1; i < (levelGPM + 1); i++)
            {
                upgrade = upgrade + (int)(upgrade * hargaUpgradeMultiplier);
            }

            MiningUI.Instance.UpgradeButton.GetComponentInChildren<Text>().text = string.Empty + upgrade;

            int upgradecapacity = hargaUpgradeDefaultCapacity;

            for (int i = 1; i < (levelCapacity + 1); i++)
            {
                upgradecapacity = upgradecapacity + (int)(upgradecapacity * hargaUpgradeMultiplierCapacity);
            }

            MiningUI.Instance.UpgradeButtonCapacity.GetComponentInChildren<Text>().text = string.Empty + upgradecapacity;

            MiningUI.Instance.Icon.sprite = MiningUI.Instance.minerSiteUI[id - 1].miningIcon;
            MiningUI.Instance.labelMiningSiteId.text = "MINING SITE " + id;

            // Only an unlocked site has its prices replaced with MAX at level 20. A locked site
            // shows its unlock cost and minimum player level instead.
            if (levelCapacity != 0)
            {
                MiningUI.Instance.UnlockedPanel.SetActive(true);
                MiningUI.Instance.LockedPanel.SetActive(false);

                if (levelGPM >= 20)
                {
                    MiningUI.Instance.UpgradeButton.GetComponentInChildren<Text>().text = "MAX";
                }

                if (levelCapacity >= 20)
                {
                    MiningUI.Instance.UpgradeButtonCapacity.GetComponentInChildren<Text>().text = "MAX";
                }
            }
            else
            {
                MiningUI.Instance.labelMinimumDalangLevel.text = "Minimum Player Level : " + dalangMinimalLevel;
                MiningUI.Instance.labelUnlockCost.text = string.Empty + hargaUnlock;
                MiningUI.Instance.UnlockedPanel.SetActive(false);
                MiningUI.Instance.LockedPanel.SetActive(true);
            }

            MiningUI.Instance.PanelCollect.SetActive(true);
        }

        #region MiningAction
        IEnumerator MiningAction()
        {
            while (true)
            {
                // Ticks once a minute. Once the cap is reached, nothing is added or saved until
                // the coins are collected.
                yield return new WaitForSeconds(60);

                if (capacity < maxCapacity)
                {
                    capacity = capacity + GPM;

                    // Clamps the total: with capacity 950, GPM 100 and a cap of 1000, the sum of
                    // 1050 is cut to 1000.
                    if (capacity >= maxCapacity)
                        capacity = maxCapacity;

                    SaveCapacity();
                }
            }
        }
        #endregion

        public void Unlock()
        {
            // Player level is checked before coins, so a player short on both sees only the level
            // message.
            if (Inventory.PlayerLevelDisplayNumber >= dalangMinimalLevel)
            {
                if (Inventory.HaveEnoughCoins(hargaUnlock))
                {
                    // Moving both levels from 0 to 1 also switches openPanelAction to the unlocked
                    // view. Initialize shows the miner and starts mining before the coins are
                    // taken.
                    levelGPM = 1;
                    levelCapacity = 1;
                    Initialize(levelGPM, levelCapacity);
                    MiningManager.Instance.CountTotalGpm();
                    Inventory.ReduceCoins(hargaUnlock);
                    SaveCapacity();
                    Debug.Log("Berhasil Beli");
                }
                else
                {
                    Notif.ShowNotification("Require " + hargaUnlock + " Coins !", 1);
                }
            }
            else
            {
                Notif.ShowNotification("Require Player Level : " + dalangMinimalLevel, 1);
            }
        }

        /// <summary>
        /// Type 1 upgrades GPM, any other value capacity. The cost formula must match
        /// openPanelAction's so the button shows what is charged.
        /// </summary>
        public void Upgrade(int _upgradeType)
        {
            int currentLevel = 0;
            int upgrade = 0;

            if (_upgradeType == 1)
            {
                currentLevel = levelGPM;
                upgrade = hargaUpgradeDefault;
            }
            else
            {
                currentLevel = levelCapacity;
                upgrade = hargaUpgradeDefaultCapacity;
            }

            // currentLevel is read before any change, so a site already at 20 is refused before
            // any price is computed.
            if (currentLevel < 20)
            {
                if (_upgradeType == 1)
                {
                    for (int i = 1; i < (levelGPM + 1); i++)
                    {
                        upgrade = upgrade + (int)(upgrade * hargaUpgradeMultiplier);
                    }
                }
                else
                {
                    for (int i = 1; i < (levelCapacity + 1); i++)
                    {
                        upgrade = upgrade + (int)(upgrade * hargaUpgradeMultiplierCapacity);
                    }
                }

                // Coins are checked and taken before the level rises. Initialize then recomputes
                // both stats from the new levels.
                if (Inventory.HaveEnoughCoins(upgrade))
                {
                    Inventory.ReduceCoins(upgrade);

                    if (_upgradeType == 1)
                    {
                        Initialize(levelGPM + 1, levelCapacity);
                    }
                    else
                    {
                        Initialize(levelGPM, levelCapacity + 1);
                    }

                    MiningManager.Instance.CountTotalGpm();

                    SaveCapacity();
                }
                else
                    Notif.ShowNotification("Require " + upgrade + " Coins !", 1);
            }
            else
            {
                Notif.ShowNotification("Maximum Level !!!", 1);
            }
        }

        /// <summary>
        /// Adds the stored coins, cast to int, to the inventory, announces the amount, empties
        /// storage and saves the emptied value.
        /// </summary>
        public void CollectMoney()
        {
            Inventory.AddCoins((int)capacity, false);
            Notif.ShowNotification(capacity + " Coins added to Inventory", 1);
            capacity = 0;
            MiningManager.Instance.CountTotalGpm();
            SaveCapacity();
        }

        /// <summary>
        /// Writes this site's capacity and both levels into the save slot chosen by id 1 to 5, then
        /// saves the game. Any other id writes no slot but still triggers the save.
        /// </summary>
        public void SaveCapacity()
        {
            if (id == 1)
            {
                Data.SaveData.ms1LastCpcty = capacity;
                Data.SaveData.ms1Level = levelGPM;
                Data.SaveData.ms1LCapacity = levelCapacity;
            }
            else if (id == 2)
            {
                Data.SaveData.ms2LastCpcty = capacity;
                Data.SaveData.ms2Level = levelGPM;
                Data.SaveData.ms2LCapacity = levelCapacity;
            }
            else if (id == 3)
            {
                Data.SaveData.ms3LastCpcty = capacity;
                Data.SaveData.ms3Level = levelGPM;
                Data.SaveData.ms3LCapacity = levelCapacity;
            }
            else if (id == 4)
            {
                Data.SaveData.ms4LastCpcty = capacity;
                Data.SaveData.ms4Level = levelGPM;
                Data.SaveData.ms4LCapacity = levelCapacity;
            }
            else if (id == 5)
            {
                Data.SaveData.ms5LastCpcty = capacity;
                Data.SaveData.ms5Level = levelGPM;
                Data.SaveData.ms5LCapacity = levelCapacity;
            }

            Data.SaveGameData(true, null);
        }
    }
}
