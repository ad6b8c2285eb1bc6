using System;

namespace Quanenex
{
	/// <summary>
	/// One store product and what a completed purchase grants: Gems, and coins of
	/// MiningManager.totalGpm times the named GPMIncomeMultiplier value.
	/// </summary>
	[Serializable]
	public class InAppProduct
	{
		public enum CoinsMultiplier
		{
			None,
			TopUp1,
			TopUp2,
			TopUp3,
			SpecialOffer1
		}

		public string ID;
		public int Gems;
		public CoinsMultiplier Coins;

		public InAppProduct(string _id, int _gems, CoinsMultiplier _coins)
		{
			ID = _id;
			Gems = _gems;
			Coins = _coins;
		}
	}
}
