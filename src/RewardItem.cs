using System;

namespace Quanenex.Data
{
	/// <summary>
	/// One PVP reward: ID marks it as given in PVPData.PVPRewardedID, rewardID is the card it
	/// grants and jumlah the stock.
	/// </summary>
	[Serializable]
	public class RewardItem
	{
		public string ID;
		public string rewardID;
		public int jumlah;
	}
}
