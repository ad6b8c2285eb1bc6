using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// The deck tab: every character and spell card on one side, the party on the other. Cards
	/// are dragged from the inventory onto the drop receiver to join the party.
	/// </summary>
	public class InventoryUI : BaseClass
	{
		[Header("Panel")]
		public Image Background;
		public CanvasGroup Container;
		public List<Canvas> CanvasToDisable = new List<Canvas>();
		public GameObject CharSule;

		[Header("Cards")]
		public List<PlacedMenuCardUIItem> CardItems = new List<PlacedMenuCardUIItem>();
		public List<MenuCardUIItem> PartyItems = new List<MenuCardUIItem>();

		[Header("Drag")]
		public CardDragUI CardDrag;
		public Image DropReceiver;

		[Header("UI")]
		public Button CloseButton;

		[HideInInspector]
		public PlacedMenuCardUIItem CurrentPlacedMenuCardItem;
		[HideInInspector]
		public MenuCardUIItem CurrentMenuCardItem;

		#region UNITY
		void Start()
		{
			CloseButton.onClick.AddListener(ClosePanel);
		}
		#endregion

		#region BINARY
		public void OpenPanel()
		{
			UI.CloseAllTab();
			UI.OpenPanel(Background, Container).OnStart(() =>
			{
				Sound.PlayClickSound();
				// DetailCharacterUI turns sorting off while it is open above this tab.
				for (int i = 0; i < CanvasToDisable.Count; i++)
				{
					CanvasToDisable[i].overrideSorting = true;
				}
				CardDrag.gameObject.SetActive(false);
				DropReceiver.gameObject.SetActive(false);
				RefreshCardInventory();
				RefreshPartySide();
			}).Start();
		}

		public void ClosePanel()
		{
			UI.ClosePanel(Background, Container).OnStart(() =>
			{
				Sound.PlayCancelSound();
			}).Start();
		}

		public void QuickClosePanel()
		{
			Container.alpha = 0f;
			Background.gameObject.SetActive(false);
			CardDrag.gameObject.SetActive(false);
			DropReceiver.gameObject.SetActive(false);
		}

		public void RefreshCardInventory()
		{
			for (int i = 0; i < CardItems.Count; i++)
			{
				CardItems[i].Initialize();
			}
		}

		/// <summary>
		/// Party tile i shows SaveData.Party[i].
		/// </summary>
		public void RefreshPartySide()
		{
			for (int i = 0; i < PartyItems.Count; i++)
			{
				PartyItems[i].Initialize(i);
			}
		}
		#endregion
	}
}
