using System;
using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// The detail panel's artwork of one card, one object per tier of 10 levels.
	/// </summary>
	[Serializable]
	public class CharacterIdleClass
	{
		public string ID;
		public GameObject[] Object;
	}
}
