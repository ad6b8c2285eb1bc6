using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// The card that follows the pointer while a deck card is dragged; the drop receiver is shown
	/// while it is.
	/// </summary>
	public class CardDragUI : BaseClass
	{
		[Header("UI")]
		public Image CardIcon;
		public CanvasGroup CardCanvas;

		[HideInInspector]
		public CardData CardData;
		[HideInInspector]
		public bool DroppedAtReceiver;

		#region UNITY
		void OnEnable()
		{
			if (UserInterface.Instance != null && UI.InventoryUI != null && UI.InventoryUI.DropReceiver != null)
			{
				UI.InventoryUI.DropReceiver.gameObject.SetActive(true);
			}
		}
		#endregion
	}
}
