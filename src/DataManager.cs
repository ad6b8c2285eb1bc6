/*
 * Keeps the player's whole save state in one serializable SaveData object and reads and writes it
 * as a single binary file in Unity's persistent data folder. SaveData holds the currencies,
 * timers, party, card inventory, and stage and enemy records, along with the methods that change
 * them. Its random card rewards pick a rank's character or spell list, split it into owned and
 * unowned cards, and add the drawn card to the inventory. DataManager owns one SaveData, which
 * DoAwake or the first SaveData read loads, and SaveGameData writes the whole object back over the
 * file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
namespace Quanenex
{
	/// <summary>
	/// Marked serializable so BinaryFormatter can write and read the whole object graph, which
	/// means every type held in its fields must be serializable too.
	/// </summary>
	[Serializable()]
	public class SaveData
	{
		/// <summary>
		/// The Currency fields start null, and NewSaveData sets the starting amounts; a loaded save
		/// keeps whatever values were written.
		/// </summary>
		[HideInInspector]
		public Currency PlayerLevel;
		[HideInInspector]
		public Currency Coins;
		[HideInInspector]
		public Currency CoinsHstory;
		[HideInInspector]
		public Currency Gems;
		[HideInInspector]
		public Currency GemsHistory;
		[HideInInspector]
		public Currency GemsVIPHistory;
		[HideInInspector]
		public Currency Experience;

			public CostumeListData ItemDalangData;
			public DalangSavedCostums UsedCostums;

		/// <summary>
		/// Any DateTime field that NewSaveData does not set stays at DateTime.MinValue in a new
		/// save.
		/// </summary>
		public DateTime ChestBonusLastActive;
		public DateTime CoinsBonusLastActive;
		public DateTime GemsBonusLastActive;
		public DateTime LastSubscribtionTake;
		public DateTime LastStarterPackActive;

		public DateTime VipFreeCommonChestLastActive;
		public DateTime VipFreeRareChestLastActive;
		public DateTime VipFreeEpicChestLastActive;

		public DateTime pvpChestCoinLastActive;
		public DateTime pvpChestGemsLastActive;
		public DateTime pvpChestCardLastActive;

		public bool canChest2;
		public bool canChest3;
		public bool canChest4;
		public bool canChest5;
		public bool doneStarterPack;

		public int pvpChestCounter;

		public int chestOpen;


		public string FacebookID;
		public int InAppBuyCounter;
		public int VipChestHistory;

		public bool vip1Done;
		public bool vip2Done;
		public bool vip3Done;
		public bool vip4Done;
		public bool vip5Done;

		public int VipLevel ;

		public int dailyRewardCounter ;
		public DateTime currentDailyDate;
		public bool Berlangganan ;
		public bool OpenChestLangganan ;

		public bool GoogleSignIn ;

		/// <summary>
		/// In a new save only ms1Level and ms1LCapacity are set, both to 1; the rest of these start
		/// at zero.
		/// </summary>
		public int ms1Level;
		public int ms2Level;
		public int ms3Level;
		public int ms4Level;
		public int ms5Level;

		public int ms1LCapacity;
		public int ms2LCapacity;
		public int ms3LCapacity;
		public int ms4LCapacity;
		public int ms5LCapacity;

		public long ms1LastCpcty;
		public long ms2LastCpcty;
		public long ms3LastCpcty;
		public long ms4LastCpcty;
		public long ms5LastCpcty;

		public int languageId;


		#region Battle

		/// <summary>
		/// Party holds card IDs by slot, with an empty string for an empty slot. The capacity of 6
		/// creates no entries, so the slots exist only after NewSaveData adds six empty strings.
		/// </summary>
		[SerializeField]
		public List<string> Party = new List<string>(6);

		public List<CardData> CardInventory = new List<CardData>();

		/// <summary>
		/// Left empty here; LoadData sets a default stage when a loaded save has none.
		/// </summary>
		public string CurrentStage = string.Empty;
		public List<StageSaveData> Stages = new List<StageSaveData>();

		public List<StageEnemyData> StagesEnemies = new List<StageEnemyData>();

		#endregion Battle
		
		#region PVP
		public string CurrentChapter;
		public PVPData PVPData = new PVPData();
		#endregion PVP
		
		#region Tutorial
		public TutorialData Tutorial = new TutorialData();
		#endregion Tutorial
		
		#region Rate Review
		public DateTime RateReviewLastOpenTime;
		public int RateReviewCounter;
		public bool RateReviewDontDisplayAgain;
		public bool RateReviewOpened;
		#endregion Rate Review
		#region Facebook
		public bool LoggedInToFacebook;
		#endregion Facebook

		/// <summary>
		/// BinaryFormatter builds loaded objects without running this constructor or the field
		/// initializers, so these lists apply only to saves made with new SaveData().
		/// </summary>
		public SaveData()
		{
			Party = new List<string>(6);
			CardInventory = new List<CardData>();
		}

		/// <summary>
		/// Matches the exact ID against every party slot, so an empty ID matches any empty slot.
		/// </summary>
		public bool CardActive(string _id)
		{
			return Party.Exists(p => p == _id);
		}

		/// <summary>
		/// Overwrites the slot without checking whether the ID already sits in another slot. The
		/// index must be below Party.Count, not merely below the capacity of 6.
		/// </summary>
		public void ActivateCard(string _id, int _partyIndex)
		{
			Party[_partyIndex] = _id;
		}

		/// <summary>
		/// Sets the slot to an empty string instead of removing it, so the indexes of later slots
		/// stay where they are.
		/// </summary>
		public void DeactivateCard(int _partyIndex)
		{
			Party[_partyIndex] = string.Empty;
		}

		public bool HasCard(string _id)
		{
			return CardInventory.Exists(c => c.CardID == _id);
		}

		public CardData GetCard(string _id)
		{
			return CardInventory.Find(c => c.CardID == _id);
		}

		/// <summary>
		/// Returns the stored card in both cases. An existing card only gains _stock and keeps its
		/// type; a new one starts at level 1 holding _stock. Calling AddCard("X", type, 5) twice
		/// gives one card with stock 10.
		/// </summary>
		public CardData AddCard(string _id, CardType _type, int _stock = 0)
		{
			CardData _card;

			if (HasCard(_id))
			{
				_card = CardInventory.Find(c => c.CardID == _id);
				if (_card != null)
				{
					_card.CardStock.IncreaseBy(_stock);
				}
			}
			else
			{
				_card = new CardData();
				_card.CardID = _id;
				_card.CardLevel = new Currency(1);
				_card.CardType = _type;
				_card.CardStock = new Currency(_stock);

				CardInventory.Add(_card);
			}

			return _card;
		}

		/// <summary>
		/// Compares the card's stock with the upgrade requirement for its current level; an unowned
		/// ID gives false.
		/// </summary>
		public bool CanUpgradeCard(string _id)
		{
			bool _can = false;

			CardData _card = CardInventory.Find(c => c.CardID == _id);
			if (_card != null)
			{
				if (_card.CardStock.CanBeDecreasedBy(GlobalManager.Instance.m_Resource.GetCharacterUpgradeRequirement((int)_card.CardLevel.DisplayLong)))
				{
					_can = true;
				}
			}

			return _can;
		}

		/// <summary>
		/// Does no stock check of its own, since CanUpgradeCard makes that decision. The
		/// requirement is read before the level rises, so a level 3 card pays the level 3 cost.
		/// OnComplete runs only when the card exists.
		/// </summary>
		public void UpgradeCard(string _id, Action OnComplete)
		{
			CardData _card = CardInventory.Find(c => c.CardID == _id);
			if (_card != null)
			{
				int _requirement = GlobalManager.Instance.m_Resource.GetCharacterUpgradeRequirement((int)_card.CardLevel.DisplayLong);

				_card.CardLevel.IncreaseBy(1);
				_card.CardStock.DecreaseBy(_requirement);

				if (OnComplete != null)
				{
					OnComplete();
				}
			}
		}

		/// <summary>
		/// Adds frames to the card's stock and counts the purchase in CardStockBuyCount. For an
		/// unowned ID it changes nothing and returns false.
		/// </summary>
		public bool AddCardFrame(string _id, int _frameAmount)
		{
			bool _success = false;

			CardData _card = CardInventory.Find(c => c.CardID == _id);
			if (_card != null)
			{
				_card.CardStock.IncreaseBy(_frameAmount);
				_card.CardStockBuyCount += 1;
				_success = true;
			}

			return _success;
		}

		/// <summary>
		/// Roughly 15% of calls aim for an unowned card (value above 0.85), and about 40% draw from
		/// the Common spell list (value above 0.6); the rest draw a Common character. If any ID in
		/// CharacterSkip names a spell resource, the spell draw becomes a character draw.
		/// </summary>
		public CardRewardData GenerateFreeRandomCard(int StockAmount, List<string> CharacterSkip = null)
		{
			bool _newCard = false;

			float _random = UnityEngine.Random.value;
			if (_random > 0.85f)
			{
				_newCard = true;
			}

			float _randomRank = UnityEngine.Random.value;
			if (_randomRank > 0.6)
			{
				bool _skipHasSpell = false;
				if (CharacterSkip != null)
				{
					if (CharacterSkip.Count != 0)
					{
						for (int i = 0; i < CharacterSkip.Count; i++)
						{
							if (GlobalManager.Instance.m_Resource.GetSpellResource(CharacterSkip[i]) != null)
							{
								_skipHasSpell = true;
							}
						}
					}
				}
				
				if (_skipHasSpell)
				{
					return GenerateRandomCharacterCard(_newCard, CharacterRank.Common, StockAmount, CharacterSkip);
				}
				else
				{
					return GenerateRandomSpellCard(_newCard, CharacterRank.Common, StockAmount, CharacterSkip);
				}
			}

			return GenerateRandomCharacterCard(_newCard, CharacterRank.Common, StockAmount, CharacterSkip);
		}

		/// <summary>
		/// Same shape as GenerateFreeRandomCard with different odds: about half the calls aim for
		/// an unowned card, and about 10% (value above 0.9) draw a spell.
		/// </summary>
		public CardRewardData GenerateRandomCommonCard(int StockAmount, List<string> CharacterSkip = null)
		{
			bool _newCard = false;

			float _random = UnityEngine.Random.value;
			if (_random > 0.5f)
			{
				_newCard = true;
			}

			float _randomRank = UnityEngine.Random.value;
			if (_randomRank > 0.9f)
			{
				bool _skipHasSpell = false;
				if (CharacterSkip != null)
				{
					for (int i = 0; i < CharacterSkip.Count; i++)
					{
						if (GlobalManager.Instance.m_Resource.GetSpellResource(CharacterSkip[i]) != null)
						{
							_skipHasSpell = true;
						}
					}
				}
				
				if (_skipHasSpell)
				{
					return GenerateRandomCharacterCard(_newCard, CharacterRank.Common, StockAmount, CharacterSkip);
				}
				else
				{
					return GenerateRandomSpellCard(_newCard, CharacterRank.Common, StockAmount, CharacterSkip);
				}
			}

			return GenerateRandomCharacterCard(_newCard, CharacterRank.Common, StockAmount, CharacterSkip);
		}

		/// <summary>
		/// Same odds and skip handling as GenerateRandomCommonCard, drawing from the Epic lists.
		/// </summary>
		public CardRewardData GenerateRandomEpicCard(int StockAmount, List<string> CharacterSkip = null)
		{
			bool _newCard = false;

			float _random = UnityEngine.Random.value;
			if (_random > 0.5f)
			{
				_newCard = true;
			}

			float _randomRank = UnityEngine.Random.value;
			if (_randomRank > 0.9f)
			{
				bool _skipHasSpell = false;
				if (CharacterSkip != null)
				{
					for (int i = 0; i < CharacterSkip.Count; i++)
					{
						if (GlobalManager.Instance.m_Resource.GetSpellResource(CharacterSkip[i]) != null)
						{
							_skipHasSpell = true;
						}
					}
				}
				
				if (_skipHasSpell)
				{
					return GenerateRandomCharacterCard(_newCard, CharacterRank.Epic, StockAmount, CharacterSkip);
				}
				else
				{
					return GenerateRandomSpellCard(_newCard, CharacterRank.Epic, StockAmount, CharacterSkip);
				}
			}

			return GenerateRandomCharacterCard(_newCard, CharacterRank.Epic, StockAmount, CharacterSkip);
		}

		/// <summary>
		/// Same odds as GenerateRandomCommonCard for the Jawara lists. It also falls back to a
		/// character draw when the resource returns no Jawara spell list.
		/// </summary>
		public CardRewardData GenerateRandomJawaraCard(int StockAmount, List<string> CharacterSkip = null)
		{
			bool _newCard = false;

			float _random = UnityEngine.Random.value;
			if (_random > 0.5f)
			{
				_newCard = true;
			}

			float _randomRank = UnityEngine.Random.value;
			if (_randomRank > 0.9f)
			{
				bool _skipHasSpell = false;
				if (CharacterSkip != null)
				{
					for (int i = 0; i < CharacterSkip.Count; i++)
					{
						if (GlobalManager.Instance.m_Resource.GetSpellResource(CharacterSkip[i]) != null)
						{
							_skipHasSpell = true;
						}
					}
				}

				// The spell draw reads the list's Count, so a null list sends the call down the
				// character path instead.
				if (GlobalManager.Instance.m_Resource.GetRankedSpellResourceList(CharacterRank.Jawara) == null)
				{
					_skipHasSpell = true;
				}
				
				if (_skipHasSpell)
				{
					return GenerateRandomCharacterCard(_newCard, CharacterRank.Jawara, StockAmount, CharacterSkip);
				}
				else
				{
					return GenerateRandomSpellCard(_newCard, CharacterRank.Jawara, StockAmount, CharacterSkip);
				}
			}

			return GenerateRandomCharacterCard(_newCard, CharacterRank.Jawara, StockAmount, CharacterSkip);
		}

		/// <summary>
		/// Same odds and skip handling as GenerateRandomCommonCard, drawing from the Rare lists.
		/// </summary>
		public CardRewardData GenerateRandomRareCard(int StockAmount, List<string> CharacterSkip = null)
		{
			bool _newCard = false;

			float _random = UnityEngine.Random.value;
			if (_random > 0.5f)
			{
				_newCard = true;
			}

			float _randomRank = UnityEngine.Random.value;
			if (_randomRank > 0.9f)
			{
				bool _skipHasSpell = false;
				if (CharacterSkip != null)
				{
					for (int i = 0; i < CharacterSkip.Count; i++)
					{
						if (GlobalManager.Instance.m_Resource.GetSpellResource(CharacterSkip[i]) != null)
						{
							_skipHasSpell = true;
						}
					}
				}
				
				if (_skipHasSpell)
				{
					return GenerateRandomCharacterCard(_newCard, CharacterRank.Rare, StockAmount, CharacterSkip);
				}
				else
				{
					return GenerateRandomSpellCard(_newCard, CharacterRank.Rare, StockAmount, CharacterSkip);
				}
			}

			return GenerateRandomCharacterCard(_newCard, CharacterRank.Rare, StockAmount, CharacterSkip);
		}

		/// <summary>
		/// Splits the rank's characters into unowned ones, left in _rankedCharacterList, and owned
		/// ones, then removes skipped IDs, picks one at random and adds _stock to it through
		/// AddCard. A new-card request picks from the unowned list and falls back to the owned list
		/// when it is empty. Any other request picks from the owned list and falls back to the
		/// unowned list.
		/// </summary>
		private CardRewardData GenerateRandomCharacterCard(bool newCard, CharacterRank _rank, int _stock, List<string> CharacterSkip)
		{
			CardRewardData cardData = new CardRewardData();
			List<BasicBehaviour> _ownedCharacter = new List<BasicBehaviour>();
			List<BasicBehaviour> _rankedCharacterList = GlobalManager.Instance.m_Resource.GetRankedCharacterResourceList(_rank);

			// HasCard looks in CardInventory, so ownership is judged against the inventory as it
			// stands at the time of the call.
			for (int i = 0; i < _rankedCharacterList.Count; i++)
			{
				if (HasCard(_rankedCharacterList[i].ID))
				{
					_ownedCharacter.Add(_rankedCharacterList[i]);
				}
			}

			// Removal happens in a second loop so the first loop's indexes into
			// _rankedCharacterList stay valid while it runs.
			for (int i = 0; i < _ownedCharacter.Count; i++)
			{
				_rankedCharacterList.Remove(_ownedCharacter[i]);
			}

			// Example: unowned {A, B}, owned {C}, skip {A, C}. A is removed because 3 > 1, and C
			// is removed because 2 > 1, leaving only B to draw.
			if(CharacterSkip != null)
			{
				int i = 0;
				while(i < CharacterSkip.Count)
				{
					// A skip never takes the last card left to draw.
					if (_rankedCharacterList.Exists(c => c.ID == CharacterSkip[i]) && _rankedCharacterList.Count + _ownedCharacter.Count > 1)
					{
						int Index = _rankedCharacterList.FindIndex(c => c.ID == CharacterSkip[i]);
						_rankedCharacterList.RemoveAt(Index);
					}

					if (_ownedCharacter.Exists(c => c.ID == CharacterSkip[i]))
					{
						if(_rankedCharacterList.Count + _ownedCharacter.Count > 1)
						{
							int Index = _ownedCharacter.FindIndex(c => c.ID == CharacterSkip[i]);
							_ownedCharacter.RemoveAt(Index);
						}
					}

					i+=1;
				}
			}
			

			CardData _cardData = new CardData();
			CardData _card;

			//new card
			if (newCard)
			{
				//has new card
				if (_rankedCharacterList.Count != 0)
				{
					int _randomIndex = UnityEngine.Random.Range(0, _rankedCharacterList.Count);


					// NewCard is set only when the chosen ID is not yet in the inventory. This
					// check has to run before AddCard, which would otherwise already have added
					// the card.
					if(CardInventory.Exists(c => c.CardID == _rankedCharacterList[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}
					_card = AddCard(_rankedCharacterList[_randomIndex].ID, CardType.Character, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Character;
					// The reward reports _stock, the amount just granted, not the card's new total
					// stock.
					_cardData.CardStock = new Currency(_stock);
				}
				//give same card
				else
				{
					int _randomIndex = UnityEngine.Random.Range(0, _ownedCharacter.Count);


					if(CardInventory.Exists(c => c.CardID == _ownedCharacter[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}

					_card = AddCard(_ownedCharacter[_randomIndex].ID, CardType.Character, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Character;
					_cardData.CardStock = new Currency(_stock);
				}
			}
			//same card
			else
			{
				// Requests that are not for a new card prefer an owned card, so duplicates go to
				// cards already collected while any exist.
				if (_ownedCharacter.Count != 0)
				{
					int _randomIndex = UnityEngine.Random.Range(0, _ownedCharacter.Count);


					if(CardInventory.Exists(c => c.CardID == _ownedCharacter[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}

					_card = AddCard(_ownedCharacter[_randomIndex].ID, CardType.Character, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Character;
					_cardData.CardStock = new Currency(_stock);
				}
				else
				{
					int _randomIndex = UnityEngine.Random.Range(0, _rankedCharacterList.Count);


					if(CardInventory.Exists(c => c.CardID == _rankedCharacterList[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}

					_card = AddCard(_rankedCharacterList[_randomIndex].ID, CardType.Character, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Character;
					_cardData.CardStock = new Currency(_stock);
				}
			}

			cardData.CardData = _cardData;

			return cardData;
		}

		/// <summary>
		/// Works like GenerateRandomCharacterCard on the rank's spell list, except that the skip
		/// guard applies to each list on its own: a skipped ID is removed only while its own list
		/// holds more than one spell.
		/// </summary>
		private CardRewardData GenerateRandomSpellCard(bool newCard, CharacterRank _rank, int _stock, List<string> CharacterSkip)
		{
			CardRewardData cardData = new CardRewardData();
			List<SpellBehavior> _ownedSpells = new List<SpellBehavior>();
			List<SpellBehavior> _rankedSpellList = GlobalManager.Instance.m_Resource.GetRankedSpellResourceList(_rank);

			for (int i = 0; i < _rankedSpellList.Count; i++)
			{
				if (HasCard(_rankedSpellList[i].ID))
				{
					_ownedSpells.Add(_rankedSpellList[i]);
				}
			}

			for (int i = 0; i < _ownedSpells.Count; i++)
			{
				_rankedSpellList.Remove(_ownedSpells[i]);
			}

			if(CharacterSkip != null)
			{
				int i = 0;
				while(i < CharacterSkip.Count)
				{
					// Example: unowned {A}, owned {B, C}, skip {A, B}. A stays because it is the
					// only unowned spell, while B is removed, leaving owned {C}.
					if (_rankedSpellList.Exists(c => c.ID == CharacterSkip[i]))
					{
						if(_rankedSpellList.Count > 1)
						{
							int Index = _rankedSpellList.FindIndex(c => c.ID == CharacterSkip[i]);
							_rankedSpellList.RemoveAt(Index);
						}
					}

					if (_ownedSpells.Exists(c => c.ID == CharacterSkip[i]))
					{
						if(_ownedSpells.Count > 1)
						{
							int Index = _ownedSpells.FindIndex(c => c.ID == CharacterSkip[i]);
							_ownedSpells.RemoveAt(Index);
						}
					}

					i+=1;
				}
			}

			CardData _cardData = new CardData();
			CardData _card;

			//new card
			if (newCard)
			{
				//has new card
				if (_rankedSpellList.Count != 0)
				{
					int _randomIndex = UnityEngine.Random.Range(0, _rankedSpellList.Count);

					if(CardInventory.Exists(c => c.CardID == _rankedSpellList[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}

					_card = AddCard(_rankedSpellList[_randomIndex].ID, CardType.Spell, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Spell;
					_cardData.CardStock = new Currency(_stock);
				}
				//give same card
				else
				{
					int _randomIndex = UnityEngine.Random.Range(0, _ownedSpells.Count);

					if(CardInventory.Exists(c => c.CardID == _ownedSpells[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}

					_card = AddCard(_ownedSpells[_randomIndex].ID, CardType.Spell, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Spell;
					_cardData.CardStock = new Currency(_stock);
				}
			}
			//same card
			else
			{
				if (_ownedSpells.Count != 0)
				{
					int _randomIndex = UnityEngine.Random.Range(0, _ownedSpells.Count);

					if(CardInventory.Exists(c => c.CardID == _ownedSpells[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}

					_card = AddCard(_ownedSpells[_randomIndex].ID, CardType.Spell, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Spell;
					_cardData.CardStock = new Currency(_stock);
				}
				else
				{
					int _randomIndex = UnityEngine.Random.Range(0, _rankedSpellList.Count);

					if(CardInventory.Exists(c => c.CardID == _rankedSpellList[_randomIndex].ID))
					{
						
					}
					else
					{
						cardData.NewCard = true;
					}

					_card = AddCard(_rankedSpellList[_randomIndex].ID, CardType.Spell, _stock);

					_cardData = new CardData();
					_cardData.CardID = _card.CardID;
					_cardData.CardLevel = _card.CardLevel;
					_cardData.CardType = CardType.Spell;
					_cardData.CardStock = new Currency(_stock);
				}
			}
			
			cardData.CardData = _cardData;

			return cardData;
		}

		public bool HasStage(string _id)
		{
			return Stages.Exists(s => s.StageID == _id);
		}

		/// <summary>
		/// Records a stage only once; a repeat call leaves the list unchanged and still returns
		/// true.
		/// </summary>
		public bool CompleteStage(string _id)
		{
			if (!Stages.Exists(s => s.StageID == _id))
			{
				Stages.Add(new StageSaveData(_id));
			}
            return true;
		}

		public bool HasStageEnemy(string _id)
		{
			return StagesEnemies.Exists(s => s.StageID == _id);
		}

		/// <summary>
		/// Returns null for an unknown stage. Otherwise it returns the stored list object itself,
		/// so changes made to it change the save.
		/// </summary>
		public List<CardData> GetStageEnemiesData(string _id)
		{
			if (HasStageEnemy(_id))
			{
				return StagesEnemies.Find(s => s.StageID == _id).StageEnemy;
			}

			return null;
		}

		/// <summary>
		/// Returns an empty string, not null, for an unknown stage.
		/// </summary>
		public string GetEnemyName(string _id)
		{
			if (HasStageEnemy(_id))
			{
				return StagesEnemies.Find(s => s.StageID == _id).EnemyName;
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns false, and adds no entry, when the stage has no enemy record.
		/// </summary>
		public bool ReplaceEnemyName(string _id, string _name)
		{
			if (HasStageEnemy(_id))
			{
				StageEnemyData stageData = StagesEnemies.Find(s => s.StageID == _id);
				stageData.EnemyName = _name;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Adds a new entry without checking for one with the same stage ID. Lookups by ID use the
		/// first match, so a later entry for the same stage is never seen by them.
		/// </summary>
		public void AddStageEnemy(string _id, List<CardData> _enemies, Action OnComplete)
		{
			StageEnemyData _stageEnemy = new StageEnemyData(_id);
			_stageEnemy.StageEnemy = _enemies;

			StagesEnemies.Add(_stageEnemy);
			if (OnComplete != null)
			{
				OnComplete();
			}
		}

		/// <summary>
		/// Same as the other overload, but it also stores an enemy name and always returns true.
		/// </summary>
		public bool AddStageEnemy(string _id, string _enemyName, List<CardData> _enemies)
		{
			StageEnemyData _stageEnemy = new StageEnemyData(_id);
			_stageEnemy.StageEnemy = _enemies;
			_stageEnemy.EnemyName = _enemyName;

			StagesEnemies.Add(_stageEnemy);

			return true;
		}

		/// <summary>
		/// Empties the old list with Clear before swapping in the new one, so anything else holding
		/// the old list sees it empty. OnComplete receives true when the stage existed and false
		/// otherwise.
		/// </summary>
		public void ReplaceStageEnemy(string _id, List<CardData> _newEnemyData, Action<bool> OnComplete)
		{
			if (HasStageEnemy(_id))
			{
				StageEnemyData _stageEnemyData = StagesEnemies.Find(s => s.StageID == _id);
				_stageEnemyData.StageEnemy.Clear();
				_stageEnemyData.StageEnemy = _newEnemyData;

				if (OnComplete != null)
				{
					OnComplete(true);
				}
			}
			else
			{
				if (OnComplete != null)
				{
					OnComplete(false);
				}
			}
		}
	}

	/// <summary>
	/// Owns the single SaveData instance and the file behind it; other code reaches the save
	/// through the SaveData property.
	/// </summary>
	public class DataManager : BaseClass
	{
		[SerializeField]
		private SaveData m_SaveData;

		/// <summary>
		/// Set to true only by NewSaveData, so it marks a session that started without a save file.
		/// </summary>
		public bool NewGame;

		/// <summary>
		/// Unity's per-platform persistent folder plus a fixed file name, so every load and every
		/// save uses the same file.
		/// </summary>
		private string SaveDataPath { get { return Application.persistentDataPath + "/SaveData.dat"; } }
		public bool SaveDataCreated { get { return File.Exists(SaveDataPath); } }

		/// <summary>
		/// Loads on the first read, and later reads return the same object. Changes made through it
		/// stay in memory until SaveGameData writes them.
		/// </summary>
		public SaveData SaveData
        {
			get
            {
				if(m_SaveData == null)
                {
                    m_SaveData = LoadData();
                }
				return m_SaveData;
            }
        }

		/// <summary>
		/// Replaces the in-memory save without writing it to disk; SaveGameData has to run for the
		/// change to persist.
		/// </summary>
		public void SetSaveData(SaveData _data)
        {
			m_SaveData = _data;
        }

		/// <summary>
		/// Always reloads from disk, which drops any unsaved in-memory changes, and opens the name
		/// panel when the PVP user name is empty.
		/// </summary>
		public void DoAwake()
		{
			m_SaveData = LoadData();

			UI.RefreshResourceText();


			if(SaveData.PVPData.UserName == string.Empty)
			{
				UI.NameInputUI.OpenPanel();
			}
		}

		/// <summary>
		/// Deserializes the file and then patches the loaded save. It fills in a missing stage,
		/// tutorial, enemy list and reward list, retypes five listed IDs from Character to Spell,
		/// turns the tutorial off, and sets RateReviewCounter to 2. When no file exists, it builds
		/// and writes a new save.
		/// </summary>
		SaveData LoadData()
		{
			if (SaveDataCreated)
			{
				BinaryFormatter _bf = new BinaryFormatter();
				FileStream _fs = File.Open(SaveDataPath, FileMode.Open);
				SaveData _data = (SaveData)_bf.Deserialize(_fs);


				// A missing stage resets both the chapter and the stage to the first one.
				if (_data.CurrentStage == string.Empty || _data.CurrentStage == null)
				{
					_data.CurrentChapter = "Chapter 1";
					_data.CurrentStage = "Chapter 1 - 1";
				}

				if (_data.Tutorial == null)
				{
					TutorialData _tutorialData = new TutorialData();
					_tutorialData.TutorialActive = false;
					_tutorialData.LastTutorialID = string.Empty;
					_tutorialData.LastSubTutorialID = 0;
					_data.Tutorial = _tutorialData;
				}

				if (_data.Tutorial != null)
				{
					if (_data.Tutorial.CompletedTutorial == null)
					{
						_data.Tutorial.CompletedTutorial = new List<string>();
					}

					// TutorialActive is forced off on every load, so a tutorial that was in
					// progress does not resume as active.
					_data.Tutorial.TutorialActive = false;
				}

				if (_data.StagesEnemies == null)
				{
					_data.StagesEnemies = new List<StageEnemyData>();
				}

				if (_data.CardInventory != null && _data.CardInventory.Count != 0)
				{
					for(int i = 0; i < _data.CardInventory.Count; i++)
					{
						// Only Character entries with these IDs change to Spell; all their other
						// fields are kept.
						if (_data.CardInventory[i].CardID == "Tanah" || _data.CardInventory[i].CardID == "Air" || _data.CardInventory[i].CardID == "Api" || _data.CardInventory[i].CardID == "Petir" || _data.CardInventory[i].CardID == "Meteor")
						{
							if (_data.CardInventory[i].CardType == CardType.Character)
							{
								_data.CardInventory[i].CardType = CardType.Spell;
							}
						}
					}
				}

				if (_data.PVPData != null)
				{
					if (_data.PVPData.PVPRewardedID == null)
					{
						_data.PVPData.PVPRewardedID = new List<string>();
					}
				}

				// Overwritten on every load, whatever value was saved.
				_data.RateReviewCounter = 2;

				_fs.Close();
				return _data;
			}

			else
			{
				return NewSaveData();
			}
		}

		/// <summary>
		/// Creates the file and writes the starting save before returning, so SaveDataCreated is
		/// true once this has run.
		/// </summary>
		SaveData NewSaveData()
		{
			NewGame = true;
			BinaryFormatter _bf = new BinaryFormatter();
			FileStream _fs = File.Create(SaveDataPath);
			SaveData _data = new SaveData();



			// ActivateCard writes into Party by index, so the six empty slots must exist before
			// the starter cards are placed.
			for (int i = 0; i < 6; i++)
			{
				_data.Party.Add(string.Empty);
			}

			_data.PlayerLevel = new Currency(1);
			_data.Coins = new Currency(8000);
			_data.CoinsHstory = new Currency(8000);
			_data.Gems = new Currency(50);
			_data.GemsHistory = new Currency(50);
			_data.GemsVIPHistory = new Currency(0);
			_data.Experience = new Currency(0);

			_data.VipLevel = 1;
			_data.GoogleSignIn = false;
			_data.languageId = 0;
			
			// Three starter characters fill slots 0 to 2, while the starter spell is owned but
			// gets no slot.
			_data.AddCard("Petruk", CardType.Character, 0);
			_data.ActivateCard("Petruk", 0);

			_data.AddCard("Gareng", CardType.Character, 0);
			_data.ActivateCard("Gareng", 1);

			_data.AddCard("Emak Emak", CardType.Character, 0);
			_data.ActivateCard("Emak Emak", 2);

			_data.AddCard("Tanah", CardType.Spell, 0);

			_data.CurrentChapter = "Chapter 1";

			_data.Berlangganan = false ;
			_data.OpenChestLangganan = false ;
			_data.VipChestHistory = 0;


			_data.ms1Level = 1;
			_data.ms1LCapacity = 1;

			// The daily-reward date starts at the local time the save is created.
			_data.currentDailyDate = System.DateTime.Now;


			TutorialData _tutorialData = new TutorialData();
			_tutorialData.TutorialActive = false;
			_tutorialData.LastTutorialID = string.Empty;
			_tutorialData.LastSubTutorialID = 0;
			_tutorialData.CompletedTutorial = new List<string>();
			_data.Tutorial = _tutorialData;

			_bf.Serialize(_fs, _data);
			_fs.Close();

			return _data;
		}

		/// <summary>
		/// Writes m_SaveData as it is and replaces the whole file. It uses the field rather than
		/// the property, so it never triggers a load. OnComplete runs only after the stream is
		/// closed.
		/// </summary>
		public void SaveGameData(bool _checkTutorial = true, Action OnComplete = null)
		{
			BinaryFormatter _bf = new BinaryFormatter();
			FileStream _fs = File.Create(SaveDataPath);

			_bf.Serialize(_fs, m_SaveData);
			_fs.Close();

			if(OnComplete != null)
			{
				OnComplete();
			}
		}

	}

}
