/*
 * Drives one spell effect. Initialize sizes the trigger box and computes level-scaled damage. An
 * enemy spell then fires at once at a random player character; otherwise costume damage bonuses
 * are applied and the spell waits for a touch. While it waits, OnTriggerStay2D collects
 * overlapping colliders. Attack moves the spell to the touch x at height -2, clears that list,
 * shows the spell and starts the attack animation. Subclasses apply damage to the collected
 * targets in giveSpellDamage. DestroySpell and CancelSpell only deactivate the object, so it can
 * be initialized and launched again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Quanenex
{
	public class SpellBehavior : BaseClass
	{
        [Header("Value")]
        public string ID;
		public string Tag;

		[SerializeField] private SpellStats Stats;
		public float Damage;
        public float ManaUsage;
        private Vector2 _radius;

		/// <summary>
		/// Colliders overlapping the spell since the last clear, with no duplicates;
		/// giveSpellDamage uses them and then clears the list.
		/// </summary>
		public List<Collider2D> Targets = new List<Collider2D> ();
		public Animator Anim;
        Vector3 SpawnPos;

        public SpriteRenderer SpellImage;

		#region Data

		public SpellStats GetStats()
        {
            return Stats;
        }

        #endregion Data

        #region Sound Setting
        
		[Header("Sound")]
		public AudioClip SpellStart;
		public AudioClip SpellSound;

		#endregion Sound Setting

		#region Setup Damage

		[HideInInspector] public DamageParameter DamageParam;

        #endregion Setup Damage

        #region Behaviour

        /// <summary>
        /// Set by Attack and reset only by Initialize, so each Initialize allows exactly one
        /// launch.
        /// </summary>
        bool SpellLaunched;

        /// <summary>
        /// Damage starts at Stats.Attack and compounds AttackMultiplier once per level above 1, in
        /// float. For example, Attack 10 with multiplier 0.5 at level 3 gives 10, then 15, then
        /// 22.5.
        /// </summary>
        public void Initialize(int _level)
        {
            SpellLaunched = false;
            _radius = Stats.GetSpellRadius(_level);
            Damage = 0;
            //Mengambil damagespell di spell behaviour
            Damage += Stats.Attack;

            if (_level > 1)
            {
                for (int i = 1; i < _level; i++)
                {
                    Damage += ((Damage) * (Stats.AttackMultiplier));
                }
            }

            Targets.Clear();
			GetComponent<BoxCollider2D> ().size = _radius;
            SpellImage.enabled = false;

			// Enemy spells launch immediately; if there are no player characters, the x position
			// stays 0.
			if (Tag.Equals ("Enemy")) {
                float characterPosition = 0;
                if (Battle.InstantiatedPlayerCharacter.Count > 0)
                {
                    characterPosition = Battle.InstantiatedPlayerCharacter[
                        Random.Range(0, Battle.InstantiatedPlayerCharacter.Count)].transform.position.x;
                }
                
                SpawnPos = new Vector3(characterPosition, -2, 0);
				Attack ();
			} else {
                assignDalangCostumEffect();
            }
        }

        /// <summary>
        /// Checks all four costume slots and skips empty ones. Each effect whose class matches this
        /// spell's type and whose effect is Damage multiplies Damage by (1 + jumlah), so bonuses
        /// compound: 100 with two 0.1 effects becomes 110, then 121.
        /// </summary>
        public void assignDalangCostumEffect() {
            if(DalangCostums.Kepala != null) {
                for (int i = 0; i < DalangCostums.Kepala.effects.Length; i++) {
                    if (DalangCostums.Kepala.effects[i].classEffect == GetStats().Type && DalangCostums.Kepala.effects[i].effect == EffectType.Damage)
                    {
                        Damage = Damage + (Damage * DalangCostums.Kepala.effects[i].jumlah);
                    }
                }
            } 

            if(DalangCostums.Badan != null) {
                for (int i = 0; i < DalangCostums.Badan.effects.Length; i++) {
                    if (DalangCostums.Badan.effects[i].classEffect == GetStats().Type && DalangCostums.Badan.effects[i].effect == EffectType.Damage)
                    {
                        Damage = Damage + (Damage * DalangCostums.Badan.effects[i].jumlah);
                    }
                }
            }

            if(DalangCostums.Tangan != null) {
                for (int i = 0; i < DalangCostums.Tangan.effects.Length; i++) {
                    if (DalangCostums.Tangan.effects[i].classEffect == GetStats().Type && DalangCostums.Tangan.effects[i].effect == EffectType.Damage)
                    {
                        Damage = Damage + (Damage * DalangCostums.Tangan.effects[i].jumlah);
                    }
                }
            }

            if(DalangCostums.Kaki != null) {
                for (int i = 0; i < DalangCostums.Kaki.effects.Length; i++) {
                    if (DalangCostums.Kaki.effects[i].classEffect == GetStats().Type && DalangCostums.Kaki.effects[i].effect == EffectType.Damage)
                    {
                        Damage = Damage + (Damage * DalangCostums.Kaki.effects[i].jumlah);
                    }
                }
            }
        }

        public void OnTriggerStay2D (Collider2D col)
		{
			if (!Targets.Contains (col))
				Targets.Add (col);
		}

		public void Attack ()
		{
			// Touches or calls after the launch are ignored.
			if (SpellLaunched) {
				return;
			}

			SpellLaunched = true;

			Battle.BattleUI.SpellLaunched ();
			transform.position = SpawnPos;
			// Only what overlaps where it lands is hit, not what it touched while waiting.
			Targets.Clear ();
			SpellImage.enabled = true;
			if (GlobalManager.Instance.m_Tutorial != null) {
				if (Tutorial.TutorialActive) {
					Tutorial.HideActiveTutorial ();
				}
			}
            Anim.SetTrigger("attack");
		}

		public virtual void giveSpellDamage ()
		{
			
		}

		public void playStartSound ()
		{
			if (SpellStart != null) {
				Sound.m_SFX.PlayOneShot (SpellStart);
			}
		}

		public void playExecuteSound ()
		{
			if (SpellSound != null) {
				Sound.m_SFX.PlayOneShot (SpellSound);
			}
		}

		/// <summary>
		/// Deactivates the object rather than destroying it, so it stays available for reuse.
		/// </summary>
		public void DestroySpell ()
		{
			gameObject.SetActive (false);
		}

		/// <summary>
		/// Same as DestroySpell, but also tells the battle UI the spell was canceled.
		/// </summary>
		public void CancelSpell ()
		{
			Battle.BattleUI.SpellCanceled ();
			gameObject.SetActive (false);
		}

        #endregion Behaviour

        void Update()
        {
            // Only the start of the first touch counts. The position is taken from
            // Input.mousePosition, and y is fixed at -2, as it is for enemy spells.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    SpawnPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					Debug.Log(SpawnPos);
					// A touch over UI does not launch the spell, except while a tutorial is
					// active.
					if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
					{
                        SpawnPos = new Vector3(SpawnPos.x, -2, 0);
                        Attack();
                    }
					else
					{
                        if (Tutorial.TutorialActive) {
                            SpawnPos = new Vector3(SpawnPos.x, -2, 0);
                            Attack();
                        }
					}
                }
            }
        }
    }
}
