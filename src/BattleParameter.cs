using System;

namespace Quanenex
{
	/// <summary>
	/// What a hit sends with SendMessage("TakeDamage"): the damage and who dealt it.
	/// </summary>
	[Serializable]
	public class DamageParameter
	{
		public float Damage;
		public BaseClass Sender;
	}

	/// <summary>
	/// A slow-down: for timer seconds the movement speed drops by percentage (0..1).
	/// </summary>
	public class SlowParameter
	{
		public int timer;
		public float percentage;
	}
}
