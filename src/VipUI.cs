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

		#region BINARY
		public void setCoinsAmount(int _amount)
		{
			CoinsAmount.text = _amount.ToString();
		}
		#endregion
	}
}
