using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// A card shown as a chest or PVP reward: icon, name, the stock it added and a NEW mark.
	/// </summary>
	public class CharacterCardRewardUIItem : BaseClass
	{
		[Header("UI")]
		public Image CardIcon;
		public Text CardName;
		public Text AdditionalStock;
		public GameObject NewCardObject;

		#region BINARY
		public void Initialize(CardRewardData _data)
		{
			CardData _card = _data.CardData;
			if (_card.CardType == CardType.Character)
			{
				CardIcon.sprite = Resources.GetCharacterResource(_card.CardID).GetStats().GetIcon((int)_card.CardLevel.DisplayLong);
			}
			else
			{
				CardIcon.sprite = Resources.GetSpellResource(_card.CardID).GetStats().Icon;
			}

			// The localized card name when there is one, else the ID.
			string _name = Language.GetLocalizedText("c_" + _card.CardID);
			CardName.text = _name != string.Empty ? _name : _card.CardID;

			AdditionalStock.text = "+" + _data.AdditionalStock.ToString();
			NewCardObject.SetActive(_data.NewCard);
		}
		#endregion
	}
}
