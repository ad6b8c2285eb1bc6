/*
 * Holds the widgets of the single mining panel that every site shares, and exposes them through a
 * static Instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{   
    public class MiningUI : BaseClass
    {
        public static MiningUI Instance;

        [Header("UI")]
        public Text labelMiningSiteId;
        public Image Icon;
        public Text labelGPMBar;
        public Text labelCapacity;
        public Text labelMaxCapacity;
        public Text labelGPM;
        public Text labelNextGPM;
        public Text labelNextMaxCapacity;
        public Button CollectButton;
        public Button UpgradeButton;
        public Button UpgradeButtonCapacity;
        public Button UnlockButton;
        public GameObject PanelCollect;
        public Text labelUnlockCost;
        public Text labelMinimumDalangLevel;
        public GameObject UnlockedPanel;
        public GameObject LockedPanel;

        /// <summary>
        /// One row per mining site, read by list index, so row i belongs to
        /// MiningManager.miningSite[i].
        /// </summary>
        public List<MiningSiteUI> minerSiteUI;

        private void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        void Start()
        {
            // This runs in Start, so both managers have already set their Instance in Awake.
            MiningManager.Instance.StartMining();
        }

    }
}
