using UnityEngine;
using UnityEngine.EventSystems;

namespace Quanenex
{
	/// <summary>
	/// A skill icon in the card detail; tapping it shows the skill's name and description, with
	/// the unlock level while the skill is still locked.
	/// </summary>
	public class CardSkillUIItem : BaseClass, IPointerClickHandler
	{
		[HideInInspector]
		public bool Available;
		[HideInInspector]
		public string AvailableLevel;
		[HideInInspector]
		public CharacterSkillResource SkillData;

		#region BINARY
		public void OnPointerClick(PointerEventData _eventData)
		{
			if (SkillData == null)
			{
				return;
			}

			UI.CharacterDetailUI.ShowSkillDetail(SkillData.Name, SkillData.Description, Available ? string.Empty : AvailableLevel);
		}
		#endregion
	}
}
