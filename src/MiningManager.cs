/*
 * Keeps the list of mining sites and tracks which one is open in the shared mining panel, and
 * sends that panel's collect, upgrade and unlock buttons to it. StartMining matches each site to
 * its row in MiningUI.minerSiteUI by position, restores saved levels and stored coins for the
 * first five sites, totals the per-minute yield and then registers the button listeners. Each
 * button handler acts on the site whose panel was last opened, found through openedID, and then
 * redraws that panel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
    public class MiningManager : BaseClass
    {
        public static MiningManager Instance;
        /// <summary>
        /// Sum of the GPM field over every entry in miningSite, recomputed by CountTotalGpm; it is
        /// a long while each site's GPM is an int.
        /// </summary>
        public long totalGpm;
        public List< MiningSite > miningSite = new List<MiningSite>();
        /// <summary>
        /// 1-based id of the site shown in the panel, set by MiningSite.openPanelAction. The
        /// handlers below index openedID - 1, so a panel must have been opened first, or index -1
        /// is read and the list throws.
        /// </summary>
        public int openedID;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Adds up every site in the list, including ones not yet unlocked, then writes the total
        /// to the bar label and asks the shop to rebuild its GPM-based rewards.
        /// </summary>
        public void CountTotalGpm()
        {
            totalGpm = 0;

            for (int i = 0; i < miningSite.Count; i++)
            {
                totalGpm = totalGpm + miningSite[i].GPM;
                
            }
            MiningUI.Instance.labelGPMBar.text = string.Empty + totalGpm + "/Minutes";
			UI.ShopUI.GenerateCoinsShopRewardGPM();
        }

        public void CollectTheCoin()
        {
            // CollectMoney changes capacity, so the panel is redrawn after it to show the new
            // value.
            miningSite [openedID - 1].CollectMoney();
            miningSite [openedID - 1].openPanelAction();
        }

        public void UpgradeMining()
        {
            miningSite[openedID - 1].Upgrade(1);
            miningSite[openedID - 1].openPanelAction();
        }

        public void UpgradeMiningCapacity()
        {
            miningSite[openedID - 1].Upgrade(2);
            miningSite[openedID - 1].openPanelAction();
        }

        public void UnlockMining()
        {
            miningSite[openedID - 1].Unlock();
            miningSite[openedID - 1].openPanelAction();
        }

        public void StartMining()
        {
            for (int i = 0; i < miningSite.Count; i++)
            {
                // Ids are 1-based and follow list order; SaveCapacity uses them to pick the save
                // slot and openPanelAction uses them to pick the minerSiteUI row.
                miningSite[i].id = i + 1;
                miningSite[i].Miner = MiningUI.Instance.minerSiteUI[i].Miner;
                miningSite[i].openPanel = MiningUI.Instance.minerSiteUI[i].OpenPanel;
                miningSite[i].AddOpenPanelListener();

                // Every miner starts hidden; Initialize shows the miner of each site restored
                // below.
                miningSite[i].Miner.SetActive(false);
            }

            #region LoadCapacity

            // A saved level of 0 means the site was never unlocked, so it stays hidden and no
            // mining coroutine starts for it. Save slots 1 to 5 map to list indexes 0 to 4.
            if (Data.SaveData.ms1Level != 0)
            {
                miningSite[0].Initialize(Data.SaveData.ms1Level, Data.SaveData.ms1LCapacity);
                // Initialize leaves capacity untouched, so the coins stored at save time are put
                // back here.
                miningSite[0].capacity = Data.SaveData.ms1LastCpcty;
            }

            if (Data.SaveData.ms2Level != 0)
            {
                miningSite[1].Initialize(Data.SaveData.ms2Level, Data.SaveData.ms2LCapacity);
                miningSite[1].capacity = Data.SaveData.ms2LastCpcty;
            }

            if (Data.SaveData.ms3Level != 0)
            {
                miningSite[2].Initialize(Data.SaveData.ms3Level, Data.SaveData.ms3LCapacity);
                miningSite[2].capacity = Data.SaveData.ms3LastCpcty;
            }

            if (Data.SaveData.ms4Level != 0)
            {
                miningSite[3].Initialize(Data.SaveData.ms4Level, Data.SaveData.ms4LCapacity);
                miningSite[3].capacity = Data.SaveData.ms4LastCpcty;
            }

            if (Data.SaveData.ms5Level != 0)
            {
                miningSite[4].Initialize(Data.SaveData.ms5Level, Data.SaveData.ms5LCapacity);
                miningSite[4].capacity = Data.SaveData.ms5LastCpcty;
            }

            #endregion LoadCapacity

            CountTotalGpm();

            // Listeners are added once, after restoring. Each lambda resolves the target site from
            // openedID when the button is clicked.
            MiningUI.Instance.CollectButton.onClick.AddListener(() => CollectTheCoin());
            MiningUI.Instance.UpgradeButton.onClick.AddListener(() => UpgradeMining());
            MiningUI.Instance.UpgradeButtonCapacity.onClick.AddListener(() => UpgradeMiningCapacity());
            MiningUI.Instance.UnlockButton.onClick.AddListener(() => UnlockMining());
        }
    }
}
