/*
 * Keeps one instance alive across scene loads, and on a battle request stores the chosen stage in
 * BattleBridgeData before loading the battle scene by name.
 */
using UnityEngine.SceneManagement;
using Quanenex.Data;

namespace Quanenex
{
	/// <summary>
	/// Kept across scenes; carries the chosen stage from the menu into the battle.
	/// </summary>
	public class LoadingManager : BaseClass
	{
		private const string BATTLE_SCENE = "Battle";

		public static LoadingManager Instance;

		public BattleBridgeData BattleBridgeData = new BattleBridgeData();

		void Awake()
		{
			// A later copy, such as one that comes with a reloaded scene, destroys itself, so the
			// first instance and its stored stage survive.
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}

			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		#region Loading
		public void LoadBattle(StageResourceData _stage)
		{
			BattleBridgeData.BattleStageData = _stage;

			if (LoadingRandom != null)
			{
				LoadingRandom.SetLoadingImage();
			}

			SceneManager.LoadScene(BATTLE_SCENE);
		}
		#endregion Loading
	}
}
