/*
 * Plays one-shot UI and event sounds through a single AudioSource, either by a fixed clip or by
 * clip name. Because PlayOneShot is used, overlapping calls layer instead of cutting each other
 * off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quanenex
{
	public class SoundManager : BaseClass
	{
		public AudioSource m_SFX;

		[Header("Clips")]
		public AudioClip m_ClickSound;
		public AudioClip m_CancelSound;
		public AudioClip m_TextChangeSound;
		public AudioClip m_UpgradeSound;
		public AudioClip m_VictorySound;
		public List<AudioClip> m_NamedSounds = new List<AudioClip>();

		#region Manager
		public void DoAwake()
		{
		}

		public void DoStart()
		{
		}
		#endregion Manager

		#region Play
		public void PlayClickSound()
		{
			Play(m_ClickSound);
		}

		public void PlayCancelSound()
		{
			Play(m_CancelSound);
		}

		public void PlayTextChangeSound()
		{
			Play(m_TextChangeSound);
		}

		public void PlayUpgradeSound()
		{
			Play(m_UpgradeSound);
		}

		public void PlayVictorySound()
		{
			Play(m_VictorySound);
		}

		/// <summary>
		/// Sent by AnimationListener.PlaySoundByName; a name without a clip plays nothing.
		/// </summary>
		public void playSound(string _name)
		{
			// The clip's asset name must match exactly, and the first match wins. Null entries in
			// the list are skipped.
			Play(m_NamedSounds.Find(c => c != null && c.name == _name));
		}

		void Play(AudioClip _clip)
		{
			// An unassigned clip or AudioSource makes the call do nothing.
			if (_clip != null && m_SFX != null)
			{
				m_SFX.PlayOneShot(_clip);
			}
		}
		#endregion Play
	}
}
