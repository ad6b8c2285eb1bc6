/*
 * Shows a promotion panel for one randomly picked entry of m_Games, wiring the open button to that
 * game's link and both buttons to close the panel; with no games the panel is only hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// Promotes one of the studio's other games; its button opens the game's store link.
	/// </summary>
	public class CrossPromotion : BaseClass
	{
		public static CrossPromotion instance;

		public GameObject m_PromotionPanel;
		public Button m_OpenButton;
		public Button m_CloseButton;
		public List<AnotherGame> m_Games = new List<AnotherGame>();

		void Awake()
		{
			instance = this;
		}

		#region Promotion
		public void OpenPromotion()
		{
			if (m_Games.Count == 0)
			{
				m_PromotionPanel.SetActive(false);
				return;
			}

			// Random.Range with int arguments excludes the maximum, so the index runs from 0 to
			// Count-1.
			AnotherGame _game = m_Games[Random.Range(0, m_Games.Count)];

			// Listeners are cleared first so earlier openings don't stack handlers and open old
			// links.
			m_OpenButton.onClick.RemoveAllListeners();
			m_OpenButton.onClick.AddListener(() =>
			{
				Application.OpenURL(_game.Link);
				ClosePromotion();
			});

			m_CloseButton.onClick.RemoveAllListeners();
			m_CloseButton.onClick.AddListener(ClosePromotion);

			m_PromotionPanel.SetActive(true);
		}

		public void ClosePromotion()
		{
			m_PromotionPanel.SetActive(false);
		}
		#endregion Promotion
	}
}
