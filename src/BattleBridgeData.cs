using System;

namespace Quanenex
{
	/// <summary>
	/// What the menu hands to the battle scene.
	/// </summary>
	[Serializable]
	public class BattleBridgeData
	{
		public Quanenex.Data.StageResourceData BattleStageData;
	}
}
