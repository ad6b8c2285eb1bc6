using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// The level 1 values of a spell; attack and cooldown compound per level above 1 by their
	/// multiplier, and the area grows through SpellRadius.
	/// </summary>
	[Serializable]
	public class SpellStats
	{
		public CharacterRank Rank;
		public ClassType Type = ClassType.Sihir;
		public Sprite Icon;

		[Header("Value")]
		public float Attack;
		public float AttackMultiplier;
		public List<SpellRadiusLevel> SpellRadius = new List<SpellRadiusLevel>();

		[Header("Cost")]
		public float ManaUsage;
		public float EnemyManaUsage;
		public float Cooldown;
		public float EnemyCooldown;
		public float CooldownMultiplier;

		/// <summary>
		/// The radius of the entry with the highest Level not above _level; none gives zero.
		/// </summary>
		public Vector2 GetSpellRadius(int _level)
		{
			SpellRadiusLevel _found = null;
			for (int i = 0; i < SpellRadius.Count; i++)
			{
				if (SpellRadius[i].Level <= _level && (_found == null || SpellRadius[i].Level > _found.Level))
				{
					_found = SpellRadius[i];
				}
			}

			return _found != null ? _found.Radius : new Vector2(0f, 0f);
		}

		public float getManaUsage(bool _enemy)
		{
			return _enemy ? EnemyManaUsage : ManaUsage;
		}

		/// <summary>
		/// Each level above 1 multiplies the cooldown by (1 + CooldownMultiplier).
		/// </summary>
		public float GetCooldown(int _level, bool _enemy)
		{
			float _cooldown = _enemy ? EnemyCooldown : Cooldown;
			for (int i = 1; i < _level; i++)
			{
				_cooldown += _cooldown * CooldownMultiplier;
			}

			return _cooldown;
		}
	}
}
