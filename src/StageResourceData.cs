using System;
using System.Collections.Generic;

namespace Quanenex
{
	[Serializable]
	public class EnvironmentData
	{
		public MapIdentity MapEffectID;
	}
}

namespace Quanenex.Data
{
	/// <summary>
	/// One enemy card of a stage deck.
	/// </summary>
	[Serializable]
	public class StageEnemyCard
	{
		public string CardID;
		public CardType CardType;
		public int Level = 1;
	}

	/// <summary>
	/// One stage: its names, the enemy deck, what may drop in its battle and its map effect.
	/// </summary>
	[Serializable]
	public class StageResourceData
	{
		public string StageID;
		public string ChapterName;

		public List<StageEnemyCard> EnemyDeck = new List<StageEnemyCard>();

		#region Drop
		public bool DropCoin;
		public int CoinMin;
		public int CoinMax;
		public int CoinShow;

		public bool DropGem;
		public int GemMin;
		public int GemMax;
		public int GemShow;

		public bool DropBuffHeal;
		public bool DropBuffIncreaseDamage;
		public bool DropBuffStunEnemies;
		public bool DropBuffReduceDamageEnemies;
		public bool DropBuffSlowDownMove;
		#endregion Drop

		public EnvironmentData Environtment = new EnvironmentData();
	}
}
