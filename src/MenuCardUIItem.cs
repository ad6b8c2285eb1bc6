/*
 * Initialize reads the card id at its index of SaveData.Party and shows that card's icon and
 * level, or the empty marker. OnPointerClick acts on the stored index and id, so Initialize must
 * run first, and again whenever the party changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Quanenex
{
	/// <summary>
	/// One party slot in the deck tab. Tapping a filled slot takes its card out of the party.
	/// </summary>
	public class MenuCardUIItem : BaseClass, IPointerClickHandler
	{
		[Header("UI")]
		public Image CardBase;
		public Text Level;
		public GameObject EmptyObject;

		int PartyIndex;
		string ID;

		#region BINARY
		public void Initialize(int _partyIndex)
		{
			PartyIndex = _partyIndex;
			// An index past the end of the party counts as an empty slot, as does an id with no
			// saved card.
			ID = _partyIndex < SaveData.Party.Count ? SaveData.Party[_partyIndex] : string.Empty;

			CardData _data = string.IsNullOrEmpty(ID) ? null : SaveData.GetCard(ID);
			if (_data == null)
			{
				CardBase.gameObject.SetActive(false);
				Level.gameObject.SetActive(false);
				EmptyObject.SetActive(true);
				return;
			}

			// Character icons depend on the card's level; spell icons do not.
			int _level = (int)_data.CardLevel.DisplayLong;
			if (_data.CardType == CardType.Character)
			{
				CardBase.sprite = Resources.GetCharacterResource(ID).GetStats().GetIcon(_level);
			}
			else
			{
				CardBase.sprite = Resources.GetSpellResource(ID).GetStats().Icon;
			}
			Level.text = _data.CardLevel.Display;

			CardBase.gameObject.SetActive(true);
			Level.gameObject.SetActive(true);
			EmptyObject.SetActive(false);
		}

		public void OnPointerClick(PointerEventData _eventData)
		{
			if (Tutorial.TutorialActive || string.IsNullOrEmpty(ID))
			{
				return;
			}

			Sound.PlayClickSound();
			// The party entry is removed by index, then both inventory views are redrawn and the
			// change is saved.
			SaveData.DeactivateCard(PartyIndex);
			UI.InventoryUI.RefreshCardInventory();
			UI.InventoryUI.RefreshPartySide();
			Data.SaveGameData();
		}
		#endregion
	}
}
