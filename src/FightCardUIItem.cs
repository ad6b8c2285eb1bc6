/*
 * Shows one card in a fight card list: mana cost, icon, level and, for the player's own cards,
 * stock progress toward the next upgrade. Initialize stores the card, and a click opens the shared
 * detail panel with it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Quanenex {
    public class FightCardUIItem : BaseClass , IPointerClickHandler { 

        CardData CardData;

        public Boolean PlayerCard;

        [Header("UI")]
        public GameObject ManaUsageParent;
        public Text ManaUsage;
        public Image CharacterBase;
        public Text Level;
        public GameObject LevelBarParent;
        public Text LevelBarText;
        public Image LevelBar;
        public GameObject LevelUpgradeIcon;
        public Button DetailButton;

        void Start() {
            DetailButton.onClick.AddListener(OpenDetail);
        }

        public void Initialize(CardData _data) {

            // A null card changes nothing, so the item keeps whatever it showed before.
            if (_data != null) {
                ManaUsageParent.SetActive(true);
                Level.gameObject.SetActive(true);

                CardData = _data;

                if (_data.CardType == CardType.Character) {
                    var charRes = Resources.GetCharacterResource(_data.CardID);

                    // getManaUsage is called with the negation of PlayerCard, true for non-player
                    // cards.
                    ManaUsage.text = charRes.GetStats().getManaUsage(!PlayerCard).ToString();
                    // The character icon is chosen by card level; spells use one fixed icon.
                    CharacterBase.sprite = charRes.GetStats().GetIcon((Int32)_data.CardLevel.DisplayLong);
                }
                else {

                    var spellRes = Resources.GetSpellResource(_data.CardID);

                    ManaUsage.text = spellRes.GetStats().getManaUsage(!PlayerCard).ToString();
                    CharacterBase.sprite = spellRes.GetStats().Icon;
                }

                Level.text = _data.CardLevel.Display;

                if (PlayerCard) {
                    LevelBarParent.SetActive(true);

                    var cardStock = _data.CardStock.DisplayLong;
                    var requirement = Resources.GetCharacterUpgradeRequirement((Int32)_data.CardLevel.DisplayLong);

                    LevelBarText.text = cardStock.ToString() + "/" + requirement.ToString();

                    // The float cast keeps the fraction for the bar; the upgrade icon appears once
                    // stock reaches the requirement, e.g. 10 of 10.
                    LevelBar.fillAmount = (float)cardStock / requirement;

                    LevelUpgradeIcon.SetActive(cardStock >= requirement ? true : false);
                }
                else {
                    LevelBarParent.SetActive(false);
                }

            }
        }

        public void OpenDetail() {
        }

        public void OnPointerClick(PointerEventData eventData) {
            // Uses the card from the last Initialize and passes PlayerCard as both flags, so
            // non-player cards open without upgrade controls and with raw stats.
            UI.CharacterDetailUI.OpenPanel(CardData, PlayerCard, PlayerCard);
        }
    }
}
