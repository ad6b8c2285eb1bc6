/*
 * Base battle participant that holds mana, health, the card lists it can field and an animator.
 * Initialize sets health and fills mana, Update refills mana while the battle is unpaused, and
 * TakeDamage lowers health, shows a hit number and calls SetDead at zero. ID-based spawn and spell
 * calls find an index and hand it to virtual overloads that subclasses supply.
 */
using System.Collections.Generic;
using UnityEngine;
using Quanenex.Battle.BattleUI;

namespace Quanenex
{
    [System.Serializable]
    public class BattleReadyCharacterData
    {
        public BasicBehaviour CharacterData;
        public int Level = 1;
    }

    [System.Serializable]
    public class BattleReadySpellData
    {
        public SpellBehavior SpellData;
        public int Level = 1;
    }

    /// <summary>
    /// Avatar adalah objek yang mengontrol bagian bagian pemain
    /// </summary>
    public class Avatar : BaseClass
    {
        #region Inheritance Stuff
        [Header("Test")]
        public int TestingCharacterIndex = 0;

        [Header("Values")]
        public const int MaxMana = 10;
        public float Mana = 0;
        public float ManaFillSpeed;
        
        public float Health = 0;
        [HideInInspector]
        public float StartingHealth;

        public bool Initialized = false;

        [Header("Objects")]
        public Animator Anim;

        public List<BattleReadyCharacterData> PlayerCharacterData;

        public List<BattleReadySpellData> PlayerSpellData;

        public float HitTextHeigh = 2f;

        /// <summary>
        /// Null arguments keep the lists set in the inspector. Mana starts full at MaxMana rather
        /// than at zero, and the health bar is refreshed once health is set.
        /// </summary>
        public virtual void Initialize(List<BattleReadyCharacterData> _playerCharacterData = null, List<BattleReadySpellData> _playerSpellData = null, float _health = 100f)
        {
            if (_playerCharacterData != null)
                PlayerCharacterData = _playerCharacterData;
            if (_playerSpellData != null)
                PlayerSpellData = _playerSpellData;

            StartingHealth = _health;
            Health = StartingHealth;

            Mana = MaxMana;
            RefreshHealthBar();
        }

        public virtual void OnInitialized()
        {

        }

        /// <summary>
        /// Finds the first entry whose card ID matches and passes its index to the virtual
        /// overload. An unknown ID returns false without calling it.
        /// </summary>
        public bool SpawnCharacter(string _id)
        {
            bool success = false;
            if (PlayerCharacterData.Exists(p => p.CharacterData.ID == _id))
            {
                int index = PlayerCharacterData.FindIndex(p => p.CharacterData.ID == _id);
                success = SpawnCharacter(index);
            }

            return success;
        }

        /// <summary>
        /// The base version fields nothing and reports failure, so subclasses must supply the
        /// spawn.
        /// </summary>
        public virtual bool SpawnCharacter(int _index)
        {
            return false;
        }

        public bool ActivateSpell(string _id)
        {
            bool success = false;
            if (PlayerSpellData.Exists(p => p.SpellData.ID == _id))
            {
                int index = PlayerSpellData.FindIndex(p => p.SpellData.ID == _id);
                success = ActivateSpell(index);
            }

            return success;
        }

        public virtual bool ActivateSpell(int _index)
        {
            return false;
        }

        public void TakeDamage(DamageParameter _param)
        {
            // Only a sender whose runtime type is exactly SpellBehavior is ignored. Types derived
            // from it still deal damage.
            if (_param.Sender.GetType() == typeof(SpellBehavior))
                return;
            Health -= _param.Damage;

            // The Vector2 becomes a Vector3 with z 0, which places the hit number HitTextHeigh
            // units above the avatar.
            Vector3 pos = new Vector2(transform.position.x, transform.position.y + HitTextHeigh);
            DamageHitHUD.ShowHit(Mathf.RoundToInt(_param.Damage).ToString(), pos);

            // SetDead runs on every hit while Health stays at or below zero, not only on the
            // first.
            if (Health <= 0)
            {
                SetDead();
                Anim.SetBool("alive", false);
            }
            RefreshHealthBar();
        }
        public virtual void SetDead()
        {

        }

        public virtual void Update()
        {
            if (Battle.isPause)
            {
                return;
            }
            // Mana can overshoot for one frame. At 9.9 with speed 10 and a 0.02 s frame it becomes
            // 10.1, and the next frame clamps it to MaxMana.
            if (Mana < MaxMana)
                Mana += Time.deltaTime * ManaFillSpeed;
            else if (Mana != MaxMana)
                Mana = MaxMana;
        }

        public virtual void RefreshHealthBar()
        {

        }
        #endregion

    }
}
