using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Quanenex.Data;

namespace Quanenex
{
	/// <summary>
	/// The panel before a battle: the party's cards against the stage's enemy cards, and the
	/// fight button that starts the battle.
	/// </summary>
	public class FightUI : BaseClass
	{
		[Header("Panel")]
		public Image Background;
		public CanvasGroup Container;

		[Header("UI")]
		public Text StageName;
		public List<FightCardUIItem> PlayerCards = new List<FightCardUIItem>();
		public List<FightCardUIItem> EnemyCards = new List<FightCardUIItem>();
		public Button FightButton;
		public Button CloseButton;

		[HideInInspector]
		public StageResourceData CurrentStageData;

		#region UNITY
		void Start()
		{
			FightButton.onClick.AddListener(Fight);
			CloseButton.onClick.AddListener(ClosePanel);
		}
		#endregion

		#region BINARY
		/// <summary>
		/// Opens the panel for the stage, or only redraws the cards when it is already open (the
		/// card detail calls this again when it closes).
		/// </summary>
		public void OpenFight(StageResourceData _data)
		{
			CurrentStageData = _data;

			if (Background.gameObject.activeInHierarchy)
			{
				RefreshCards();
				return;
			}

			UI.CloseAllTab();
			UI.OpenPanel(Background, Container).OnStart(() =>
			{
				Sound.PlayClickSound();
				RefreshCards();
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
		}

		/// <summary>
		/// The enemy deck is kept in the save the first time a stage is shown, so the same stage
		/// keeps the same enemies.
		/// </summary>
		void RefreshCards()
		{
			StageName.text = CurrentStageData.StageID;

			for (int i = 0; i < PlayerCards.Count; i++)
			{
				string _id = i < SaveData.Party.Count ? SaveData.Party[i] : string.Empty;
				ShowCard(PlayerCards[i], true, string.IsNullOrEmpty(_id) ? null : SaveData.GetCard(_id));
			}

			if (!SaveData.HasStageEnemy(CurrentStageData.StageID))
			{
				List<CardData> _enemies = new List<CardData>();
				for (int i = 0; i < CurrentStageData.EnemyDeck.Count; i++)
				{
					CardData _card = new CardData();
					_card.CardID = CurrentStageData.EnemyDeck[i].CardID;
					_card.CardType = CurrentStageData.EnemyDeck[i].CardType;
					_card.CardLevel = new Currency(CurrentStageData.EnemyDeck[i].Level);
					_card.CardStock = new Currency(0);
					_enemies.Add(_card);
				}
				SaveData.AddStageEnemy(CurrentStageData.StageID, _enemies, null);
				Data.SaveGameData();
			}

			List<CardData> _stageEnemies = SaveData.GetStageEnemiesData(CurrentStageData.StageID);
			for (int i = 0; i < EnemyCards.Count; i++)
			{
				ShowCard(EnemyCards[i], false, i < _stageEnemies.Count ? _stageEnemies[i] : null);
			}
		}

		void ShowCard(FightCardUIItem _item, bool _playerCard, CardData _data)
		{
			_item.gameObject.SetActive(_data != null);
			if (_data != null)
			{
				_item.PlayerCard = _playerCard;
				_item.Initialize(_data);
			}
		}

		void Fight()
		{
			Sound.PlayClickSound();
			LoadingManager.Instance.LoadBattle(CurrentStageData);
		}
		#endregion
	}
}
