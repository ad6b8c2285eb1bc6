using System;
using System.Collections.Generic;

namespace Quanenex
{
	/// <summary>
	/// The prices of one rank: UpgradePrice[level - 1] coins to upgrade from that level,
	/// FramePrice[buyCount] for the next bought frame (coins for Common, gems otherwise).
	/// </summary>
	[Serializable]
	public class CardPriceData
	{
		public CharacterRank Rank;
		public List<int> UpgradePrice = new List<int>();
		public List<int> FramePrice = new List<int>();
	}

	/// <summary>
	/// Card price tables by rank. Past the end of a table its last price holds; a rank with no
	/// table costs 0.
	/// </summary>
	[Serializable]
	public class CharacterResourceData
	{
		public List<CardPriceData> Prices = new List<CardPriceData>();

		public int GetCardUpgradePrice(CharacterRank _rank, int _level)
		{
			CardPriceData _prices = Prices.Find(p => p.Rank == _rank);
			return _prices != null ? PriceAt(_prices.UpgradePrice, _level - 1) : 0;
		}

		public int GetCardFramePrice(CharacterRank _rank, int _buyCount)
		{
			CardPriceData _prices = Prices.Find(p => p.Rank == _rank);
			return _prices != null ? PriceAt(_prices.FramePrice, _buyCount) : 0;
		}

		int PriceAt(List<int> _table, int _index)
		{
			if (_table == null || _table.Count == 0)
			{
				return 0;
			}

			return _table[Math.Min(Math.Max(_index, 0), _table.Count - 1)];
		}
	}
}
