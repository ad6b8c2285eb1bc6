/*
 * A card tile in the inventory menu that shows a character or spell card in one of three states
 * and lets the player drag it or open its details. Initialize looks up the resource for ID and
 * CardType, reads SaveData, and sets CardUsed and CardData. The drag and click handlers check
 * those fields, so Initialize must run before them. Dragging drives the shared
 * InventoryUI.CardDrag ghost and registers this tile as InventoryUI.CurrentPlacedMenuCardItem.
 * Clicking opens CharacterDetailUI with the card's data or a level-one placeholder.
 */
using UnityEngine;
using UnityEngine.UI;
using Quanenex;
using Quanenex.Data;
using UnityEngine.EventSystems;

namespace Quanenex
{
    public class PlacedMenuCardUIItem : BaseClass, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        public string ID;
        public CardType CardType;
        /// <summary>
        /// Null when SaveData has no entry for ID. That case shows the locked state, blocks
        /// dragging and makes a click open a placeholder card.
        /// </summary>
        CardData CardData;
        public BasicBehaviour _characterResource;
        public SpellBehavior _spellBehaviour;

        [Header("UI")]
        public Image CardBase;
        public GameObject ManaUsageParent;
        public Text ManaUsage;
        public Text Level;
        public GameObject LevelBarParent;
        public Text LevelBarText;
        public Image LevelBar;
        public GameObject LevelUpgrade;

        public GameObject CardLockedObject;
        public GameObject CardUsedObject;

        bool CardOwned;
        bool CardUsed;

