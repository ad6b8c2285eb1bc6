using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Quanenex.Data;

namespace Quanenex
{
	/// <summary>
	/// The PVP tab: the player's detail and the PVP rewards, given one at a time.
	/// </summary>
	public class PVPUI : BaseClass
	{
		[Header("Panel")]
		public Image Background;
		public CanvasGroup Container;

		[Header("UI")]
		public PlayerDetailUI PlayerDetail;
		public PVPRewardUI RewardUI;
		public Button ClaimButton;
		public Button CloseButton;

		[Header("Reward")]
		public List<RewardItem> Rewards = new List<RewardItem>();

		#region UNITY
		void Start()
		{
			ClaimButton.onClick.AddListener(CheckPVPReward);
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
		/// Hands the first reward not given yet to the reward panel; the reward's card is a
		/// character when the resources know its ID, else a spell. Nothing happens when all are
		/// given.
		/// </summary>
		public void CheckPVPReward()
		{
			RewardItem _reward = Rewards.Find(r => !SaveData.PVPData.PVPRewardedID.Contains(r.ID));
			if (_reward == null)
			{
				return;
			}

			CardType _cardType = Resources.GetCharacterResource(_reward.rewardID) != null ? CardType.Character : CardType.Spell;
			RewardUI.GivePlayerReward(_reward, _cardType);
		}
		#endregion
	}
}
