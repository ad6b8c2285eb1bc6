/*
 * Runs the player's side of a battle on top of Avatar. It keeps per-card cooldown lists sized from
 * the battle data and checks mana before spawning characters or arming spells. Update counts
 * cooldowns down only while the battle runs and is not paused. ActivateSpell charges mana and
 * cooldown at once and marks the spell as pending; CancelSpell refunds both. SetDead ends the
 * battle with false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
    /// <summary>
    /// The player's side: cards are played from the battle UI, each with its mana cost and
    /// cooldown, and a spell waits for a touch on the field.
    /// </summary>
    public class PlayerAvatar : Avatar
    {
        [HideInInspector]
        public List<float> CharacterCooldowns = new List<float>();
        [HideInInspector]
        public List<float> SpellCooldowns = new List<float>();

        /// <summary>
        /// Index of the spell waiting for a touch, or -1.
        /// </summary>
        [HideInInspector]
        public int PendingSpell = -1;

        public override void Initialize(List<BattleReadyCharacterData> _playerCharacterData = null, List<BattleReadySpellData> _playerSpellData = null, float _health = 100)
        {
            base.Initialize(_playerCharacterData, _playerSpellData, _health);

            // Both lists start at zero, one entry per card, so every card is ready at once. They
            // are rebuilt here because the card checks index them by card index.
            CharacterCooldowns = new List<float>(new float[PlayerCharacterData.Count]);
            SpellCooldowns = new List<float>(new float[PlayerSpellData.Count]);
            PendingSpell = -1;

            // Update does nothing until this flag is set.
            Initialized = true;
        }

        public override void Update()
        {
            if (!Battle.BattleOn || !Initialized || Battle.isPause)
                return;

            base.Update();

            for (int i = 0; i < CharacterCooldowns.Count; i++)
                CharacterCooldowns[i] = CharacterCooldowns[i] > Time.deltaTime ? CharacterCooldowns[i] - Time.deltaTime : 0;
            for (int i = 0; i < SpellCooldowns.Count; i++)
                SpellCooldowns[i] = SpellCooldowns[i] > Time.deltaTime ? SpellCooldowns[i] - Time.deltaTime : 0;
        }

        #region Cards
        public bool CanSpawnCharacter(int _index)
        {
            // The index is checked before the cooldown list and the card data are read, so an
            // index past the last card returns false instead of throwing.
            return Battle.BattleOn && _index < PlayerCharacterData.Count && CharacterCooldowns[_index] <= 0
                && Mana >= PlayerCharacterData[_index].CharacterData.GetStats().getManaUsage(false);
        }

        public bool CanActivateSpell(int _index)
        {
            // Only one spell can wait at a time. While PendingSpell is 0 or more, every spell
            // reports false.
            return Battle.BattleOn && PendingSpell < 0 && _index < PlayerSpellData.Count && SpellCooldowns[_index] <= 0
                && Mana >= PlayerSpellData[_index].SpellData.GetStats().getManaUsage(false);
        }

        public override bool SpawnCharacter(int _index)
        {
            if (!CanSpawnCharacter(_index))
                return false;

            BattleReadyCharacterData _data = PlayerCharacterData[_index];
            Mana -= _data.CharacterData.GetStats().getManaUsage(false);
            // The cooldown depends on the card's level and starts counting down from the next
            // Update.
            CharacterCooldowns[_index] = _data.CharacterData.GetStats().GetCooldown(_data.Level, false);

            Anim.SetTrigger("summon");
            Battle.SpawnPlayerCharacter(_data.CharacterData.ID, _data.Level);
            return true;
        }

        /// <summary>
        /// The spell is parked off the field, so it gathers no targets until a touch places it.
        /// </summary>
        public override bool ActivateSpell(int _index)
        {
            if (!CanActivateSpell(_index))
                return false;

            BattleReadySpellData _data = PlayerSpellData[_index];
            SpellBehavior _spell = Battle.GetSpell(_data.SpellData.ID);
            // A missing spell object leaves mana, cooldown and PendingSpell untouched.
            if (_spell == null)
                return false;

            Mana -= _data.SpellData.GetStats().getManaUsage(false);
            SpellCooldowns[_index] = _data.SpellData.GetStats().GetCooldown(_data.Level, false);
            PendingSpell = _index;

            _spell.transform.position = new Vector3(0, 100, 0);
            _spell.Tag = "Player";
            _spell.gameObject.SetActive(true);
            _spell.Initialize(_data.Level);
            Battle.BattleUI.ShowCastHint();

            return true;
        }

        /// <summary>
        /// Gives back the mana and the cooldown of the waiting spell and takes it off the field.
        /// </summary>
        public void CancelSpell()
        {
            if (PendingSpell < 0)
                return;

            BattleReadySpellData _data = PlayerSpellData[PendingSpell];
            // This refunds exactly the cost ActivateSpell took, through the same
            // getManaUsage(false).
            Mana += _data.SpellData.GetStats().getManaUsage(false);
            // The cooldown is cleared to 0 rather than restored, so the card is ready at once.
            SpellCooldowns[PendingSpell] = 0;
            Battle.GetSpell(_data.SpellData.ID).CancelSpell();
        }
        #endregion Cards

        public override void RefreshHealthBar()
        {
            // The fill runs from 0 to 1 as Health over StartingHealth, so 50 of 100 fills half the
            // bar.
            Battle.BattleUI.PlayerHealthBar.fillAmount = Health / StartingHealth;
        }

        public override void SetDead()
        {
            Battle.EndBattle(false);
        }
    }
}
