using System;
using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// One effect of a costume: jumlah (0.1 = +10%) on the Damage or Health of one class.
	/// </summary>
	[Serializable]
	public class CostumeEffect
	{
		public ClassType classEffect;
		public EffectType effect;
		public float jumlah;
	}

	/// <summary>
	/// A costume: its name (the accessory group it shows), its body slot and its effects.
	/// </summary>
	[Serializable]
	public class CostumeStats
	{
		public string namaCostum;
		public AtributType TipeAtribut;
		public CostumeEffect[] effects = new CostumeEffect[0];
	}

	[Serializable]
	public class CostumeItemUI
	{
		public CostumeStats stats;
	}

	/// <summary>
	/// The accessory objects of one costume, shown together on the puppet.
	/// </summary>
	[Serializable]
	public class DalangObjectGroup
	{
		public string name;
		public GameObject[] acceccory;
	}
}
