/*
 * Decides at start, from the save's completed list, whether this scene's tutorial step still has
 * to be shown. HideActiveTutorial then marks that step completed, records it as the last one and
 * saves.
 */
using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// Shows the scene's tutorial step until it is done; the "Tutorial" scene holds "Launch Spell".
	/// </summary>
	public class TutorialManager : BaseClass
	{
		public string m_TutorialID;
		public GameObject m_TutorialPanel;

		[HideInInspector]
		public bool TutorialActive;

		#region Manager
		public void DoStart()
		{
			TutorialData _tutorial = Data.SaveData.Tutorial;

			// An empty m_TutorialID means no tutorial. The result is mirrored into the save's
			// TutorialActive flag.
			TutorialActive = !string.IsNullOrEmpty(m_TutorialID) && !_tutorial.CompletedTutorial.Contains(m_TutorialID);
			_tutorial.TutorialActive = TutorialActive;

			if (m_TutorialPanel != null)
			{
				m_TutorialPanel.SetActive(TutorialActive);
			}
		}
		#endregion Manager

		#region Tutorial
		public void HideActiveTutorial()
		{
			if (!TutorialActive)
			{
				return;
			}

			TutorialActive = false;
			if (m_TutorialPanel != null)
			{
				m_TutorialPanel.SetActive(false);
			}

			TutorialData _tutorial = Data.SaveData.Tutorial;
			_tutorial.TutorialActive = false;
			_tutorial.LastTutorialID = m_TutorialID;
			// This check keeps the id from being listed twice.
			if (!_tutorial.CompletedTutorial.Contains(m_TutorialID))
			{
				_tutorial.CompletedTutorial.Add(m_TutorialID);
			}

			Data.SaveGameData();
		}
		#endregion Tutorial
	}
}
