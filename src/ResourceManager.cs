using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// The roster of characters, spells and skills, the card prices and the shared UI materials.
	/// </summary>
	public class ResourceManager : BaseClass
	{
		#region Roster
		public List<BasicBehaviour> Characters = new List<BasicBehaviour>();
		public List<SpellBehavior> Spells = new List<SpellBehavior>();
		public List<CharacterSkillResource> Skills = new List<CharacterSkillResource>();
		#endregion Roster

		#region Price
		public CharacterResourceData CharacterResource = new CharacterResourceData();

		/// <summary>
		/// Stock needed to upgrade from a level: entry level - 1; past the end the last entry holds.
		/// </summary>
		public List<int> UpgradeRequirement = new List<int>();

		[Header("Hero Price (gems)")]
		public int hargaNormal;
		public int hargaLangka;
		public int hargaLegenda;
		public int hargaJawara;
		#endregion Price

		#region Material
		public Material MaterialNormalUI;
		public Material MaterialGreyscaleUI;
		#endregion Material

		#region Character
		public BasicBehaviour GetCharacterResource(string _id)
		{
			return Characters.Find(c => c.ID == _id);
		}

		/// <summary>
		/// A new list each call, since DataManager removes from it.
		/// </summary>
		public List<BasicBehaviour> GetRankedCharacterResourceList(CharacterRank _rank)
		{
			return Characters.FindAll(c => c.GetStats().Rank == _rank);
		}

		public int GetCharacterUpgradeRequirement(int _level)
		{
			if (UpgradeRequirement.Count == 0)
			{
				return 0;
			}

			return UpgradeRequirement[Math.Min(Math.Max(_level - 1, 0), UpgradeRequirement.Count - 1)];
		}

		public CharacterSkillResource GetSkill(string _skillID)
		{
			return Skills.Find(s => s.ID == _skillID);
		}
		#endregion Character

		#region Spell
		public SpellBehavior GetSpellResource(string _id)
		{
			return Spells.Find(s => s.ID == _id);
		}

		/// <summary>
		/// A new list each call, or null when the rank has no spell: GenerateRandomJawaraCard
		/// then gives a character instead.
		/// </summary>
		public List<SpellBehavior> GetRankedSpellResourceList(CharacterRank _rank)
		{
			List<SpellBehavior> _spells = Spells.FindAll(s => s.GetStats().Rank == _rank);
			return _spells.Count != 0 ? _spells : null;
		}
		#endregion Spell
	}
}
