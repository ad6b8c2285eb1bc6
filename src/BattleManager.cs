/*
 * Builds each side's deck from the save and the current stage, hands the decks to the two avatars,
 * then serves them at runtime by spawning tagged units and lending pooled spells. Start relies on
 * Loading.BattleBridgeData already holding the stage, and the avatars are initialized only after
 * BattleOn is set. The battle ends once, through EndBattle, whether Update sees PlayerWin or a
 * caller passes the result directly. BattleOn then blocks further endings while the coroutine
 * saves and returns to the UI scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Com.LuisPedroFonseca.ProCamera2D;
using Quanenex.Data;

namespace Quanenex
{
    /// <summary>
    /// Runs one battle: sets up both avatars from the save and the stage, spawns the units, pools
    /// the spells and ends the battle when an avatar falls.
    /// </summary>
    public class BattleManager : BaseClass
    {
        /// <summary>
        /// Set in Awake; if more than one manager is loaded, the last one to wake holds it.
        /// </summary>
        public static BattleManager Instance;

        [Header("Camera")]
        public ProCamera2DShake m_CameraShake;
        public ProCamera2DCinematics m_CameraCinematics;
        public ProCamera2DPanAndZoom m_CameraPan;
        public ProCamera2DNumericBoundaries m_CameraBoundary;

        [Header("State")]
        public bool isPause = false;
        public bool BattleOn = false;
        public bool PlayerWin = false;

        [Header("Objects")]
        public PlayerAvatar PlayerAvatar;
        public EnemyAvatar EnemyAvatar;
        public BattleUIManager BattleUI;
        public DropItem m_DropItem;

        /// <summary>
        /// One instance per spell, reused for every cast; a spell missing here is instantiated
        /// from its resource on first use.
        /// </summary>
        public List<SpellBehavior> SpellPool = new List<SpellBehavior>();

        /// <summary>
        /// Only units that SpawnCharacter actually created are added, so these lists never hold
        /// null from a failed lookup.
        /// </summary>
        public List<BasicBehaviour> InstantiatedPlayerCharacter = new List<BasicBehaviour>();
        public List<BasicBehaviour> InstantiatedEnemyCharacter = new List<BasicBehaviour>();

        #region Unity
        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// BattleOn is set before the avatars, because EnemyAvatar.Initialize opens with a tanker
        /// and SpawnCharacter refuses while the battle is off.
        /// </summary>
        void Start()
        {
            StageResourceData _stage = Loading.BattleBridgeData.BattleStageData;

            List<BattleReadyCharacterData> _playerCharacters = new List<BattleReadyCharacterData>();
            List<BattleReadySpellData> _playerSpells = new List<BattleReadySpellData>();
            // Empty party slots are skipped, so the player's deck can be shorter than the party
            // list.
            for (int i = 0; i < SaveData.Party.Count; i++)
            {
                if (string.IsNullOrEmpty(SaveData.Party[i]))
                    continue;

                CardData _card = SaveData.GetCard(SaveData.Party[i]);
                // A party ID with no card in the save still enters the deck, at level 1;
                // DisplayLong is truncated to int.
                int _level = _card != null ? (int)_card.CardLevel.DisplayLong : 1;
                AddCard(SaveData.Party[i], _level, _playerCharacters, _playerSpells);
            }

            List<BattleReadyCharacterData> _enemyCharacters = new List<BattleReadyCharacterData>();
            List<BattleReadySpellData> _enemySpells = new List<BattleReadySpellData>();
            // Saved enemy cards for this stage take precedence over the stage's fixed EnemyDeck; a
            // non-null but empty list yields an empty enemy deck, which DeckOrScene then swaps for
            // the scene avatar's lists.
            List<CardData> _enemies = SaveData.GetStageEnemiesData(_stage.StageID);
            if (_enemies != null)
            {
                for (int i = 0; i < _enemies.Count; i++)
                    AddCard(_enemies[i].CardID, (int)_enemies[i].CardLevel.DisplayLong, _enemyCharacters, _enemySpells);
            }
            else
            {
                for (int i = 0; i < _stage.EnemyDeck.Count; i++)
                    AddCard(_stage.EnemyDeck[i].CardID, _stage.EnemyDeck[i].Level, _enemyCharacters, _enemySpells);
            }

            BattleOn = true;
            // Cleared here so a win left over in the scene does not end the battle on the first
            // Update.
            PlayerWin = false;

            PlayerAvatar.Initialize(DeckOrScene(_playerCharacters, PlayerAvatar.PlayerCharacterData), DeckOrScene(_playerSpells, PlayerAvatar.PlayerSpellData));
            BattleUI.Initialize();
            EnemyAvatar.Initialize(DeckOrScene(_enemyCharacters, EnemyAvatar.PlayerCharacterData), DeckOrScene(_enemySpells, EnemyAvatar.PlayerSpellData));
        }

        void Update()
        {
            // Checked every frame; EndBattle clears BattleOn, so this fires only once per battle.
            if (BattleOn && PlayerWin)
            {
                EndBattle(true);
            }
        }
        #endregion Unity

        #region Deck
        /// <summary>
        /// Looks the ID up among the characters first, then the spells; an unknown ID is skipped.
        /// </summary>
        void AddCard(string _id, int _level, List<BattleReadyCharacterData> _characters, List<BattleReadySpellData> _spells)
        {
            // An ID found as a character never reaches the spell lookup, so an ID present in both
            // resources always becomes a character.
            BasicBehaviour _character = Resources.GetCharacterResource(_id);
            if (_character != null)
            {
                _characters.Add(new BattleReadyCharacterData() { CharacterData = _character, Level = _level });
                return;
            }

            SpellBehavior _spell = Resources.GetSpellResource(_id);
            if (_spell != null)
            {
                _spells.Add(new BattleReadySpellData() { SpellData = _spell, Level = _level });
            }
        }

        /// <summary>
        /// An empty deck keeps the one set on the avatar in the scene, if any (the tutorial's
        /// spell).
        /// </summary>
        static List<T> DeckOrScene<T>(List<T> _deck, List<T> _scene)
        {
            // For an empty deck and a non-null scene list of two spells, the scene list is
            // returned; a deck of one card is returned as is, even when the scene list is larger.
            return _deck.Count == 0 && _scene != null ? _scene : _deck;
        }
        #endregion Deck

        #region Spawn
        public void SpawnPlayerCharacter(string _id, int _level)
        {
            BasicBehaviour _character = SpawnCharacter(_id, _level, PlayerAvatar.transform.position, "Player");
            if (_character != null)
                InstantiatedPlayerCharacter.Add(_character);
        }

        public void SpawnEnemyCharacter(string _id, int _level)
        {
            BasicBehaviour _character = SpawnCharacter(_id, _level, EnemyAvatar.transform.position, "Enemy");
            if (_character != null)
                InstantiatedEnemyCharacter.Add(_character);
        }

        BasicBehaviour SpawnCharacter(string _id, int _level, Vector3 _position, string _tag)
        {
            BasicBehaviour _resource = Resources.GetCharacterResource(_id);
            if (_resource == null)
                return null;

            // Every spawn is a new copy of the resource, placed on its side's avatar, with the tag
            // recording which side it fights for.
            BasicBehaviour _character = Instantiate(_resource);
            _character.transform.position = _position;
            _character.gameObject.tag = _tag;
            // The level is applied before the object is activated.
            _character.Initialize(_level);
            _character.gameObject.SetActive(true);

            return _character;
        }

        public SpellBehavior GetSpell(string _id)
        {
            // Lookup is by ID, so every caller gets the same instance for a given spell; the pool
            // grows by one per distinct ID and is never emptied here.
            SpellBehavior _spell = SpellPool.Find(s => s.ID == _id);
            if (_spell == null)
            {
                SpellBehavior _resource = Resources.GetSpellResource(_id);
                if (_resource == null)
                    return null;

                _spell = Instantiate(_resource);
                // New pool entries start inactive.
                _spell.gameObject.SetActive(false);
                SpellPool.Add(_spell);
            }

            return _spell;
        }
        #endregion Spawn

        #region End
        /// <summary>
        /// A win completes the stage; either way the save is written and the menu comes back after
        /// a short pause.
        /// </summary>
        public void EndBattle(bool _win)
        {
            if (!BattleOn)
                return;

            // Cleared before the coroutine starts, so later calls, including Update on the next
            // frame, return early.
            BattleOn = false;
            StartCoroutine(endBattle(_win));
        }

        IEnumerator endBattle(bool _win)
        {
            StageResourceData _stage = Loading.BattleBridgeData.BattleStageData;
            if (_win)
            {
                SaveData.CompleteStage(_stage.StageID);
                Analytic.LogCompleteStage(_stage.ChapterName, _stage.StageID);
            }
            // The save is written before the wait, so leaving during the pause keeps the result.
            Data.SaveGameData();
            Debug.Log(_win ? "Battle won" : "Battle lost");

            // WaitForSeconds uses scaled time, so this delay stretches or stalls with
            // Time.timeScale.
            yield return new WaitForSeconds(2f);

            SceneManager.LoadScene("UI");
        }
        #endregion End
    }
}
