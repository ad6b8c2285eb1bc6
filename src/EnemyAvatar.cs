/*
 * Enemy avatar that plays its cards automatically. Initialize builds one cooldown entry per
 * character and spell card, fields a random tanker first when one exists, and queues the next
 * pick. On each unpaused frame, Update refills mana and runs NewSpawnLogic, which counts cooldowns
 * down and plays every ready card that mana covers. OldSpawnLogic holds a queue-driven alternative
 * that uses the queue flags and the spawn timeout. Characters appear through a randomly delayed
 * coroutine, while spells are placed directly.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Quanenex.Battle.BattleUI;

namespace Quanenex
{
    /// <summary>
    /// Per-card timer. Cooldown counts down in seconds, StartingCooldown is the value restored
    /// after the card is played, and ManaUsage is the cost checked against Mana.
    /// </summary>
    [System.Serializable]
    public class EnemyCooldown
    {
        public string ID;
        public float Cooldown = 0;
        public float StartingCooldown = 0;

        public CardType CardType;
        public float ManaUsage;
    }

    public class EnemyAvatar : Avatar
    {
        public List<EnemyCooldown> Cooldowns = new List<EnemyCooldown>();

        /// <summary>
        /// State for the queue-driven spawning. CharacterSpawnQueued and spawnSpell mark what is
        /// waiting, TankerSpawned routes the next pick through SpawnNextCharacterAfterTanker, and
        /// WaitForSpawnTimeout enables the CharacterSpawnTimeout countdown.
        /// </summary>
        bool CharacterSpawnQueued = false;
        bool TankerSpawned = false;
        bool WaitForSpawnTimeout = false;
        float CharacterSpawnTimeout;

        /// <summary>
        /// Cost and ID of the queued pick. A spell pick writes SPawnQueueSpellID instead of
        /// SpawnQueueCharacterID.
        /// </summary>
        public float SpawnQueueManaRequirement;
        public string SpawnQueueCharacterID;

        public string SPawnQueueSpellID;
        public bool spawnSpell = false;

        /// <summary>
        /// Does nothing until the battle is on, Initialize has finished and the game is unpaused.
        /// base.Update refills mana first, so a card can be played in the same frame its cost is
        /// reached.
        /// </summary>
        public override void Update()
        {
            if (!Battle.BattleOn)
                return;

            if (!Initialized) return;

            if (Battle.isPause)
            {
                return;
            }

            base.Update();

            NewSpawnLogic();
        }

        public void NewSpawnLogic()
        {
            if (!Initialized) return;
            // Counts each running cooldown down by frame time and clamps it at zero. Entries
            // already at zero are left alone.
            for (int i = 0; i < Cooldowns.Count; i++)
            {
                if (Cooldowns[i].Cooldown > 0)
                {
                    Cooldowns[i].Cooldown -= Time.deltaTime;
                    if (Cooldowns[i].Cooldown <= 0)
                    {
                        Cooldowns[i].Cooldown = 0;
                    }
                }
            }

            if (Cooldowns.Count > 0)
            {
                for (int i = 0; i < Cooldowns.Count; i++)
                {
                    // A card is played when it is ready and Mana strictly exceeds its cost, so
                    // with Mana 4 a card costing 4 waits. Several entries can fire in one frame,
                    // and because each spawn or spell deducts its cost at once, later entries in
                    // the loop see the reduced Mana.
                    if (Cooldowns[i].Cooldown <= 0 && Mana > Cooldowns[i].ManaUsage)
                    {
                        // The cooldown restarts before the call, and it restarts whether or not
                        // SpawnCharacter or ActivateSpell then succeeds.
                        Cooldowns[i].Cooldown = Cooldowns[i].StartingCooldown;
                        if (Cooldowns[i].CardType == CardType.Character)
                        {
                            SpawnCharacter(Cooldowns[i].ID);
                        }
                        else
                        {
                            ActivateSpell(Cooldowns[i].ID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queue-driven variant. A completed cooldown may play its card at once, and a queued
        /// character or spell is played once mana and its cooldown allow. The following pick is
        /// queued immediately, and after a tanker it comes from SpawnNextCharacterAfterTanker.
        /// </summary>
        public void OldSpawnLogic()
        {
            for (int i = 0; i < Cooldowns.Count; i++)
            {
                if (Cooldowns[i].Cooldown > 0)
                {
                    Cooldowns[i].Cooldown -= Time.deltaTime;
                    if (Cooldowns[i].Cooldown <= 0)
                    {
                        Cooldowns[i].Cooldown = 0;
                        OnCooldownCompleted(Cooldowns[i]);
                    }
                }
            }

            if (CharacterSpawnQueued && Mana >= SpawnQueueManaRequirement)
            {
                EnemyCooldown cooldown = Cooldowns.Find(c => c.ID == SpawnQueueCharacterID);
                if (cooldown.Cooldown <= 0)
                {
                    cooldown.Cooldown = cooldown.StartingCooldown;
                    CharacterSpawnQueued = false;
                    SpawnCharacter(SpawnQueueCharacterID);
                    CharacterSpawnTimeout = 0.5f;

                    if (TankerSpawned)
                    {
                        TankerSpawned = false;
                        SpawnNextCharacterAfterTanker();
                    }
                    else
                    {
                        SpawnNextCharacterQueue();
                    }
                }
            }

            if (spawnSpell && Mana >= SpawnQueueManaRequirement)
            {
                EnemyCooldown cooldown = Cooldowns.Find(c => c.ID == SPawnQueueSpellID);
                if (cooldown.Cooldown <= 0)
                {
                    // With no player characters on the field, the queued spell is not cast. A
                    // character is queued instead and the spell's cooldown is left unchanged.
                    if (Battle.InstantiatedPlayerCharacter.Count == 0)
                    {
                        SpawnNextCharacterQueue();
                    }
                    else
                    {
                        cooldown.Cooldown = cooldown.StartingCooldown;
                        spawnSpell = false;
                        ActivateSpell(SPawnQueueSpellID);
                        SpawnNextCharacterQueue();
                        CharacterSpawnTimeout = 0.5f;
                    }
                }
            }

            // The timeout only runs after spawnCharacter or ActivateSpell sets
            // WaitForSpawnTimeout. Reaching zero clears the flag and hands over to
            // OnCharacterSpawnTimeout.
            if (WaitForSpawnTimeout)
            {
                CharacterSpawnTimeout -= Time.deltaTime;
                if (CharacterSpawnTimeout <= 0)
                {
                    CharacterSpawnTimeout = 0;
                    WaitForSpawnTimeout = false;
                    OnCharacterSpawnTimeout();
                }
            }
        }

        void OnCharacterSpawnTimeout()
        {
            // Picks uniformly among entries that are ready and strictly cheaper than current Mana.
            // If there are none, the timer is set back to 0.5, but it only counts down again after
            // a later spawn or spell sets WaitForSpawnTimeout.
            List<EnemyCooldown> available = Cooldowns.FindAll(c => c.Cooldown <= 0 && c.ManaUsage < Mana);
            if (available == null || available.Count == 0)
            {
                CharacterSpawnTimeout = 0.5f;
                return;
            }

            EnemyCooldown randomSelected = available[Random.Range(0, available.Count)];

            if (randomSelected.CardType == CardType.Character)
            {
                SpawnCharacter(randomSelected.ID);
                if (TankerSpawned)
                {
                    TankerSpawned = false;
                    SpawnNextCharacterAfterTanker();
                }
                else
                {
                    SpawnNextCharacterQueue();
                }

                randomSelected.Cooldown = randomSelected.StartingCooldown;
                CharacterSpawnQueued = false;
                CharacterSpawnTimeout = 0.5f;
            }
            else
            {
                if (Battle.InstantiatedPlayerCharacter.Count == 0)
                {
                    SpawnNextCharacterQueue();
                    return;
                }
                randomSelected.Cooldown = randomSelected.StartingCooldown;
                spawnSpell = false;
                ActivateSpell(randomSelected.ID);
                SpawnNextCharacterQueue();
                CharacterSpawnTimeout = 0.5f;
            }
        }
        
        /// <summary>
        /// Called once, at the moment a cooldown reaches zero in OldSpawnLogic. If Mana is below
        /// the cost at that moment, nothing is played here.
        /// </summary>
        void OnCooldownCompleted(EnemyCooldown _cooldown)
        {
            if (_cooldown.CardType == CardType.Character)
            {
                if (Mana >= _cooldown.ManaUsage)
                {
                    _cooldown.Cooldown = _cooldown.StartingCooldown;
                    CharacterSpawnQueued = false;
                    SpawnCharacter(_cooldown.ID);
                    CharacterSpawnTimeout = 0.5f;

                    if (TankerSpawned)
                    {
                        TankerSpawned = false;

                        SpawnNextCharacterAfterTanker();
                    }
                    else
                    {
                        SpawnNextCharacterQueue();
                    }
                }
            }
            else
            {
                if (Mana >= _cooldown.ManaUsage)
                {
                    if (Battle.InstantiatedPlayerCharacter.Count == 0)
                    {
                        SpawnNextCharacterQueue();
                        return;
                    }
                    _cooldown.Cooldown = _cooldown.StartingCooldown;
                    spawnSpell = false;
                    ActivateSpell(_cooldown.ID);
                    SpawnNextCharacterQueue();
                    CharacterSpawnTimeout = 0.5f;
                }
            }
        }

        /// <summary>
        /// Rebuilds Cooldowns from scratch, one entry per character and then one per spell, all
        /// starting at zero so that every card is ready. Initialized is set last, so Update stays
        /// idle until the first spawn and the queued pick are done.
        /// </summary>
        public override void Initialize(List<BattleReadyCharacterData> _playerCharacterData = null, List<BattleReadySpellData> _playerCharacterSpell = null, float _health = 100)
        {
            base.Initialize(_playerCharacterData, _playerCharacterSpell, _health);
            Anim.gameObject.SetActive(true);

            WaitForSpawnTimeout = false;
            CharacterSpawnTimeout = 0.5f;

            Cooldowns = new List<EnemyCooldown>();
            for (int i = 0; i < PlayerCharacterData.Count; i++)
            {
                EnemyCooldown c = new EnemyCooldown();
                c.ID = PlayerCharacterData[i].CharacterData.ID;

                c.StartingCooldown = PlayerCharacterData[i].CharacterData.GetStats().GetCooldown(PlayerCharacterData[i].Level, true);
                c.Cooldown = 0f;
                c.CardType = CardType.Character;
                c.ManaUsage = PlayerCharacterData[i].CharacterData.GetStats().getManaUsage(true);

                Cooldowns.Add(c);
            }

            for (int i = 0; i < PlayerSpellData.Count; i++)
            {
                EnemyCooldown c = new EnemyCooldown();
                c.ID = PlayerSpellData[i].SpellData.ID;

                c.StartingCooldown = PlayerSpellData[i].SpellData.GetStats().GetCooldown(PlayerSpellData[i].Level, true);
                c.Cooldown = 0f;
                c.CardType = CardType.Spell;
                c.ManaUsage = PlayerSpellData[i].SpellData.GetStats().getManaUsage(true);

                Cooldowns.Add(c);
            }

            // When a tanker exists it is fielded first, and the next pick skips tankers. Otherwise
            // any character may be queued.
            if (SpawnFirstTanker())
            {
                SpawnNextCharacterAfterTanker();
            }
            else
            {
                SpawnNextCharacterQueue();
            }

            Initialized = true;
        }

        /// <summary>
        /// Tankers are found by exact runtime type TankerCharacter. One is chosen at random,
        /// spawned, and has its cooldown restarted. TankerSpawned then marks that the next pick
        /// should avoid tankers.
        /// </summary>
        public virtual bool SpawnFirstTanker()
        {
            bool success = false;
            var tankers = PlayerCharacterData.FindAll(t => t.CharacterData.GetType() == typeof(TankerCharacter));
            if (tankers.Count > 0)
            {
                int randomIndex = Random.Range(0, tankers.Count);
                SpawnCharacter(tankers[randomIndex].CharacterData.ID);
                EnemyCooldown enemyCooldown = Cooldowns.Find(c => c.ID == tankers[randomIndex].CharacterData.ID);
                enemyCooldown.Cooldown = enemyCooldown.StartingCooldown;
                success = true;
                TankerSpawned = true;
            }

            return success;
        }

        void SpawnNextCharacterAfterTanker()
        {
            // Random.value lies in [0, 1], so a spell is queued about 30 percent of the time.
            // Otherwise a random non-tanker character is queued, falling back to any character
            // when all of them are tankers.
            if (Random.value <= 0.3f)
            {
                SpawnNextSpellQueue();
            }
            else
            {
                var available = PlayerCharacterData.FindAll(t => t.CharacterData.GetType() != typeof(TankerCharacter));
                if (available.Count > 0)
                {
                    int randomIndex = Random.Range(0, available.Count);
                    SpawnQueueManaRequirement = available[randomIndex].CharacterData.GetStats().getManaUsage(true);
                    SpawnQueueCharacterID = available[randomIndex].CharacterData.ID;
                    CharacterSpawnQueued = true;
                }
                else
                {
                    SpawnNextCharacterQueue();
                }
            }
        }

        void SpawnNextCharacterQueue()
        {
            // Integer Random.Range excludes its upper bound, so with 4 characters the index is 0
            // to 3. Picking a tanker sets TankerSpawned, so the next pick goes through
            // SpawnNextCharacterAfterTanker.
            int randomIndex = Random.Range(0, PlayerCharacterData.Count);
            SpawnQueueManaRequirement = PlayerCharacterData[randomIndex].CharacterData.GetStats().getManaUsage(true);
            SpawnQueueCharacterID = PlayerCharacterData[randomIndex].CharacterData.ID;
            if (PlayerCharacterData[randomIndex].CharacterData.GetType() == typeof(TankerCharacter))
            {
                TankerSpawned = true;
            }
            CharacterSpawnQueued = true;
            spawnSpell = false;
        }

        void SpawnNextSpellQueue()
        {
            if (PlayerSpellData == null || PlayerSpellData.Count == 0)
            {
                SpawnNextCharacterQueue();
                return;
            }

            int randomIndex = Random.Range(0, PlayerSpellData.Count);
            SpawnQueueManaRequirement = PlayerSpellData[randomIndex].SpellData.GetStats().getManaUsage(true);
            SPawnQueueSpellID = PlayerSpellData[randomIndex].SpellData.ID;
            CharacterSpawnQueued = false;
            spawnSpell = true;
        }

        /// <summary>
        /// Mana is paid now, although the unit only appears after the coroutine's random delay.
        /// This override does not compare Mana with the cost; callers check that beforehand.
        /// </summary>
        public override bool SpawnCharacter(int _index)
        {            
            if (!Battle.BattleOn)
                return false;

            if (_index >= PlayerCharacterData.Count)
                return false;
            Mana -= PlayerCharacterData[_index].CharacterData.GetStats().getManaUsage(true);

            SpawnCharacterFunction = spawnCharacter(_index);
            StartCoroutine(SpawnCharacterFunction);
            return true;
        }

        IEnumerator SpawnCharacterFunction;

        IEnumerator spawnCharacter(int _index)
        {
            // Waits 0 to 2 seconds. If the battle ended in the meantime, no unit spawns and the
            // mana stays spent; otherwise the spawn timeout is armed and the summon animation is
            // triggered.
            yield return new WaitForSeconds(Random.value * 2);
            if (!Battle.BattleOn)
                yield break;
            WaitForSpawnTimeout = true;
            Anim.SetTrigger("summon");
            Battle.SpawnEnemyCharacter(PlayerCharacterData[_index].CharacterData.ID, PlayerCharacterData[_index].Level);
        }

        public override bool ActivateSpell(int _index)
        {
            if (_index >= PlayerSpellData.Count)
                return false;

            // Unlike SpawnCharacter, this method checks the spell's cost itself and fails without
            // spending Mana when it is short.
            if (Mana < PlayerSpellData[_index].SpellData.GetStats().getManaUsage(true))
                return false;

            WaitForSpawnTimeout = true;

            Mana -= PlayerSpellData[_index].SpellData.GetStats().getManaUsage(true);

            // The spell is placed at a fixed point, tagged Enemy and activated before Initialize
            // receives the card level.
            SpellBehavior spell = Battle.GetSpell(PlayerSpellData[_index].SpellData.ID);
            spell.transform.position = new Vector3(0, -2, 0);
            spell.Tag = "Enemy";
            spell.transform.gameObject.SetActive(true);
            spell.Initialize(PlayerSpellData[_index].Level);

            return true;
        }

        public override void RefreshHealthBar()
        {
            // Fill is the remaining fraction of health; for example, Health 25 of StartingHealth
            // 100 gives 0.25.
            Battle.BattleUI.EnemyHUD.CharacterHealthBar.fillAmount = Health / StartingHealth;
        }

        /// <summary>
        /// Called from TakeDamage once Health reaches zero or below, and marks the battle as won by
        /// the player.
        /// </summary>
        public override void SetDead()
        {
            Battle.PlayerWin = true;
        }
    }
}
