using UnityEngine;
using UnityEngine.UI;

namespace Quanenex
{
	public class VIPManager : BaseClass
	{
		/// <summary>
		/// Gems bought (SaveData.GemsVIPHistory) needed for VIP 2, 3, 4 and 5; every player is at
		/// least VIP 1.
		/// </summary>
		[Header("Gems bought for VIP 2 to 5")]
		public int[] m_VipGemsRequirement = new int[] { 100, 500, 1500, 5000 };

		public int VipLevel
		{
			get
			{
				return Data.SaveData.VipLevel;
			}
		}

		#region VIP
		/// <summary>
		/// Raises the level from the gems bought; it never goes down.
		/// </summary>
		public void checkVIPstatus()
		{
			SaveData _save = Data.SaveData;
			long _gemsBought = _save.GemsVIPHistory.DisplayLong;

			int _level = Mathf.Max(1, _save.VipLevel);
			for (int i = 0; i < m_VipGemsRequirement.Length; i++)
			{
				if (_gemsBought >= m_VipGemsRequirement[i] && _level < i + 2)
				{
					_level = i + 2;
				}
			}
			_save.VipLevel = _level;

			_save.vip1Done = true;
			if (_level >= 2) _save.vip2Done = true;
			if (_level >= 3) _save.vip3Done = true;
			if (_level >= 4) _save.vip4Done = true;
			if (_level >= 5) _save.vip5Done = true;

			Data.SaveGameData();

			UI.ShopUI.setFreeCoinsByVIPLevel(VipLevel);
			checkVIPChestAttemp();
		}

		/// <summary>
		/// VIPOpenChest[0] is the VIP 2 chest, so its flag is canChest2.
		/// </summary>
		public void checkVIPChestAttemp()
		{
			SaveData _save = Data.SaveData;
			bool[] _taken = new bool[] { _save.canChest2, _save.canChest3, _save.canChest4, _save.canChest5 };

			Button[] _buttons = UI.ShopUI.VIPOpenChest;
			for (int i = 0; i < _buttons.Length && i < _taken.Length; i++)
			{
				if (_taken[i])
				{
					_buttons[i].interactable = false;
				}
			}
		}
		#endregion VIP
	}
}
