using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	/// <summary>
	/// The VIP page; shows the free coins the current VIP level gives.
	/// </summary>
	public class VipUI : BaseClass
	{
		[Header("UI")]
		public Text CoinsAmount;

		/// <summary>
		/// The page shows the current level's free coins whenever it opens.
		/// </summary>
		void OnEnable()
		{
			VIP.checkVIPstatus();
		}

		#region BINARY
		public void setCoinsAmount(int _amount)
		{
			CoinsAmount.text = _amount.ToString();
		}
		#endregion
	}
}
