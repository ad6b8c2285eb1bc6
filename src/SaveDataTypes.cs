using System;
using System.Collections.Generic;

namespace Quanenex
{
	#region Stage
	[Serializable]
	public class StageSaveData
	{
		public string StageID;

		public StageSaveData(string _id)
		{
			StageID = _id;
		}
	}

	/// <summary>
	/// The enemy deck kept for one stage, so the same opponent waits there until replaced.
	/// </summary>
	[Serializable]
	public class StageEnemyData
	{
		public string StageID;
		public string EnemyName;
		public List<CardData> StageEnemy = new List<CardData>();

		public StageEnemyData(string _id)
		{
			StageID = _id;
		}
	}
	#endregion Stage

	#region Tutorial
	[Serializable]
	public class TutorialData
	{
		public bool TutorialActive;
		public string LastTutorialID = string.Empty;
		public int LastSubTutorialID;
		public List<string> CompletedTutorial = new List<string>();
	}
	#endregion Tutorial

	#region Costume
	/// <summary>
	/// Names of the costumes worn per body slot; each is the name of a costume container.
	/// </summary>
	[Serializable]
	public class DalangSavedCostums
	{
		public string Kepala;
		public string Badan;
		public string Tangan;
		public string Kaki;
	}

	[Serializable]
	public class CostumeListData
	{
	}
	#endregion Costume

	#region PVP
	[Serializable]
	public class PVPData
	{
		/// <summary>
		/// Empty until the player enters a name; DataManager opens the name panel while it is.
		/// </summary>
		public string UserName = string.Empty;
		public List<string> PVPRewardedID = new List<string>();
	}
	#endregion PVP
}
