// What the scene assets would hold: the card roster (prefabs with stats), prices, rewards, mining sites, stages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Data;
using Quanenex.Data;
using Quanenex.UI;

namespace Quanenex.Host
{
	/// <summary>
	/// The roster as prefabs: inactive-held GameObjects under a DontDestroyOnLoad holder, the way
	/// ResourceManager's lists would point at prefab assets.
	/// </summary>
	public static class Roster
	{
		/// <summary>ID | class (M melee, R ranged, T tank) | rank | race | health | attack | attack speed | move speed | mana | cooldown</summary>
		public static readonly string[] Heroes =
		{
			"Petruk|M|Common|Wayang|60|12|Normal|Normal|3|4",
			"Gareng|R|Common|Wayang|45|10|Normal|Normal|3|4",
			"Emak Emak|R|Common|Manusia|50|11|Fast|Slow|4|5",
			"Tuyul|M|Common|Makhluk_Halus|35|8|Fast|Fast|2|3",
			"Ormas|T|Common|Manusia|120|6|Slow|Slow|5|6",
			"Kang Ojek|M|Common|Manusia|55|11|Normal|Fast|3|4",
			"Mister Tukal|T|Rare|Manusia|160|8|Slow|VSlow|5|7",
			"Si Pitung|M|Rare|Manusia|80|16|Normal|Normal|4|5",
			"Anak STM|M|Rare|Manusia|70|15|Fast|Normal|4|5",
			"Ucok Baba|T|Rare|Manusia|180|9|VSlow|VSlow|6|7",
			"Si Buta|M|Epic|Manusia|100|22|Fast|Normal|5|6",
			"Wiro Sableng|M|Epic|Manusia|110|24|Normal|Fast|5|6",
			"Hiluk|R|Epic|Makhluk_Halus|80|20|Normal|Normal|5|6",
			"Gogon|R|Epic|Manusia|85|18|Fast|Normal|5|6",
			"Gundala Petir|M|Jawara|Manusia|150|30|Fast|Fast|7|8",
			"Bang Rhomi|R|Jawara|Manusia|130|28|Normal|Normal|7|8",
		};

		/// <summary>ID | spell class | rank | attack | radius x | radius y | mana | cooldown</summary>
		public static readonly string[] SpellRows =
		{
			"Tanah|SpellGround|Common|20|3|2|4|6",
			"Air|SpellWater|Common|15|3|2|4|6",
			"Petir|SpellThunder|Rare|25|2|2|5|8",
			"Api|SpellFire|Epic|35|3|2|6|9",
			"Meteor|SpellFire|Jawara|50|4|2|8|12",
		};

		/// <summary>Skill ID | name | description; the first by class from level 1, "amukan" from level 10.</summary>
		public static readonly string[] SkillRows =
		{
			"pukulan|Pukulan Keras|A heavy blow to the unit in front.",
			"lemparan|Lemparan Jitu|Hits from a distance.",
			"tameng|Tameng Baja|Takes the blows for the team.",
			"amukan|Amukan|Attacks faster for a while.",
		};

		public static readonly int[] UpgradeRequirement = { 2, 4, 10, 20, 50, 100, 200, 400, 800, 1000 };
		/// <summary>Rank | upgrade prices by level | frame prices by purchase count (coins for Common, gems above).</summary>
		public static readonly string[] Prices =
		{
			"Common|100,200,400,800,1500,3000,6000,10000|500,1000,2000,4000",
			"Rare|200,400,800,1600,3000,6000,12000,20000|10,20,40,80",
			"Epic|400,800,1600,3200,6000,12000,24000,40000|20,40,80,160",
			"Jawara|800,1600,3200,6400,12000,24000,48000,80000|50,100,200,400",
		};

		static GameObject s_Holder;
		public static List<BasicBehaviour> Characters = new List<BasicBehaviour>();
		public static List<SpellBehavior> Spells = new List<SpellBehavior>();

		public static string Name(string _id)
		{
			return _id.Replace(' ', '_');
		}

		/// <summary>Builds the prefabs once per engine run (again after Engine.Reset destroyed them).</summary>
		public static void Ensure()
		{
			if (s_Holder)
			{
				return;
			}
			s_Holder = new GameObject("Roster");
			s_Holder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(s_Holder);
			Characters = Heroes.Select(r => Hero(r.Split('|'))).ToList();
			Spells = SpellRows.Select(r => Spell(r.Split('|'))).ToList();
		}

		static float ParseFloat(string _s)
		{
			return float.Parse(_s, CultureInfo.InvariantCulture);
		}

