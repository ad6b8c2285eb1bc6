using UnityEngine.EventSystems;

namespace Quanenex
{
	/// <summary>
	/// The party's drop area: a dragged card joins the first empty party slot.
	/// </summary>
	public class DropReceiver : BaseClass, IDropHandler
	{
		#region BINARY
		/// <summary>
		/// With no empty slot the drop is refused; the dragged tile then goes back on its own
		/// end of drag.
		/// </summary>
		public void OnDrop(PointerEventData _eventData)
		{
			CardDragUI _cardDrag = UI.InventoryUI.CardDrag;
			if (!_cardDrag.gameObject.activeSelf || _cardDrag.CardData == null || SaveData.CardActive(_cardDrag.CardData.CardID))
			{
				return;
			}

			int _slot = SaveData.Party.FindIndex(p => string.IsNullOrEmpty(p));
			if (_slot < 0)
			{
				return;
			}

			SaveData.ActivateCard(_cardDrag.CardData.CardID, _slot);
			_cardDrag.DroppedAtReceiver = true;
			_cardDrag.gameObject.SetActive(false);
			// The dragged tile is now in use, so its own end of drag returns before hiding this.
			UI.InventoryUI.DropReceiver.gameObject.SetActive(false);

			UI.InventoryUI.RefreshCardInventory();
			UI.InventoryUI.RefreshPartySide();
			Data.SaveGameData();
		}
		#endregion
	}
}