        #region UNITY
        /// <summary>
        /// Chooses the look in priority order. A card in use gets the greyscale used state, an
        /// owned card gets the normal state with mana, level and stock bar, and anything else gets
        /// the greyscale locked state. A missing resource hides the whole tile.
        /// </summary>
        public void Initialize()
        {
            if(CardType == CardType.Character)
            {
                // If exist in the resource
                BasicBehaviour _behaviour = Resources.GetCharacterResource(ID);
                _characterResource = _behaviour;
                if(_behaviour != null)
                {
                    CardUsed = SaveData.CardActive(ID);
                    CardData = SaveData.GetCard(ID);
                    // The level-one icon is set first so the used and locked states show it; the
                    // owned branch replaces it with the icon for the current level.
                    CardBase.sprite = _behaviour.GetStats().GetIcon(1);

                    if (CardUsed) // If used, can not be used
                    {
                        CardBase.material = Resources.MaterialGreyscaleUI;
                        CardBase.color = State.SpriteHalfColor;
                        ManaUsageParent.SetActive(false);
                        LevelBarParent.SetActive(false);
                        Level.gameObject.SetActive(false);
                        CardUsedObject.SetActive(true);
                        CardLockedObject.SetActive(false);

                    } else if (CardData != null) // If available, can be used and meet upgrade requirement
                    {
                        CardBase.sprite = _behaviour.GetStats().GetIcon((int)CardData.CardLevel.DisplayLong);
                        CardBase.material = Resources.MaterialNormalUI;
                        CardBase.color = State.SpriteNormalColor;
                        ManaUsage.text = _behaviour.GetStats().getManaUsage(false).ToString();

                        long _currentLevel = CardData.CardLevel.DisplayLong;
                        long _currentStock = CardData.CardStock.DisplayLong;
                        // The stock bar measures progress to the next level. Stock 7 against a
                        // requirement of 10 shows "7/10", fill 0.7 and no upgrade marker, while
                        // stock 12 shows "12/10", a full bar and the marker.
                        int _upgradeRequirement = Resources.GetCharacterUpgradeRequirement((int)_currentLevel);
                        Level.text = _currentLevel.ToString();
                        LevelBarText.text = _currentStock.ToString() + "/" + _upgradeRequirement.ToString();
                        LevelBar.fillAmount = (float)_currentStock / _upgradeRequirement;

                        LevelUpgrade.SetActive(_currentStock >= _upgradeRequirement ? true : false);
                        // Level 40 or above hides the upgrade marker whatever the stock.
                        if (CardData.CardLevel.DisplayLong >= 40)
                        {
                            LevelUpgrade.SetActive(false);
                        }

                        ManaUsageParent.SetActive(true);
                        LevelBarParent.SetActive(true);
                        Level.gameObject.SetActive(true);
                        CardUsedObject.SetActive(false);
                        CardLockedObject.SetActive(false);
                    } else // If not available, can not be used and can  not select card
                    {
                        CardBase.material = Resources.MaterialGreyscaleUI;
                        // The locked state keeps the normal colour while the used state uses the
                        // half colour, so the two greyscale states look different.
                        CardBase.color = State.SpriteNormalColor;
                        ManaUsageParent.SetActive(false);
                        LevelBarParent.SetActive(false);
                        Level.gameObject.SetActive(false);
                        CardUsedObject.SetActive(false);
                        CardLockedObject.SetActive(true);
                    }
                }
                else
                {
                    // With no resource for ID the tile is hidden, and CardUsed and CardData keep
                    // whatever values they had.
                    gameObject.SetActive(false);
                }
            }
            else // if spell
            {
                // The spell path mirrors the character path, except that its icon is the single
                // Icon from the spell stats at every level.
                SpellBehavior _behaviour = Resources.GetSpellResource(ID);
                _spellBehaviour = _behaviour;
                if(_behaviour != null)
                {
                    CardBase.sprite = _behaviour.GetStats().Icon;
                    CardUsed = SaveData.CardActive(ID);
                    CardData = SaveData.GetCard(ID);

                    if (CardUsed) // If used, can not be used
                    {
                        CardBase.material = Resources.MaterialGreyscaleUI;
                        CardBase.color = State.SpriteHalfColor;
                        ManaUsageParent.SetActive(false);
                        LevelBarParent.SetActive(false);
                        Level.gameObject.SetActive(false);
                        CardUsedObject.SetActive(true);
                        CardLockedObject.SetActive(false);
                    } else if (CardData != null) // If available, can be used and meet upgrade requirement
                    {

                        CardBase.material = Resources.MaterialNormalUI;
                        CardBase.color = State.SpriteNormalColor;
                        ManaUsage.text = _behaviour.GetStats().getManaUsage(false).ToString();

                        long _currentLevel = CardData.CardLevel.DisplayLong;
                        long _currentStock = CardData.CardStock.DisplayLong;
                        // Spell cards use the same upgrade-requirement table as character cards,
                        // looked up by current level.
                        int _upgradeRequirement = Resources.GetCharacterUpgradeRequirement((int)_currentLevel);
                        Level.text = _currentLevel.ToString();
                        LevelBarText.text = _currentStock.ToString() + "/" + _upgradeRequirement.ToString();
                        LevelBar.fillAmount = (float)_currentStock / _upgradeRequirement;

                        LevelUpgrade.SetActive(_currentStock >= _upgradeRequirement ? true : false);
                        if (CardData.CardLevel.DisplayLong >= 40)
                        {
                            LevelUpgrade.SetActive(false);
                        }

                        ManaUsageParent.SetActive(true);
                        LevelBarParent.SetActive(true);
                        Level.gameObject.SetActive(true);
                        CardUsedObject.SetActive(false);
                        CardLockedObject.SetActive(false);
                    } else // If not available, can not be used and can  not select card
                    {
                        CardBase.material = Resources.MaterialGreyscaleUI;
                        CardBase.color = State.SpriteNormalColor;
                        ManaUsageParent.SetActive(false);
                        LevelBarParent.SetActive(false);
                        Level.gameObject.SetActive(false);
                        CardUsedObject.SetActive(false);
                        CardLockedObject.SetActive(true);
                    }
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
        #endregion

        #region BINARY

        /// <summary>
        /// Starts a drag only for an owned card that is not in use. The shared ghost is filled with
        /// this card's data and icon and placed under the pointer. CurrentMenuCardItem is cleared
        /// so only this tile is the drag source, and DroppedAtReceiver is reset so OnEndDrag can
        /// tell whether a receiver claimed the drop.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            // If card is used or owned, return
            if (CardUsed || CardOwned) // If used, can not be used
            {
                return;
            }

            // Fill the CardData
            if (CardData != null)
            {
                UI.InventoryUI.CurrentPlacedMenuCardItem = this;
                UI.InventoryUI.CurrentMenuCardItem = null;
                UI.InventoryUI.CardDrag.DroppedAtReceiver = false;

                UI.InventoryUI.CardDrag.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                UI.InventoryUI.CardDrag.CardData = CardData;
                if (CardType == CardType.Character)
                {
                    UI.InventoryUI.CardDrag.CardIcon.sprite = _characterResource.GetStats().GetIcon((int)CardData.CardLevel.DisplayLong);
                }
                else
                {
                    UI.InventoryUI.CardDrag.CardIcon.sprite = _spellBehaviour.GetStats().Icon;
                }
                UI.InventoryUI.CardDrag.CardCanvas.alpha = 1f;
                UI.InventoryUI.CardDrag.gameObject.SetActive(true);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // If card is used or owned, return
            if (CardUsed || CardOwned)
            {
                return;
            }

            // If card is empty, return
            if (CardData == null)
            {
                return;
            }

            // Keeps the ghost under the pointer, converting the screen position through the main
            // camera as OnBeginDrag does.
            UI.InventoryUI.CardDrag.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        /// <summary>
        /// The party side is refreshed before the guards, so even a blocked drag refreshes it. For
        /// a drag that passed the guards, a drop no receiver claimed re-initializes the source tile
        /// and hides the ghost; the drop receiver is hidden in both cases.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            UI.InventoryUI.RefreshPartySide();

            // If card is used or owned, return
            if (CardUsed || CardOwned)
            {
                return;
            }

            // If card is empty, return
            if (CardData == null)
            {
                return;
            }

            if (!UI.InventoryUI.CardDrag.DroppedAtReceiver)
            {
                // CurrentPlacedMenuCardItem was set to this tile in OnBeginDrag, so this restores
                // the tile's own look from SaveData.
                UI.InventoryUI.CurrentPlacedMenuCardItem.Initialize();
                UI.InventoryUI.CardDrag.gameObject.SetActive(false);
            }

            UI.InventoryUI.DropReceiver.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ignored while a tutorial is active. An unowned card is shown through a placeholder at
        /// level 1 with 0 stock and upgrading disabled, so the detail panel can still show it. An
        /// owned card passes its saved data with upgrading allowed.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Tutorial.TutorialActive)
            {
                return;
            }

            CardData _data;
            bool _canUpgrade = true;
            if(CardData == null)
            {
                _data = new CardData();
                _data.CardID = ID;
                _data.CardLevel = new Currency(1);
                _data.CardStock = new Currency(0);
                _data.CardType = CardType;
                _canUpgrade = false;
            }
            else
            {
                _data = CardData;
            }

            UI.CharacterDetailUI.OpenPanel(_data, _canUpgrade, true);
        }

        #endregion
    }

}
