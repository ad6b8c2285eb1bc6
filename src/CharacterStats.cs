using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
	[Serializable]
	public class RasData
	{
		public RasType Type;
	}

	/// <summary>
	/// A skill of a character, unlocked once the card reaches MinLevel.
	/// </summary>
	[Serializable]
	public class CharacterSkillData
	{
		public string SkillID;
		public int MinLevel;
	}

	/// <summary>
	/// The level 1 values of a character; health, attack and cooldown compound per level above 1
	/// by their multiplier, as DetailCharacterUI shows them.
	/// </summary>
	[Serializable]
	public class CharacterStats
	{
		public CharacterRank Rank;
		public RasData ras = new RasData();

		/// <summary>
		/// One icon per artwork tier of 10 levels: below 10, 10-19, 20-29, 30-39, 40 and up.
		/// </summary>
		public Sprite[] Icons;

		[Header("Value")]
		public float Health;
		public float HealthMultiplier;
		public float Attack;
		public float AttackMultiplier;
		public AttackSpeedValue AttackSpeed = new AttackSpeedValue();
		public SpeedValue MovementSpeed = new SpeedValue();

		[Header("Cost")]
		public float ManaUsage;
		public float EnemyManaUsage;
		public float Cooldown;
		public float EnemyCooldown;
		public float CooldownMultiplier;

		public List<CharacterSkillData> Skills = new List<CharacterSkillData>();

		/// <summary>
		/// A tier with no icon of its own shows the last one.
		/// </summary>
		public Sprite GetIcon(int _level)
		{
			if (Icons == null || Icons.Length == 0)
			{
				return null;
			}

			int _index = Math.Min(Math.Max(_level, 0) / 10, 4);
			return Icons[Math.Min(_index, Icons.Length - 1)];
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
