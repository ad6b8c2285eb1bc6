/*
 * Declares an empty manager component and two serializable records: one wrapping a SaveData, one
 * holding three achievement ID strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Quanenex
{
	public class FacebookManager : BaseClass
	{
	}

	[Serializable]
	public class SavedDataBundle
	{
		public SaveData GameData;
	}




	[Serializable]
	public class AchievmentList
	{
		public string AchievmentID;
		public string AchievmentGoogle;
		public string AchievmentApple;

	}

}
