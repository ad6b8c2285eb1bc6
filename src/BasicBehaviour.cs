using System.Collections.Generic;
using UnityEngine;
using Quanenex.Battle.BattleUI;

namespace Quanenex
{
    /// <summary>
    /// A battle unit. It walks toward the other side until an opponent is in its range (a child
    /// trigger whose TriggerReceiver calls DoTriggerEnter/DoTriggerExit), then hits the first one
    /// every AttackSpeed seconds. Tag "Player" walks right and fights "Enemy" units and the
    /// "PlayerEnemy" avatar; tag "Enemy" walks left and fights "Player" units and the
    /// "PlayerHero" avatar.
    /// </summary>
    public class BasicBehaviour : BaseClass
    {
        #region Data
        [Header("Value")]
        public string ID;
        public CharacterStats Stats;

        public CharacterStats GetStats()
        {
            return Stats;
        }
        #endregion Data

        #region Battle Values
        [HideInInspector]
        public float Health;
        [HideInInspector]
        public float StartingHealth;
        [HideInInspector]
        public float Damage;

        List<GameObject> Targets = new List<GameObject>();
        float AttackTimer;
        float StunTimer;
        float SlowTimer;
        float SlowPercentage;
        float DamageModifierTimer;
        float DamageModifier = 1f;

        bool IsPlayer
        {
            get { return gameObject.tag.Equals("Player"); }
        }

        /// <summary>
        /// Health and attack compound per level above 1, as DetailCharacterUI shows them: Health
        /// 100 with multiplier 0.1 is 110 at level 2 and 121 at level 3.
        /// </summary>
        public void Initialize(int _level)
        {
            StartingHealth = Stats.Health;
            Damage = Stats.Attack;
            for (int i = 1; i < _level; i++)
            {
                StartingHealth += StartingHealth * Stats.HealthMultiplier;
                Damage += Damage * Stats.AttackMultiplier;
            }

            Health = StartingHealth;
        }
        #endregion Battle Values

        #region Behaviour
        void Update()
        {
            if (Battle == null || !Battle.BattleOn || Battle.isPause || Health <= 0)
                return;

            float _delta = Time.deltaTime;
            if (AttackTimer > 0)
                AttackTimer -= _delta;
            if (SlowTimer > 0)
                SlowTimer -= _delta;
            if (DamageModifierTimer > 0)
            {
                DamageModifierTimer -= _delta;
                if (DamageModifierTimer <= 0)
                    DamageModifier = 1f;
            }
            if (StunTimer > 0)
            {
                StunTimer -= _delta;
                return;
            }

            Targets.RemoveAll(t => t == null || !t.activeInHierarchy);
            if (Targets.Count > 0)
            {
                if (AttackTimer <= 0)
                {
                    AttackTimer = Stats.AttackSpeed.Value;
                    Hit(Targets[0]);
                }
                return;
            }

            float _speed = Stats.MovementSpeed.Value;
            if (SlowTimer > 0)
                _speed -= _speed * SlowPercentage;

            Vector3 _position = transform.position;
            transform.position = new Vector3(_position.x + (IsPlayer ? 1 : -1) * _speed * _delta, _position.y, _position.z);
        }

        void Hit(GameObject _target)
        {
            DamageParameter _param = new DamageParameter();
            _param.Damage = Damage * DamageModifier;
            _param.Sender = this;
            _target.SendMessage("TakeDamage", _param, SendMessageOptions.DontRequireReceiver);
        }

        public void DoTriggerEnter(Collider2D collision)
        {
            GameObject _other = collision.gameObject;
            string _tag = _other.tag;
            bool _opponent = IsPlayer ? (_tag == "Enemy" || _tag == "PlayerEnemy") : (_tag == "Player" || _tag == "PlayerHero");

            if (_opponent && !Targets.Contains(_other))
                Targets.Add(_other);
        }

        public void DoTriggerExit(Collider2D collision)
        {
            Targets.Remove(collision.gameObject);
        }

        public void TakeDamage(DamageParameter _param)
        {
            if (Health <= 0)
                return;

            Health -= _param.Damage;
            DamageHitHUD.ShowHit(Mathf.RoundToInt(_param.Damage).ToString(), transform.position);

            if (Health <= 0)
                SetDead();
        }

        /// <summary>
        /// Leaves its list; an enemy may leave a drop where it fell.
        /// </summary>
        void SetDead()
        {
            Health = 0;
            Battle.InstantiatedPlayerCharacter.Remove(this);
            if (Battle.InstantiatedEnemyCharacter.Remove(this) && Battle.m_DropItem != null)
                Battle.m_DropItem.ShowDropItem(transform.position);

            Destroy(gameObject);
        }
        #endregion Behaviour

        #region Effects
        public void setStun(float _time)
        {
            if (_time > StunTimer)
                StunTimer = _time;
        }

        public void setSlowDown(SlowParameter _param)
        {
            SlowTimer = _param.timer;
            SlowPercentage = _param.percentage;
        }

        /// <summary>
        /// Raises or lowers this unit's hits by _percentage for _timer seconds.
        /// </summary>
        public void setDamageModifier(int _timer, float _percentage, bool _increase)
        {
            DamageModifierTimer = _timer;
            DamageModifier = _increase ? 1 + _percentage : 1 - _percentage;
        }

        /// <summary>
        /// Heals by _value, never above StartingHealth.
        /// </summary>
        public void setHealth(float _value)
        {
            if (Health <= 0)
                return;

            Health = Health + _value > StartingHealth ? StartingHealth : Health + _value;
            DamageHitHUD.ShowHit("+" + Mathf.RoundToInt(_value).ToString(), transform.position);
        }
        #endregion Effects
    }
}