		static BasicBehaviour Hero(string[] r)
		{
			GameObject _go = Make.Go(Name(r[0]), s_Holder.transform);
			BasicBehaviour b = r[1] == "M" ? _go.AddComponent<MeleeCharacter>() : r[1] == "R" ? (BasicBehaviour)_go.AddComponent<RangedCharacter>() : _go.AddComponent<TankerCharacter>();
			b.ID = r[0];
			b.Stats = new CharacterStats
			{
				Rank = (CharacterRank)Enum.Parse(typeof(CharacterRank), r[2]),
				ras = new RasData { Type = (RasType)Enum.Parse(typeof(RasType), r[3]) },
				Icons = Enumerable.Range(1, 5).Select(i => Make.Sprite(r[0] + " " + i)).ToArray(),
				Health = ParseFloat(r[4]), HealthMultiplier = 0.1f, Attack = ParseFloat(r[5]), AttackMultiplier = 0.1f,
				AttackSpeed = new AttackSpeedValue { Type = (SpeedType)Enum.Parse(typeof(SpeedType), r[6]) },
				MovementSpeed = new SpeedValue { Type = (SpeedType)Enum.Parse(typeof(SpeedType), r[7]) },
				ManaUsage = ParseFloat(r[8]), EnemyManaUsage = ParseFloat(r[8]), Cooldown = ParseFloat(r[9]), EnemyCooldown = ParseFloat(r[9]) + 2, CooldownMultiplier = -0.02f,
				Skills = new List<CharacterSkillData>
				{
					new CharacterSkillData { SkillID = r[1] == "M" ? "pukulan" : r[1] == "R" ? "lemparan" : "tameng", MinLevel = 1 },
					new CharacterSkillData { SkillID = "amukan", MinLevel = 10 },
				},
			};
			Body(_go, new Vector2(1f, 1f), b);
			_go.AddComponent<SpriteRenderer>().sprite = Make.Sprite(r[0]);
			if (r[1] == "R")
			{
				Body(Make.Go("Range", _go.transform), new Vector2(4f, 1f), b);
			}
			return b;
		}

		static void Body(GameObject _go, Vector2 _size, BasicBehaviour _owner)
		{
			BoxCollider2D c = _go.AddComponent<BoxCollider2D>();
			c.isTrigger = true;
			c.size = _size;
			_go.AddComponent<TriggerReceiver>().Behaviour = _owner;
		}

		static SpellBehavior Spell(string[] r)
		{
			GameObject _go = Make.Go(Name(r[0]), s_Holder.transform);
			_go.AddComponent<BoxCollider2D>().isTrigger = true;
			Animator _anim = _go.AddComponent<Animator>();
			_anim.AddEvent("attack", 0.1f, "playStartSound");
			_anim.AddEvent("attack", 0.5f, "giveSpellDamage");
			_anim.AddEvent("attack", 0.5f, "playExecuteSound");
			_anim.AddEvent("attack", 1f, "DestroySpell");
			SpriteRenderer _image = _go.AddComponent<SpriteRenderer>();
			_image.sprite = Make.Sprite(r[0]);
			SpellBehavior s = (SpellBehavior)_go.AddComponent(typeof(SpellBehavior).Assembly.GetType("Quanenex." + r[1]));
			s.ID = r[0];
			s.Anim = _anim;
			s.SpellImage = _image;
			s.SpellStart = new AudioClip(r[0] + " start");
			s.SpellSound = new AudioClip(r[0] + " hit");
			Make.Set(s, "Stats", new SpellStats
			{
				Rank = (CharacterRank)Enum.Parse(typeof(CharacterRank), r[2]),
				Icon = Make.Sprite(r[0] + " icon"),
				Attack = ParseFloat(r[3]), AttackMultiplier = 0.1f,
				SpellRadius = new List<SpellRadiusLevel> { new SpellRadiusLevel { Level = 1, Radius = new Vector2(ParseFloat(r[4]), ParseFloat(r[5])) }, new SpellRadiusLevel { Level = 10, Radius = new Vector2(ParseFloat(r[4]) + 1, ParseFloat(r[5])) } },
				ManaUsage = ParseFloat(r[6]), EnemyManaUsage = ParseFloat(r[6]) / 2, Cooldown = ParseFloat(r[7]), EnemyCooldown = ParseFloat(r[7]) + 2, CooldownMultiplier = -0.02f,
			});
			return Make.Fill(s);
		}

