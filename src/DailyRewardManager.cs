/*
 * Runs the daily login reward track. Once saved tutorial progress matches a given step, Start
 * wires the day buttons and the claim button, shows the panel if the calendar day changed since
 * the last claim, and marks the days already taken. GetReward pays the slot at the saved counter,
 * scaled by income per minute and an optional VIP multiplier. It then advances the counter with
 * wrap-around, stamps the claim time and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;

using Quanenex.UI;

namespace Quanenex
{
    /// <summary>
    /// One day's prize. VIPPrizeMultiplier scales coin, gems and hero cards only when VIP.VipLevel
    /// reaches the tier named by VIPs.
    /// </summary>
    [System.Serializable]
    public class RewardPrize
    {
        public Button getReward;
        public GameObject takenLabel;
        public int coin;
        public int gems;
        public string heroCard;
        public int heroCardAmount;
        public chestPrize chest;
        public vipBonusType VIPs;
        public int VIPPrizeMultiplier;
    }

    public class DailyRewardManager : BaseClass
    {
        public GameObject DailyRewardPanel;

        [Header("Text Coin")]
        public List<RewardPrize> theReward = new List<RewardPrize>();

        public bool canGetReward = false; //bisa ambil/ claim reward harian?

        public Button ambil;

        void Start()
        {
            // Setup runs only when the last tutorial ID equals this exact string. Otherwise no
            // listeners are attached and the panel stays as it was set in the scene.
            if(SaveData.Tutorial.LastTutorialID == "Launch Spell")
            {
                GiveButtonListener();
                DateChecker();
                checkAvaliableReward();
            }
        }

        public void GiveButtonListener() //tombol reward harian
        {
            for(int i = 0; i < theReward.Count; i++)
            {
                // Copies the loop index so that each button's lambda keeps its own day. The for
                // variable is shared across iterations and would read theReward.Count by the time
                // of the click.
                int id = i;
                theReward[i].getReward.onClick.AddListener(() =>
                {
                    GetReward(id);
                });
            }
            ambil.onClick.AddListener(() =>
            {
                GetReward(SaveData.dailyRewardCounter);
            });
        }

        public void DateChecker() //apakah sudah berganti hari untuk sodaman
        {
            // Compares calendar dates only, so a claim at 23:59 allows the next one at 00:00. A
            // clock that is set back keeps the panel hidden.
            if (System.DateTime.Now.Date > SaveData.currentDailyDate.Date)//jika belum claim reward hari ini
            {
                DailyRewardPanel.SetActive(true); //show popup
                canGetReward = true;
            }
            else //sudah claim
            {
                DailyRewardPanel.SetActive(false); //hide popup
                canGetReward = false;
            }
        }

        public void checkAvaliableReward() //apabila reward bisa di claim / tidak
        {
            for (int i = 0; i < theReward.Count; i++)
            {
                theReward[i].getReward.interactable = false; // semua tombol mati
                theReward[i].takenLabel.SetActive(false); // semua label taken mati
            }
            // Days before the counter are shown as taken, and only the button at the counter
            // becomes clickable. With counter 3 and seven days, days 0 to 2 show the label and day
            // 3 is the single active button.
            for (int i = 0; i < SaveData.dailyRewardCounter; i++)
            {
                theReward[i].getReward.interactable = false; // tombol mati sisanya
                theReward[i].takenLabel.SetActive(true); // hidupin label taken
            }
            theReward[SaveData.dailyRewardCounter].getReward.interactable = true; // hidupin tombol di urutan yang belum claim
        }

        public void GetReward(int id) //mendapatkan reward
        {
            // Only the slot at the saved counter pays out, and clicks on any other slot do
            // nothing.
            if(SaveData.dailyRewardCounter == id)
            { 
                // Coin is scaled by income per minute, e.g. coin 10 with totalGpm 4 gives 40.
                float totalGold = theReward[id].coin * MiningManager.Instance.totalGpm;
                // Casting truncates, so coin 3 with totalGpm 2.5 gives 7.5, which is paid as 7.
                int totalCoin = (int)totalGold;
                int setGem = theReward[id].gems; // manual set
                int setHero = theReward[id].heroCardAmount; // manual set
                // Each tier applies the multiplier when VIP.VipLevel is at least that tier. For
                // example, a vip2 day with multiplier 2 doubles 40 coins to 80 at VIP level 2 or
                // above. A VIPs value outside vip1 to vip5 leaves the amounts unscaled.
                if (theReward[id].VIPs == vipBonusType.vip1)
                {
                    if(VIP.VipLevel >= 1)
                    {
                        totalCoin *= theReward[id].VIPPrizeMultiplier;
                        setGem *= theReward[id].VIPPrizeMultiplier;
                        setHero *= theReward[id].VIPPrizeMultiplier;
                    }
                }
                else if (theReward[id].VIPs == vipBonusType.vip2)
                {
                    if (VIP.VipLevel >= 2)
                    {
                        totalCoin *= theReward[id].VIPPrizeMultiplier;
                        setGem *= theReward[id].VIPPrizeMultiplier;
                        setHero *= theReward[id].VIPPrizeMultiplier;
                    }
                }
                else if (theReward[id].VIPs == vipBonusType.vip3)
                {
                    if (VIP.VipLevel >= 3)
                    {
                        totalCoin *= theReward[id].VIPPrizeMultiplier;
                        setGem *= theReward[id].VIPPrizeMultiplier;
                        setHero *= theReward[id].VIPPrizeMultiplier;
                    }
                }
                else if (theReward[id].VIPs == vipBonusType.vip4)
                {
                    if (VIP.VipLevel >= 4)
                    {
                        totalCoin *= theReward[id].VIPPrizeMultiplier;
                        setGem *= theReward[id].VIPPrizeMultiplier;
                        setHero *= theReward[id].VIPPrizeMultiplier;
                    }
                }
                else if (theReward[id].VIPs == vipBonusType.vip5)
                {
                    if (VIP.VipLevel >= 5)
                    {
                        totalCoin *= theReward[id].VIPPrizeMultiplier;
                        setGem *= theReward[id].VIPPrizeMultiplier;
                        setHero *= theReward[id].VIPPrizeMultiplier;
                    }
                }
                // Whether each item is granted depends on the configured base amount, not on the
                // scaled total.
                if (theReward[id].coin > 0)
                {
                    Inventory.AddCoins(totalCoin, false); //reward diadd dari sini
                }
                if (theReward[id].gems > 0)
                {
                    Inventory.AddGems(setGem, false); //reward diadd dari sini
                }
                if (!string.IsNullOrEmpty(theReward[id].heroCard))
                {
                    SaveData.AddCard(theReward[id].heroCard, CardType.Character, setHero); //reward diadd dari sini
                }
                // At most one chest is opened, chosen by the chest value, and any other value
                // opens none.
                if (theReward[id].chest == chestPrize.normal)
                {
                    ChestReward.GetCommonChest(); //membuka chest
                }
                if (theReward[id].chest == chestPrize.rare)
                {
                    ChestReward.GetRareChest(); //membuka chest
                }
                if (theReward[id].chest == chestPrize.epic)
                {
                    ChestReward.GetEpicChest(); //membuka chest
                }
                checkAvaliableReward(); //menset ulang tombol reward harian

                // Advances to the next day and wraps after the last one. With seven entries, a
                // claim at counter 6 sets the counter to 0.
                if (SaveData.dailyRewardCounter == (theReward.Count - 1)) //menset urutan tombol/ hari reward
                {
                    SaveData.dailyRewardCounter = 0;
                }
                else
                {
                    SaveData.dailyRewardCounter++;
                }

                // The full timestamp is saved, but DateChecker only compares its date part.
                SaveData.currentDailyDate = System.DateTime.Now; //save kapan terakhir reward kh diambil
                
                Data.SaveGameData(true);

                DailyRewardPanel.SetActive(false); //popup off

                Notif.ShowNotification("Reward Claimed", 3f);                
            }
        }
    }
}
