using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

namespace Quanenex
{
	/// <summary>
	/// The menu scene's UI root: holds every panel, builds the panel open and close animations
	/// and shows the player's resources.
	/// </summary>
	public class UserInterface : BaseClass
	{
		public static UserInterface Instance;

		[Header("Panels")]
		public ShopUI ShopUI;
		public ChestRewardUI ChestReward;
		public DetailCharacterUI CharacterDetailUI;
		public ShopDynamicUI ShopDynamic;
		public NameInputUI NameInputUI;
		public InventoryUI InventoryUI;
		public FightUI FightUI;
		public PVPUI PVPUI;
		public VipUI VipUI;
		public DalangCostumUI DalangCostumUI;

		[Header("Camera")]
		public CameraChapterBoundary m_UIChapterCameraBoundary;
		public ProCamera2DPanAndZoom m_UICamera;

		[Header("Resource")]
		public Text CoinsText;
		public Text GemsText;
		public Text LevelText;

		#region UNITY
		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			// Coming back from a battle the kept GlobalManager does not awake again, so the new
			// texts are filled here.
			if (GlobalManager.Instance != null)
			{
				RefreshResourceText();
			}
		}
		#endregion

		#region BINARY
		public UICallback OpenPanel(Image _background, CanvasGroup _container, float _duration = 0.5f)
		{
			return new UICallback(_background, _container, _duration, true);
		}

		public UICallback ClosePanel(Image _background, CanvasGroup _container)
		{
			return new UICallback(_background, _container, 0.5f, false);
		}

		public void RefreshResourceText()
		{
			CoinsText.text = SaveData.Coins.Display;
			GemsText.text = SaveData.Gems.Display;
			LevelText.text = SaveData.PlayerLevel.Display;
		}

		/// <summary>
		/// Hides the menu tabs at once and goes back to the main menu position. The shop is only
		/// hidden while it is the current window, so ShopUI.OpenPanel (which calls this while its
		/// own panel is opening) keeps its panel.
		/// </summary>
		public void CloseAllTab()
		{
			if (State.UIWindowPosition == UIWindowPosition.Shop)
			{
				ShopUI.QuickClosePanel();
			}
			InventoryUI.QuickClosePanel();
			FightUI.QuickClosePanel();
			PVPUI.QuickClosePanel();
			State.UIWindowPosition = UIWindowPosition.MainMenu;
		}
		#endregion
	}
}
