/*
 * Holds the costume piece worn in each of the four slots (Kepala, Badan, Tangan, Kaki) and scales
 * a damage or hero health value by their effects. The setters only store the piece, and
 * ApplyEffect reads all four slots again on every call, so a changed piece applies to the next
 * value asked for.
 */
namespace Quanenex
{
	/// <summary>
	/// The costume worn on each slot; CustomDalangTatakan sets them from the save.
	/// </summary>
	public class DalangCostumManager : BaseClass
	{
		private CostumeStats m_Kepala;
		private CostumeStats m_Badan;
		private CostumeStats m_Tangan;
		private CostumeStats m_Kaki;

		#region Costume
		public CostumeStats Kepala
		{
			get
			{
				return m_Kepala;
			}
		}

		public CostumeStats Badan
		{
			get
			{
				return m_Badan;
			}
		}

		public CostumeStats Tangan
		{
			get
			{
				return m_Tangan;
			}
		}

		public CostumeStats Kaki
		{
			get
			{
				return m_Kaki;
			}
		}

		public void setKepala(CostumeStats _stats)
		{
			m_Kepala = _stats;
		}

		public void setBadan(CostumeStats _stats)
		{
			m_Badan = _stats;
		}

		public void setTangan(CostumeStats _stats)
		{
			m_Tangan = _stats;
		}

		public void setKaki(CostumeStats _stats)
		{
			m_Kaki = _stats;
		}
		#endregion Costume

		#region Effect
		/// <summary>
		/// Compounds like SpellBehavior.assignDalangCostumEffect: two +10% effects give 1.21x.
		/// </summary>
		public float getDamageEffect(float _damage, string _class)
		{
			return ApplyEffect(_damage, _class, EffectType.Damage);
		}

		public float getHeroHealthEffect(float _health, string _class)
		{
			return ApplyEffect(_health, _class, EffectType.Health);
		}

		float ApplyEffect(float _value, string _class, EffectType _type)
		{
			CostumeStats[] _worn = new CostumeStats[] { m_Kepala, m_Badan, m_Tangan, m_Kaki };

			for (int i = 0; i < _worn.Length; i++)
			{
				// Empty slots and pieces with no effects array are skipped, so with nothing worn
				// the value comes back unchanged.
				if (_worn[i] == null || _worn[i].effects == null)
				{
					continue;
				}

				for (int x = 0; x < _worn[i].effects.Length; x++)
				{
					CostumeEffect _effect = _worn[i].effects[x];
					// An effect counts only if it is of the asked type and its classEffect, as
					// text, equals _class exactly, with case included.
					if (_effect.effect == _type && _effect.classEffect.ToString() == _class)
					{
						// Each match multiplies the running value by (1 + jumlah): 100 with
						// effects of 0.1 and 0.1 becomes 110, then 121. A negative jumlah lowers
						// it, so -0.5 turns 100 into 50.
						_value = _value + (_value * _effect.jumlah);
					}
				}
			}

			return _value;
		}
		#endregion Effect
	}
}
