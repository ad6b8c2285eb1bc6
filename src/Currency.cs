using System;

namespace Quanenex
{
	/// <summary>
	/// A whole-number amount kept in the save (coins, gems, card level and stock).
	/// </summary>
	[Serializable]
	public class Currency
	{
		private long m_Value;

		public Currency(int _value)
		{
			m_Value = _value;
		}

		#region Display
		public long DisplayLong
		{
			get
			{
				return m_Value;
			}
		}

		public string Display
		{
			get
			{
				return m_Value.ToString();
			}
		}
		#endregion Display

		#region Change
		public void IncreaseBy(int _value)
		{
			m_Value += _value;
		}

		public void DecreaseBy(int _value)
		{
			m_Value -= _value;
		}

		public bool CanBeDecreasedBy(int _value)
		{
			return m_Value >= _value;
		}
		#endregion Change
	}
}
