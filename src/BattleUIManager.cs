/*
 * Binds the battle screen's card buttons to the player avatar's deck. Initialize fills the slots
 * with characters and then spells, each button calling SpawnCharacter or ActivateSpell with its
 * index, and hides the slots left over. Update then redraws the mana bar, each cooldown bar and
 * each button's interactable state from the avatar every frame, once the avatar reports
 * Initialized. ShowCastHint shows the hint, and SpellLaunched or SpellCanceled hide it and reset
 * the avatar's PendingSpell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
    /// <summary>
    /// One card of the player's deck on the battle screen.
    /// </summary>
    [Serializable]
    public class BattleCardButton
    {
        public Button Button;
        public Image Icon;
        public Text Name;
        public Text ManaUsage;
        public Image CooldownBar;

        [HideInInspector] public bool IsSpell;
        /// <summary>
        /// Index is the position within the avatar's character list or spell list, not the slot
        /// number, so the first spell card has Index 0 even when it sits in slot 3.
        /// </summary>
        [HideInInspector] public int Index;
        /// <summary>
        /// The card's full cooldown at its level, used as the divisor of the cooldown bar.
        /// </summary>
        [HideInInspector] public float StartingCooldown;
    }

    /// <summary>
    /// The battle screen: the player's cards (characters first, then spells), mana, both health
    /// bars and the hint shown while a spell waits for a touch.
    /// </summary>
    public class BattleUIManager : BaseClass
    {
        [Header("Player")]
        public Image PlayerHealthBar;
        public Image ManaBar;
        public List<BattleCardButton> Cards = new List<BattleCardButton>();

        [Header("Spell")]
        public GameObject CastHint;
        public Button CancelSpellButton;

        [Header("Enemy")]
        public EnemyHUD EnemyHUD;

        /// <summary>
        /// Called once the player's avatar holds its deck; cards beyond the deck are hidden.
        /// </summary>
        public void Initialize()
        {
            PlayerAvatar _player = Battle.PlayerAvatar;
            // _slot carries on across both loops, so spells take the slots after the characters:
            // with 3 characters, 2 spells and 6 cards, slots 0-2 are characters, 3-4 are spells
            // and slot 5 is hidden.
            int _slot = 0;

            for (int i = 0; i < _player.PlayerCharacterData.Count && _slot < Cards.Count; i++, _slot++)
            {
                BattleReadyCharacterData _data = _player.PlayerCharacterData[i];
                CharacterStats _stats = _data.CharacterData.GetStats();
                SetCard(Cards[_slot], false, i, _data.CharacterData.ID, _stats.GetIcon(_data.Level), _stats.getManaUsage(false), _stats.GetCooldown(_data.Level, false));
            }

            for (int i = 0; i < _player.PlayerSpellData.Count && _slot < Cards.Count; i++, _slot++)
            {
                BattleReadySpellData _data = _player.PlayerSpellData[i];
                SpellStats _stats = _data.SpellData.GetStats();
                SetCard(Cards[_slot], true, i, _data.SpellData.ID, _stats.Icon, _stats.getManaUsage(false), _stats.GetCooldown(_data.Level, false));
            }

            for (; _slot < Cards.Count; _slot++)
                Cards[_slot].Button.gameObject.SetActive(false);

            CastHint.SetActive(false);
            // Clearing the listeners first keeps a repeated Initialize from stacking handlers on
            // the button.
            CancelSpellButton.onClick.RemoveAllListeners();
            CancelSpellButton.onClick.AddListener(() => { Battle.PlayerAvatar.CancelSpell(); });
        }

        void SetCard(BattleCardButton _card, bool _isSpell, int _index, string _id, Sprite _icon, float _manaUsage, float _cooldown)
        {
            _card.IsSpell = _isSpell;
            _card.Index = _index;
            _card.StartingCooldown = _cooldown;
            _card.Icon.sprite = _icon;
            _card.Name.text = _id;
            _card.ManaUsage.text = _manaUsage.ToString();
            _card.Button.gameObject.SetActive(true);

            // Listeners are cleared here for the same reason. _index is a parameter, so each
            // lambda captures the value from its own call.
            _card.Button.onClick.RemoveAllListeners();
            if (_isSpell)
                _card.Button.onClick.AddListener(() => { Battle.PlayerAvatar.ActivateSpell(_index); });
            else
                _card.Button.onClick.AddListener(() => { Battle.PlayerAvatar.SpawnCharacter(_index); });
        }

        /// <summary>
        /// A card is pressable while the battle is on, its cooldown is over and the mana covers
        /// it; spells also wait for the previous spell to be cast or canceled.
        /// </summary>
        void Update()
        {
            PlayerAvatar _player = Battle.PlayerAvatar;
            if (!_player.Initialized)
                return;

            ManaBar.fillAmount = _player.Mana / Avatar.MaxMana;

            for (int i = 0; i < Cards.Count; i++)
            {
                BattleCardButton _card = Cards[i];
                // Hidden slots are skipped, because their Index was set by no card and could point
                // past the avatar's cooldown lists.
                if (!_card.Button.gameObject.activeSelf)
                    continue;

                float _cooldown = _card.IsSpell ? _player.SpellCooldowns[_card.Index] : _player.CharacterCooldowns[_card.Index];
                // For example, 2.5 seconds left of a 10-second cooldown fills a quarter of the
                // bar. A zero StartingCooldown gives an empty bar instead of dividing by zero.
                _card.CooldownBar.fillAmount = _card.StartingCooldown > 0 ? _cooldown / _card.StartingCooldown : 0;
                _card.Button.interactable = _card.IsSpell ? _player.CanActivateSpell(_card.Index) : _player.CanSpawnCharacter(_card.Index);
            }
        }

        #region Spell
        public void ShowCastHint()
        {
            CastHint.SetActive(true);
        }

        public void SpellLaunched()
        {
            FreeSpellCard();
        }

        public void SpellCanceled()
        {
            FreeSpellCard();
        }

        /// <summary>
        /// Launch and cancel share this step, so both leave the same state: the hint is hidden and
        /// PendingSpell is -1.
        /// </summary>
        void FreeSpellCard()
        {
            CastHint.SetActive(false);
            Battle.PlayerAvatar.PendingSpell = -1;
        }
        #endregion Spell
    }
}
