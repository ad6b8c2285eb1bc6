/*
 * Changes the coin and gem balances kept in the save data and asks the menu to redraw them. Each
 * add also raises a matching lifetime history counter, which reductions leave alone. Nothing here
 * saves, so the caller decides when to call Data.SaveGameData.
 */
namespace Quanenex
{
	public class InventoryManager : BaseClass
	{
		#region Display
		public long GemsDisplayLong
		{
			get
			{
				return Data.SaveData.Gems.DisplayLong;
			}
		}

		public long PlayerLevelDisplayNumber
		{
			get
			{
				return Data.SaveData.PlayerLevel.DisplayLong;
			}
		}
		#endregion Display

		#region Coins
		public bool HaveEnoughCoins(int _amount)
		{
			return Data.SaveData.Coins.CanBeDecreasedBy(_amount);
		}

		/// <summary>
		/// With _inBattle true the amount is still added; only the menu redraw is skipped.
		/// </summary>
		public void AddCoins(int _amount, bool _inBattle = false)
		{
			Data.SaveData.Coins.IncreaseBy(_amount);
			Data.SaveData.CoinsHstory.IncreaseBy(_amount);
			RefreshResource(_inBattle);
		}

		/// <summary>
		/// This does not check the balance itself; HaveEnoughCoins provides that check.
		/// </summary>
		public void ReduceCoins(int _amount)
		{
			Data.SaveData.Coins.DecreaseBy(_amount);
			RefreshResource(false);
		}
		#endregion Coins

		#region Gems
		public bool HaveEnoughGems(int _amount)
		{
			return Data.SaveData.Gems.CanBeDecreasedBy(_amount);
		}

		public void AddGems(int _amount, bool _inBattle = false)
		{
			Data.SaveData.Gems.IncreaseBy(_amount);
			Data.SaveData.GemsHistory.IncreaseBy(_amount);
			RefreshResource(_inBattle);
		}

		/// <summary>
		/// This does not check the balance itself; HaveEnoughGems provides that check.
		/// </summary>
		public void ReduceGems(int _amount)
		{
			Data.SaveData.Gems.DecreaseBy(_amount);
			RefreshResource(false);
		}
		#endregion Gems

		void RefreshResource(bool _inBattle)
		{
			// The battle scene has no menu, so its texts are written when the menu loads again.
			if (!_inBattle && UI != null)
			{
				UI.RefreshResourceText();
			}
		}
	}
}