		#region Tables
		public static void FillResources(ResourceManager _r)
		{
			_r.Characters = new List<BasicBehaviour>(Characters);
			_r.Spells = new List<SpellBehavior>(Spells);
			_r.Skills = SkillRows.Select(x => x.Split('|')).Select(x => new CharacterSkillResource { ID = x[0], Icon = Make.Sprite(x[0]), Name = x[1], Description = x[2] }).ToList();
			_r.UpgradeRequirement = UpgradeRequirement.ToList();
			_r.CharacterResource = new CharacterResourceData
			{
				Prices = Prices.Select(x => x.Split('|')).Select(x => new CardPriceData
				{
					Rank = (CharacterRank)Enum.Parse(typeof(CharacterRank), x[0]),
					UpgradePrice = x[1].Split(',').Select(int.Parse).ToList(),
					FramePrice = x[2].Split(',').Select(int.Parse).ToList(),
				}).ToList(),
			};
			_r.hargaNormal = 100;
			_r.hargaLangka = 300;
			_r.hargaLegenda = 800;
			_r.hargaJawara = 2000;
		}

		public static void FillIncome(GPMIncomeMultiplier m)
		{
			m.MultiplierShop1 = 30; m.MultiplierShop2 = 50; m.MultiplierShop3 = 300; m.MultiplierShop4 = 2000;
			m.MultiplierChest1 = 20; m.MultiplierChest2 = 10; m.MultiplierChest3 = 50; m.MultiplierChest4 = 100; m.MultiplierChest5 = 200;
			m.MultiplierVIPFreeCoin1 = 30; m.MultiplierVIPFreeCoin2 = 40; m.MultiplierVIPFreeCoin3 = 50; m.MultiplierVIPFreeCoin4 = 60; m.MultiplierVIPFreeCoin5 = 80;
			m.MultiplierChestVIP1 = 100; m.MultiplierChestVIP2 = 200; m.MultiplierChestVIP3 = 300; m.MultiplierChestVIP4 = 500;
			m.MultiplierSpecialOffer1 = 50; m.MultiplierSpecialOffer2 = 100; m.MultiplierSpecialOffer3 = 150; m.MultiplierSpecialOffer4 = 200; m.MultiplierSpecialOffer5 = 300;
			m.MultiplierTopUp1 = 20; m.MultiplierTopUp2 = 50; m.MultiplierTopUp3 = 100; m.MultiplierTopUp4 = 200;
		}

		/// <summary>Day | coins (× total GPM) | gems | hero card | amount | chest | VIP tier | VIP multiplier</summary>
		public static readonly string[] DailyRewards =
		{
			"1|10|0||0|none|none|1",
			"2|0|10||0|none|vip2|2",
			"3|0|0|Tuyul|10|none|vip3|2",
			"4|0|0||0|normal|none|1",
			"5|20|0||0|none|vip2|2",
			"6|0|20||0|none|vip4|3",
			"7|30|30|Si Pitung|20|rare|vip5|2",
		};

		public static RewardPrize Daily(string[] r)
		{
			return new RewardPrize
			{
				coin = int.Parse(r[1]), gems = int.Parse(r[2]), heroCard = r[3], heroCardAmount = int.Parse(r[4]),
				chest = (chestPrize)Enum.Parse(typeof(chestPrize), r[5]), VIPs = (vipBonusType)Enum.Parse(typeof(vipBonusType), r[6]), VIPPrizeMultiplier = int.Parse(r[7]),
			};
		}

		/// <summary>GPM | capacity | unlock price | player level to unlock</summary>
		public static readonly int[][] MiningSites =
		{
			new[] { 100, 1000, 0, 1 },
			new[] { 200, 3000, 10000, 1 },
			new[] { 400, 8000, 50000, 5 },
			new[] { 800, 20000, 200000, 10 },
			new[] { 1600, 50000, 1000000, 20 },
		};

		public static StageResourceData Stage(string _id, string _chapter, MapIdentity _map, params string[] _deck)
		{
			return new StageResourceData
			{
				StageID = _id, ChapterName = _chapter,
				EnemyDeck = _deck.Select(d => new StageEnemyCard { CardID = d, CardType = Spells.Exists(s => s.ID == d) ? CardType.Spell : CardType.Character, Level = 1 }).ToList(),
				DropCoin = true, CoinMin = 10, CoinMax = 50, CoinShow = 3,
				DropGem = true, GemMin = 1, GemMax = 3, GemShow = 1,
				DropBuffHeal = true, DropBuffIncreaseDamage = true, DropBuffStunEnemies = true, DropBuffReduceDamageEnemies = true, DropBuffSlowDownMove = true,
				Environtment = new EnvironmentData { MapEffectID = _map },
			};
		}
		#endregion Tables
	}
}
