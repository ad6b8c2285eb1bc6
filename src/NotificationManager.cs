/*
 * Shows a text in a panel and hides it once its time runs out. ShowNotification starts the timer,
 * and DoUpdate, called once per frame, counts it down. A new notification replaces the current
 * text and restarts the timer with its own duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	public class NotificationManager : BaseClass
	{
		public GameObject m_NotificationPanel;
		public Text m_NotificationText;

		private float m_RemainingTime;

		#region Manager
		public void DoAwake()
		{
			m_NotificationPanel.SetActive(false);
		}

		public void DoStart()
		{
		}

		public void DoUpdate()
		{
			if (m_RemainingTime <= 0)
			{
				return;
			}

			m_RemainingTime -= Time.deltaTime;
			if (m_RemainingTime <= 0)
			{
				m_NotificationPanel.SetActive(false);
			}
		}
		#endregion Manager

		public void ShowNotification(string _text, float _duration = 2f)
		{
			Debug.Log("Notification " + _text);

			m_NotificationText.text = _text;
			m_NotificationPanel.SetActive(true);
			m_RemainingTime = _duration;
		}
	}
}
