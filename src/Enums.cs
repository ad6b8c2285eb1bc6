/*
 * Enumerations shared across the game: card kind, rank, class, speed and faction; costume slots
 * and effect kinds; build region, language, menu window and map condition; and the VIP bonus level
 * and chest prize kinds.
 */
namespace Quanenex
{
	#region Card
	public enum CardType
	{
		Character,
		Spell
	}

	public enum CharacterRank
	{
		Common,
		Rare,
		Epic,
		Jawara
	}

	public enum ClassType
	{
		Fighter,
		Range,
		Tank,
		Sihir
	}

	public enum SpeedType
	{
		VSlow,
		Slow,
		Normal,
		Fast
	}

	/// <summary>
	/// Faction of a character; an underscore is shown as a space (DetailCharacterUI).
	/// </summary>
	public enum RasType
	{
		Manusia,
		Wayang,
		Makhluk_Halus
	}
	#endregion Card

	#region Costume
	public enum AtributType
	{
		Kepala,
		Badan,
		Tangan,
		Kaki
	}

	/// <summary>
	/// Selects which of a costume's effects DalangCostumManager.ApplyEffect applies to a value.
	/// </summary>
	public enum EffectType
	{
		Damage,
		Health
	}
	#endregion Costume

	#region Game
	public enum BuildType
	{
		International,
		Indonesia,
		Thailand,
		China
	}

	public enum Languages
	{
		English,
		Indonesian,
		Thailand,
		China
	}

	public enum UIWindowPosition
	{
		MainMenu,
		Shop,
		ChestReward
	}

	public enum MapIdentity
	{
		None,
		Rain,
		Fog
	}
	#endregion Game
}

namespace Quanenex.UI
{
	public enum vipBonusType
	{
		none,
		vip1,
		vip2,
		vip3,
		vip4,
		vip5
	}
}

namespace Data
{
	public enum chestPrize
	{
		none,
		normal,
		rare,
		epic
	}
}
