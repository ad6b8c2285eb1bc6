using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// A profile picture; ProfilePhoto refreshes every Photo once a picture is known.
	/// </summary>
	public class Photo : BaseClass
	{
		public Image FotoImage;
		public bool EnemyPhoto;

		#region BINARY
		public void RefreshPhoto()
		{
			ProfilePhoto[] _sources = FindObjectsOfType<ProfilePhoto>();
			if (_sources.Length == 0)
			{
				return;
			}

			Sprite _photo = EnemyPhoto ? _sources[0].EnemyFacebookPhoto : _sources[0].MyFacebookPhoto;
			if (_photo != null)
			{
				FotoImage.sprite = _photo;
			}
		}
		#endregion
	}
}
