/*
 * Shows the starter pack panel until the pack is bought, wires the buy and close buttons, and
 * completes the purchase once it is paid. Closing hides the panel only for now: DoStart shows it
 * again while doneStarterPack is false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// The one-time starter pack offer; InAppManager calls StarterpackBought once it is paid.
	/// </summary>
	public class StarterpackManager : BaseClass
	{
		public GameObject m_StarterpackPanel;
		public Button m_BuyButton;
		public Button m_CloseButton;

		#region Manager
		public void DoStart()
		{
			// Listeners are added on every DoStart call, so a second call would make each button
			// run its action twice.
			m_BuyButton.onClick.AddListener(BuyStarterpack);
			m_CloseButton.onClick.AddListener(CloseStarterpack);

			m_StarterpackPanel.SetActive(!Data.SaveData.doneStarterPack);
		}
		#endregion Manager

		#region Starterpack
		public void BuyStarterpack()
		{
			Sound.PlayClickSound();
			InApp.BuyStarterPack();
		}

		public void CloseStarterpack()
		{
			m_StarterpackPanel.SetActive(false);
		}

		public void StarterpackBought()
		{
			Data.SaveData.doneStarterPack = true;
			Data.SaveData.LastStarterPackActive = DateTime.Now;
			m_StarterpackPanel.SetActive(false);

			UI.ChestReward.GetStarterpackAction();

			Data.SaveGameData();
		}
		#endregion Starterpack
	}
}
