using System;
using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// A skill's icon, and the name and description its detail popup shows.
	/// </summary>
	[Serializable]
	public class CharacterSkillResource
	{
		public string ID;
		public Sprite Icon;
		public string Name;
		[TextArea(1, 4)]
		public string Description;
	}
}
