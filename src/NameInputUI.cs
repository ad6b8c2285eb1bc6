using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// Asks a new player for a name; OK keeps a non-empty name as the PVP user name.
	/// </summary>
	public class NameInputUI : BaseClass
	{
		[Header("Panel")]
		public Image Background;
		public CanvasGroup Container;

		[Header("UI")]
		public InputField NameInput;
		public Button OKButton;

		#region UNITY
		void Start()
		{
			OKButton.onClick.AddListener(SubmitName);
		}
		#endregion

		#region BINARY
		public void OpenPanel()
		{
			UI.OpenPanel(Background, Container).Start();
		}

		/// <summary>
		/// An empty or blank name keeps the panel open and stores nothing.
		/// </summary>
		void SubmitName()
		{
			string _name = NameInput.text == null ? string.Empty : NameInput.text.Trim();
			if (_name == string.Empty)
			{
				return;
			}

			Sound.PlayClickSound();
			SaveData.PVPData.UserName = _name;
			Data.SaveGameData();
			UI.ClosePanel(Background, Container).Start();
		}
		#endregion
	}
}
