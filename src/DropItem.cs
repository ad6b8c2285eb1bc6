/*
 * Spawns tappable drop buttons for coins, gems and five battle buffs from a fixed pool of
 * dropItemObject slots, and applies the reward when one is tapped. Initialize copies the stage's
 * drop settings from Loading.BattleBridgeData and resets the coin and gem counters. ShowDropItem
 * rolls against chanceDrop, picks a type, and rolls again by recursion when that type is not
 * allowed. getButtonListener then claims a free slot, wires its click, sets its colour and icon,
 * places and shows it, and starts HideButton. A tap runs a reward method that swaps that coroutine
 * for disablethisButton, and either coroutine ends by deactivating the slot, which frees it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Quanenex
{

    /// <summary>
    /// One pooled drop slot. An active parent marks the slot as in use, and getButtonListener only
    /// picks slots whose parent is inactive in the hierarchy.
    /// </summary>
    [System.Serializable]
    public class dropItemObject {
        
        public GameObject parent;

        public Button theButton;

        public Animator anim;

        public Image icon;

        /// <summary>
        /// Holds the coroutine currently timing this slot's hiding, so a tap can stop the auto-hide
        /// before starting its own shorter one.
        /// </summary>
        [HideInInspector]
        public IEnumerator myProcess;
    }

    public class DropItem : BaseClass
    {
        [Header("Coin Color")]
        public Color coinColor;
        /// <summary>
        /// Filled from the stage data by Initialize, and any value set before then is overwritten.
        /// </summary>
        [HideInInspector]
        public bool DropCoin = false;
        [HideInInspector]
        public int CoinMin = 0;
        [HideInInspector]
        public int CoinMax = 0;
        [HideInInspector]
        public int CoinShow = 0;
        /// <summary>
        /// Counts coins shown since the last Initialize. ShowDropItem allows coins only while this
        /// stays below CoinShow, so CoinShow 3 permits at most three coin drops until Initialize
        /// runs again.
        /// </summary>
        private int coinShowed = 0;

        [Header("Gem Color")]
        public Color gemColor;
        [HideInInspector]
        public bool DropGem = false;
        [HideInInspector]
        public int GemMin = 0;
        [HideInInspector]
        public int GemMax = 0;
        [HideInInspector]
        public int GemShow = 0;
        private int gemShowed = 0;

        /// <summary>
        /// Each colour and sprite below is applied in getButtonListener for one buff drop id from 2
        /// to 6.
        /// </summary>
        [Header("Bufff Display")]
        public Color HealTemenColor;
        public Color IncreaseDamageTemenColor;
        public Color DecreaseDamageMusuhColor;
        public Color SlowDownMusuhColor;
        public Color StunMusuhColor;
        [Header("Icon")]
        public Sprite coinImage;
        public Sprite gemImage;

        public Sprite BuffHealImage;
        public Sprite BuffIncreaseDamageImage;
        public Sprite BuffStunEnemiesImage;
        public Sprite BuffReduceDamageEnemiesImage;
        public Sprite BuffSlowDownEnemiesImage;

        /// <summary>
        /// The buff flags have no counter, so an enabled buff can drop any number of times.
        /// </summary>
        [HideInInspector]
        public bool DropBuffHeal = false;
        [HideInInspector]
        public bool DropBuffIncreaseDamage = false;
        [HideInInspector]
        public bool DropBuffStunEnemies = false;
        [HideInInspector]
        public bool DropBuffReduceDamageEnemies = false;
        [HideInInspector]
        public bool DropBuffSlowDownMove = false;

        /// <summary>
        /// Seconds an untapped drop stays before HideButton triggers "reset". The slot is freed 1.5
        /// s later, so the default 5 keeps a slot busy for 6.5 s.
        /// </summary>
        [Header("Timer")]
        public float delayToDestroy = 5;

        /// <summary>
        /// Seconds between a tap and the "reset" trigger. With the default 1.5 and the fixed 1.5 s
        /// wait after it, a tapped slot frees 3 s after the tap.
        /// </summary>
        public float delayClickDestroy = 1.5f;

        [Range(0, 1)]
        public float chanceDrop = .3f;

        /// <summary>
        /// The pool size caps how many drops can be on screen at once. When every slot is active,
        /// getButtonListener finds none and that drop is lost.
        /// </summary>
        public List<dropItemObject> DropItems = new List<dropItemObject>();

        /// <summary>
        /// Must run before ShowDropItem reads the limits, and Start calls it. Calling it again
        /// resets the coin and gem counts to zero.
        /// </summary>
        public void Initialize()
        {
            coinShowed = 0;
            gemShowed = 0;
            // Every value comes from the stage data, so Loading.BattleBridgeData must be filled
            // before Start.
            DropCoin = Loading.BattleBridgeData.BattleStageData.DropCoin;
            CoinMin = Loading.BattleBridgeData.BattleStageData.CoinMin;
            CoinMax = Loading.BattleBridgeData.BattleStageData.CoinMax;
            CoinShow = Loading.BattleBridgeData.BattleStageData.CoinShow;
            DropGem = Loading.BattleBridgeData.BattleStageData.DropGem;
            GemMin = Loading.BattleBridgeData.BattleStageData.GemMin;
            GemMax = Loading.BattleBridgeData.BattleStageData.GemMax;
            GemShow = Loading.BattleBridgeData.BattleStageData.GemShow;
            DropBuffHeal = Loading.BattleBridgeData.BattleStageData.DropBuffHeal;
            DropBuffIncreaseDamage = Loading.BattleBridgeData.BattleStageData.DropBuffIncreaseDamage;
            DropBuffStunEnemies = Loading.BattleBridgeData.BattleStageData.DropBuffStunEnemies;
            DropBuffReduceDamageEnemies = Loading.BattleBridgeData.BattleStageData.DropBuffReduceDamageEnemies;
            DropBuffSlowDownMove = Loading.BattleBridgeData.BattleStageData.DropBuffSlowDownMove;
        }

        void Start() {
            Initialize();
        }

        /// <summary>
        /// A failed roll shows nothing, and so does any roll once no type may still drop.
        /// </summary>
        public void ShowDropItem(Vector2 DropPosition) {
            // kemungkinan drop 30%
            float ran = UnityEngine.Random.value;
            // With the default chanceDrop of .3, a drop happens when Random.value is 0.3 or lower,
            // about 30% of calls.
            // Rolls only while some type can still drop, so a chanceDrop of 1 cannot recurse forever.
            if (ran <= chanceDrop && (coinShowed < CoinShow || gemShowed < GemShow || DropBuffHeal || DropBuffIncreaseDamage
                || DropBuffStunEnemies || DropBuffReduceDamageEnemies || DropBuffSlowDownMove)) {
                // id item drop
                int id = UnityEngine.Random.Range(0, 7);

                // Random.Range on ints excludes 7, so id runs from 0 to 6: 0 is coin, 1 is gem and
                // 2 to 6 are the buffs, as getButtonListener expects. Example: with chanceDrop 1
                // and only gems still allowed, each level picks id 1 with probability 1/7, so
                // about seven calls deep on average.
                if (id == 0)
                {
                    if (coinShowed < CoinShow)
                    {
                        // Counted only when a pooled button is free to show it.
                        if (DropItems.Exists(o => !o.parent.activeInHierarchy)) coinShowed++;
                        getButtonListener(DropPosition, 0);
                    }
                    else
                    {
                        // Recurses with a fresh chance roll, so a rejected type can still produce
                        // another drop at a lower overall rate.
                        ShowDropItem(DropPosition);
                    }
                }
                else if (id == 1)
                {
                    // Gems follow the coin rule and are counted only when a free slot exists to
                    // show them.
                    if (gemShowed < GemShow)
                    {
                        if (DropItems.Exists(o => !o.parent.activeInHierarchy)) gemShowed++;
                        getButtonListener(DropPosition, 1);
                    }
                    else
                    {
                        ShowDropItem(DropPosition);
                    }
                }
                else if (id == 2)
                {
                    if (DropBuffHeal)
                    {
                        getButtonListener(DropPosition, 2);
                    }
                    else
                    {
                        ShowDropItem(DropPosition);
                    }
                }
                else if (id == 3)
                {
                    if (DropBuffIncreaseDamage)
                    {
                        getButtonListener(DropPosition, 3);
                    }
                    else
                    {
                        ShowDropItem(DropPosition);
                    }
                }
                else if (id == 4)
                {
                    if (DropBuffStunEnemies)
                    {
                        getButtonListener(DropPosition, 4);
                    }
                    else
                    {
                        ShowDropItem(DropPosition);
                    }
                }
                else if (id == 5)
                {
                    if (DropBuffReduceDamageEnemies)
                    {
                        getButtonListener(DropPosition, 5);
                    }
                    else
                    {
                        ShowDropItem(DropPosition);
                    }
                }
                else if (id == 6)
                {
                    if (DropBuffSlowDownMove)
                    {
                        getButtonListener(DropPosition, 6);
                    }
                    else
                    {
                        ShowDropItem(DropPosition);
                    }
                }
                else
                {
                    ShowDropItem(DropPosition);
                }
            }
        }

        /// <summary>
        /// Claims the first slot whose parent is inactive, and if there is none the loop ends
        /// without showing anything.
        /// </summary>
        public void getButtonListener(Vector2 pos, int id)
        {
            // The click lambdas capture index and the loop variable i as variables, not values.
            // They still point at the claimed slot because break leaves the loop before i changes,
            // and each call gets fresh ones.
            int index = 0;

            for (int i = 0; i < DropItems.Count; i++)
            {
                index = i;

                // cek apakah object ini udah aktif apa belum
                if (!DropItems[i].parent.activeInHierarchy)
                {
                    // cek id item nya coin atau gem

                    if (id == 0)
                    {
                        // tambahin listener untuk click button nya
                        DropItems[i].theButton.onClick.RemoveAllListeners();
                        // Each branch clears the slot's earlier listeners first, because the slot
                        // is reused and an old reward listener would otherwise fire as well.
                        DropItems[i].theButton.onClick.AddListener(() => { addCoin(DropItems[i].theButton, DropItems[i].parent, index); });
                        
                        // ubah warna text
                        DropItems[i].theButton.GetComponentInChildren<Text>().color = coinColor;

                        // ubah icon nya
                        DropItems[i].icon.sprite = coinImage;
                    }
                    else if (id == 1)
                    {
                        // tambahin listener untuk click button nya
                        DropItems[i].theButton.onClick.RemoveAllListeners();
                        DropItems[i].theButton.onClick.AddListener(() => { addGem(DropItems[i].theButton, DropItems[i].parent, index); });
                        
                        // ubah warna text
                        DropItems[i].theButton.GetComponentInChildren<Text>().color = gemColor;

                        // ubah icon nya
                        DropItems[i].icon.sprite = gemImage;
                    }
                    else if (id == 2)
                    {
                        // tambahin listener untuk click button nya
                        DropItems[i].theButton.onClick.RemoveAllListeners();
                        DropItems[i].theButton.onClick.AddListener(() => { GiveTeamHealth(DropItems[i].theButton, DropItems[i].parent, index); });

                        // ubah warna text
                        DropItems[i].theButton.GetComponentInChildren<Text>().color = HealTemenColor;

                        // ubah icon nya
                        DropItems[i].icon.sprite = BuffHealImage;                        
                    }
                    else if (id == 3)
                    {
                        // tambahin listener untuk click button nya
                        DropItems[i].theButton.onClick.RemoveAllListeners();
                        DropItems[i].theButton.onClick.AddListener(() => { IncreaseTeamDamage(DropItems[i].theButton, DropItems[i].parent, index); });
                        // ubah warna text
                        DropItems[i].theButton.GetComponentInChildren<Text>().color = IncreaseDamageTemenColor;
                        // ubah icon nya
                        DropItems[i].icon.sprite = BuffIncreaseDamageImage;
                    }
                    else if (id == 4)
                    {
                        // tambahin listener untuk click button nya
                        DropItems[i].theButton.onClick.RemoveAllListeners();
                        DropItems[i].theButton.onClick.AddListener(() => { StunEnemy(DropItems[i].theButton, DropItems[i].parent, index); });
                        // ubah warna text
                        DropItems[i].theButton.GetComponentInChildren<Text>().color = StunMusuhColor;
                        // ubah icon nya
                        DropItems[i].icon.sprite = BuffStunEnemiesImage;
                    }
                    else if (id == 5)
                    {
                        // tambahin listener untuk click button nya
                        DropItems[i].theButton.onClick.RemoveAllListeners();
                        DropItems[i].theButton.onClick.AddListener(() => { DecreaseEnemyDamage(DropItems[i].theButton, DropItems[i].parent, index); });
                        // ubah warna text
                        DropItems[i].theButton.GetComponentInChildren<Text>().color = DecreaseDamageMusuhColor;
                        // ubah icon nya
                        DropItems[i].icon.sprite = BuffReduceDamageEnemiesImage;
                    }
                    else if (id == 6)
                    {
                        // tambahin listener untuk click button nya
                        DropItems[i].theButton.onClick.RemoveAllListeners();
                        DropItems[i].theButton.onClick.AddListener(() => { SlowDownenemy(DropItems[i].theButton, DropItems[i].parent, index); });
                        // ubah warna text
                        DropItems[i].theButton.GetComponentInChildren<Text>().color = SlowDownMusuhColor;
                        // ubah icon nya
                        DropItems[i].icon.sprite = BuffSlowDownEnemiesImage;
                    }

                    // One claim a drop: the button is off from its tap until the slot is shown again.
                    DropItems[i].theButton.interactable = true;
                    // This listener is added alongside the reward listener, and nothing clears
                    // either one in between, so a single tap both grants the reward and disables
                    // the button.
                    DropItems[i].theButton.onClick.AddListener(() => { DropItems[index].theButton.interactable = false; });

                    // ubah position nya
                    DropItems[i].parent.transform.position = pos;

                    // tampilin si button nya
                    DropItems[i].parent.SetActive(true);

                    // play animasi interface nya
                    DropItems[i].anim.SetTrigger("show");

                    // start process hide otomatis
                    DropItems[i].myProcess = HideButton(DropItems[i].theButton, delayToDestroy, DropItems[i].parent, index);
                    // The coroutine is kept in myProcess so the reward methods can StopCoroutine
                    // this exact instance.
                    StartCoroutine(DropItems[i].myProcess);

                    // matikan for loop nya
                    break;
                }
            }
        }

        /// <summary>
        /// Random.Range on ints excludes the maximum: CoinMin 10 and CoinMax 20 give 10 to 19, and
        /// equal bounds always give that value. The amount goes to Inventory and shows on the
        /// button as "+n".
        /// </summary>
        public void addCoin(Button but, GameObject parent, int index) {
            int howmuch = UnityEngine.Random.Range(CoinMin, CoinMax);

            Inventory.AddCoins(howmuch, true);

            but.GetComponentInChildren<Text>().text = "+" + howmuch.ToString();
            // Copies the button's current position onto both the slot and the button, so they
            // share one point before "clicked" plays.
            Vector2 pos = but.transform.position;
            parent.transform.position = pos;
            but.transform.position = pos;
            DropItems[index].anim.SetTrigger("clicked");
            // Stops this slot's auto-hide so HideButton cannot trigger "reset" or deactivate the
            // slot on its own timer. disablethisButton then takes over with the tap delay.
            StopCoroutine(DropItems[index].myProcess);
            DropItems[index].myProcess = disablethisButton(parent, but, index);
            StartCoroutine(DropItems[index].myProcess);

        }

        public void addGem(Button but, GameObject parent, int index)
        {
            // The same range rule as coins applies: GemMin 1 and GemMax 4 give 1, 2 or 3 gems.
            int howmuch = UnityEngine.Random.Range(GemMin, GemMax);

            Inventory.AddGems(howmuch, true);

            but.GetComponentInChildren<Text>().text = "+" + howmuch.ToString();
            Vector2 pos = but.transform.position;
            parent.transform.position = pos;
            but.transform.position = pos;
            DropItems[index].anim.SetTrigger("clicked");
            StopCoroutine(DropItems[index].myProcess);
            DropItems[index].myProcess = disablethisButton(parent, but, index);
            StartCoroutine(DropItems[index].myProcess);
        }

        public void StunEnemy(Button but, GameObject parent, int index)
        {
            // Affects only the enemies in InstantiatedEnemyCharacter at tap time, and enemies
            // spawned later are not stunned.
            for(int i = 0; i < Battle.InstantiatedEnemyCharacter.Count; i++)
            {
                Battle.InstantiatedEnemyCharacter[i].setStun(1);
            }

            but.GetComponentInChildren<Text>().text = "ENEMY STUNNED" ;
            Vector2 pos = but.transform.position;
            parent.transform.position = pos;
            but.transform.position = pos;
            DropItems[index].anim.SetTrigger("clicked");
            StopCoroutine(DropItems[index].myProcess);
            DropItems[index].myProcess = disablethisButton(parent, but, index);
            StartCoroutine(DropItems[index].myProcess);
        }

        public void SlowDownenemy(Button but, GameObject parent, int index)
        {
            for (int i = 0; i < Battle.InstantiatedEnemyCharacter.Count; i++)
            {
                // A new SlowParameter with timer 4 and percentage 0.5 is built for each enemy, so
                // no two enemies share one object.
                SlowParameter param = new SlowParameter()
                { 
                    timer = 4,
                    percentage = .5f,
                };

                Battle.InstantiatedEnemyCharacter[i].setSlowDown(param);
            }

            but.GetComponentInChildren<Text>().text = "ENEMY SLOWED";
            Vector2 pos = but.transform.position;
            parent.transform.position = pos;
            but.transform.position = pos;
            DropItems[index].anim.SetTrigger("clicked");
            StopCoroutine(DropItems[index].myProcess);
            DropItems[index].myProcess = disablethisButton(parent, but, index);
            StartCoroutine(DropItems[index].myProcess);
        }

        public void IncreaseTeamDamage(Button but, GameObject parent, int index)
        {
            for (int i = 0; i < Battle.InstantiatedPlayerCharacter.Count; i++)
            {
                  // Uses the same arguments as DecreaseEnemyDamage except the last flag, which is
                  // true here for the player side.
                  Battle.InstantiatedPlayerCharacter[i].setDamageModifier(5, .25f, true);
            }

            but.GetComponentInChildren<Text>().text = "TEAM DAMAGE INCREASED";
            Vector2 pos = but.transform.position;
            parent.transform.position = pos;
            but.transform.position = pos;
            DropItems[index].anim.SetTrigger("clicked");
            StopCoroutine(DropItems[index].myProcess);
            DropItems[index].myProcess = disablethisButton(parent, but, index);
            StartCoroutine(DropItems[index].myProcess);
        }

        public void DecreaseEnemyDamage(Button but, GameObject parent, int index)
        {
            for (int i = 0; i < Battle.InstantiatedEnemyCharacter.Count; i++)
            {
                Battle.InstantiatedEnemyCharacter[i].setDamageModifier(5, .25f, false);
            }

            but.GetComponentInChildren<Text>().text = "ENEMY DAMAGE REDUCED";
            Vector2 pos = but.transform.position;
            parent.transform.position = pos;
            but.transform.position = pos;
            DropItems[index].anim.SetTrigger("clicked");
            StopCoroutine(DropItems[index].myProcess);
            DropItems[index].myProcess = disablethisButton(parent, but, index);
            StartCoroutine(DropItems[index].myProcess);
        }

        public void GiveTeamHealth(Button but, GameObject parent, int index)
        {
            for (int i = 0; i < Battle.InstantiatedPlayerCharacter.Count; i++)
            {
                // The amount is a quarter of each character's StartingHealth, not of current
                // health: StartingHealth 200 gives 50 passed to setHealth.
                float healVal = Battle.InstantiatedPlayerCharacter[i].StartingHealth * .25f;

                    Battle.InstantiatedPlayerCharacter[i].setHealth(healVal);

            }

            but.GetComponentInChildren<Text>().text = "25% TEAM HEALTH INCREASED";
            Vector2 pos = but.transform.position;
            parent.transform.position = pos;
            but.transform.position = pos;
            DropItems[index].anim.SetTrigger("clicked");
            StopCoroutine(DropItems[index].myProcess);
            DropItems[index].myProcess = disablethisButton(parent, but, index);
            StartCoroutine(DropItems[index].myProcess);
        }

        /// <summary>
        /// Auto-hide for an untapped drop: after duration seconds it triggers "reset", waits a
        /// fixed 1.5 s, then deactivates the slot. The slot stays claimed for that whole time.
        /// </summary>
        IEnumerator HideButton(Button theButton, float duration, GameObject parent, int index)
        {
            yield return new WaitForSeconds(duration);

            DropItems[index].anim.SetTrigger("reset");

            yield return new WaitForSeconds(1.5f);

            parent.SetActive(false);

            StopCoroutine(DropItems[index].myProcess);
        }

        /// <summary>
        /// Runs the same hide sequence as HideButton, started by a tap, with delayClickDestroy in
        /// place of the drop's lifetime.
        /// </summary>
        IEnumerator disablethisButton(GameObject parent, Button but, int index)
        {
            yield return new WaitForSeconds(delayClickDestroy);
            DropItems[index].anim.SetTrigger("reset");

            yield return new WaitForSeconds(1.5f);

            // Deactivating the parent is what releases the slot. Until then getButtonListener
            // cannot reuse it, even though the button is already disabled.
            parent.SetActive(false);

            StopCoroutine(DropItems[index].myProcess);
        }
    }
}
