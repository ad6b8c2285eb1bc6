/*
 * Reports how many seconds remain before each shop bonus (chest, coins, gems) can be taken again.
 * It works from the bonus's saved last-activation time and its cooldown, and passes the figure to
 * a callback.
 */
using System;
using UnityEngine;

namespace Quanenex
{
	public class ShopManager : BaseClass
	{
		[Header("Cooldown (seconds)")]
		public float m_ChestBonusCooldown = 14400f;
		public float m_CoinsBonusCooldown = 3600f;
		public float m_GemsBonusCooldown = 3600f;

		#region Bonus
		public void RefreshChestBonus(Action<float> OnComplete)
		{
			RefreshBonus(Data.SaveData.ChestBonusLastActive, m_ChestBonusCooldown, OnComplete);
		}

		public void RefreshCoinsBonus(Action<float> OnComplete)
		{
			RefreshBonus(Data.SaveData.CoinsBonusLastActive, m_CoinsBonusCooldown, OnComplete);
		}

		public void RefreshGemsBonus(Action<float> OnComplete)
		{
			RefreshBonus(Data.SaveData.GemsBonusLastActive, m_GemsBonusCooldown, OnComplete);
		}

		void RefreshBonus(DateTime _lastActive, float _cooldown, Action<float> OnComplete)
		{
			// This uses local time. A coins bonus taken 1000 s ago reports 2600 s left, and a
			// finished cooldown reports 0.
			double _passed = (DateTime.Now - _lastActive).TotalSeconds;
			OnComplete((float)Math.Max(0, _cooldown - _passed));
		}
		#endregion Bonus
	}
}
