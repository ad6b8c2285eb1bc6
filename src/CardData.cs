using System;

namespace Quanenex
{
	/// <summary>
	/// One owned card in the save: its level and the stock of copies spent on upgrades.
	/// </summary>
	[Serializable]
	public class CardData
	{
		public string CardID;
		public CardType CardType;
		public Currency CardLevel;
		public Currency CardStock;
		public int CardStockBuyCount;
	}

	/// <summary>
	/// A card handed out by a chest or a reward, with the stock it added.
	/// </summary>
	public class CardRewardData
	{
		public CardData CardData;
		public bool NewCard;
		public int AdditionalStock;
	}
}
