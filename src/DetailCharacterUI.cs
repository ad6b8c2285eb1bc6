/*
 * Fills and drives a detail panel for one card: a character, or a spell for any other card type.
 * It shows level-scaled health and attack, speed labels, cooldown, rank stars and skill slots,
 * plus prices for upgrading, buying frames or buying the card outright with gems. OpenPanel
 * animates the panel in and calls RefreshUI, which stores the card and computes prices into
 * fields. The handlers buyHero, UpgradeCard and BuyFrame read those fields, so RefreshUI must have
 * run for the current card first. After a successful purchase each handler calls RefreshUI again
 * and then saves game data. RefreshUI also picks a set of idle body objects, whose level variants
 * ShowCharacterBody and HideCharacterBody switch on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

namespace Quanenex
{
    public class DetailCharacterUI : BaseClass {

        [Header("Panels")]
        public Image Background;
        public CanvasGroup Container;
        public Sprite CoinsIcon;
        public Sprite GemsIcon;
		
        [Header("UI")]
        public Text CharName;
        public Text Class;
        public Text Faction;
        public Text Health;
        public Text HealthPlus;
        public Text Attack;
        public Text AttackPlus;
        public Text AttackSpeed;
        public Text MovementSpeed;
        public Text Cooldown;
        public Button[] SkillsButton;
        public Image[] SkillsImage;
        public CardSkillUIItem[] SkillCardUI;
        public Image[] Stars;
        public Text Ranks;
        public Text Level;
        public Text LevelUpdateRequirement;
        public Image LevelUpdateRequirementBar;
        public Button LevelUpgradeButton;
        public Text LevelUpgradePrice;
        public GameObject LevelFrameParent;
        public Button LevelFrameBuyButton;
        public Text LevelFrameBuyPrice;
        public Image LevelFrameBuyIcon;
        public Button CloseButton;

        /// <summary>
        /// Idle body sets: each entry's ID is compared with the card ID, and its Object array holds
        /// one body per level bracket. Entry 0 is used when no ID matches, so the list needs at
        /// least one entry.
        /// </summary>
        public List<CharacterIdleClass> CharacterBodies;

        private String FIGHTTER_FACTION = "Fighter";
        private String RANGE_FACTION = "Range";
        private String TANK_FACTION = "Tank";
        private String SIHIR_FACTION = "Sihir";

        /// <summary>
        /// Text shown for stats a spell card does not have.
        /// </summary>
        private String NONE = "-";
        
        /// <summary>
        /// Card shown last; UpgradeCard and BuyFrame act on this card, so it must match what the
        /// panel displays.
        /// </summary>
        private CardData CardData;
        
        private BasicBehaviour _CharResource;
        private SpellBehavior _SpellResource;
        
        private List<CharacterSkillResource> _SkillResources;
        
        /// <summary>
        /// Body set picked by RefreshUI; ShowCharacterBody and HideCharacterBody touch only this
        /// one.
        /// </summary>
        private CharacterIdleClass CurrentCharacterBodies;
        
        /// <summary>
        /// Card level kept so ShowCharacterBody can choose a body variant.
        /// </summary>
        private Int32 currentCahracterLevel;
        
        /// <summary>
        /// Coin price of the next upgrade after any VIP discount; it is reset to 0 on every
        /// refresh, so it stays 0 when no resource is found for the card.
        /// </summary>
        private Int32 CurrentUpgradePrice;
        /// <summary>
        /// Set only when the card is owned and below level 40; BuyFrame charges it in coins for
        /// Common rank and in gems for every other rank.
        /// </summary>
        private Int32 CurrentFrameBuyPrice;

        /// <summary>
        /// Rank of the shown card; it decides the frame price and which currency BuyFrame uses.
        /// </summary>
        private CharacterRank CurrentCardRank;

        public Button BuyDirectHero;
		public Text LabelPriceHero;
		/// <summary>
		/// Gem price picked from the card's rank in RefreshUI and charged by buyHero.
		/// </summary>
		public int currentHeroPrice;
		/// <summary>
		/// Set together with CardData in RefreshUI, to the same card.
		/// </summary>
		public CardData CurrentHero;

        [Header("Skill Detail UI")]
        [SerializeField] CanvasGroup SkillDetailPanel;
        [SerializeField] Text SkillNameText;
        [SerializeField] Text SkillDescriptionText;
		
		/// <summary>
		/// Buttons are wired once here; the handlers read the state left by the latest RefreshUI.
		/// </summary>
		void Start () {
			CloseButton.onClick.AddListener(ClosePanel);
			LevelUpgradeButton.onClick.AddListener(UpgradeCard);
			LevelFrameBuyButton.onClick.AddListener(BuyFrame);
			BuyDirectHero.onClick.AddListener(buyHero);
		}

		public void buyHero()
		{
			// Compares the price with the displayed gem total, deducts it and grants the card. It
			// then redraws with available set, so the buy button hides and the upgrade controls
			// show, and saves, refreshes the inventory and closes. The notice uses the raw card
			// ID.
			if (Inventory.GemsDisplayLong >= currentHeroPrice)
			{
				Inventory.ReduceGems(currentHeroPrice);
				Data.SaveData.AddCard(CurrentHero.CardID, CurrentHero.CardType);
                Sound.PlayClickSound();
                RefreshUI(CurrentHero, true, true);
                Data.SaveGameData();
                UI.InventoryUI.RefreshCardInventory();
				Notif.ShowNotification("Success Buy " + CurrentHero.CardID);
				ClosePanel();
			}
			else
			{
				Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"));
			}
		}

        /// <summary>
        /// A null card returns before any animation. _available false shows the direct gem purchase
        /// instead of the upgrade controls. _Player false shows raw stats without the DalangCostums
        /// effects and passes true to GetCooldown.
        /// </summary>
        public void OpenPanel(CardData _data, Boolean _available=true, Boolean _Player=true) { //buat detail player ato detail enemy

            if (_data == null)
                return;
			
            UI.OpenPanel(Background, Container).OnStart(() => {
                // While the inventory is visible, its listed canvases have overrideSorting turned
                // off, so they stop using their own sort order while this panel is up.
                if (UI.InventoryUI.Background.gameObject.activeInHierarchy) {
                    for (int i = 0; i < UI.InventoryUI.CanvasToDisable.Count; i++) {
                        UI.InventoryUI.CanvasToDisable[i].overrideSorting = false;
                    }
                }

                Sound.PlayClickSound();
				// The full-body avatar and CharSule are hidden here and shown again by ClosePanel.
				UI.PVPUI.PlayerDetail.AvatarFullBody.SetActive(false);
                RefreshUI(_data, _available, _Player);
				UI.InventoryUI.CharSule.SetActive(false);
            }).OnMiddle(() => {

            }).OnComplete(() => {
                
            }).Start();
        }

        public void ClosePanel() {

            // Body objects are switched off at once, before the closing animation starts.
            HideCharacterBody();

            UI.ClosePanel(Background, Container).OnStart(() => {
				Sound.PlayCancelSound();

                // Whichever screen is under the panel is redrawn: the inventory when its
                // background is active, otherwise the fight screen, reopened with its current
                // stage data.
                if (UI.InventoryUI.Background.gameObject.activeInHierarchy) {
                    UI.InventoryUI.RefreshCardInventory();
                    UI.InventoryUI.RefreshPartySide();
                }
                else if(UI.FightUI.Background.gameObject.activeInHierarchy){
                    UI.FightUI.OpenFight(UI.FightUI.CurrentStageData);
                }

				UI.InventoryUI.CharSule.SetActive(true);
            }).OnMiddle(() => {
            }).OnComplete(() => {
				// This reverses OpenPanel's hiding: CharSule returns at the start, and the avatar
				// only after the animation completes.
				UI.PVPUI.PlayerDetail.AvatarFullBody.SetActive(true);
			}).Start();
        }
		
		/// <summary>
		/// Rebuilds the panel from one card and sets the state the buttons use; a null card leaves
		/// everything as it was.
		/// </summary>
		public void RefreshUI(CardData _data, Boolean _available, Boolean _Player = true) {
            if (_data == null)
                return;
			
            CardData = _data;
            CurrentHero = _data;

            Int32 cardLevel = (Int32)_data.CardLevel.DisplayLong;

            currentCahracterLevel = cardLevel;
            
            CurrentUpgradePrice = 0;
			
            // All skill buttons are hidden first, and only slots that get a skill are turned back
            // on below, so a card with fewer skills leaves the rest hidden.
            for (int i = 0; i < SkillsButton.Length; i++) {
                SkillsButton[i].gameObject.SetActive(false);
            }
			
            // Every body of every set is switched off, so the previous card's body does not stay
            // visible.
            for (Int32 x = 0; x < CharacterBodies.Count; x++) {
                for (Int32 y = 0; y < CharacterBodies[x].Object.Length; y++) {
                    CharacterBodies[x].Object[y].SetActive(false);
                }
            }
            if (_data.CardType == CardType.Character) {
                _CharResource = Resources.GetCharacterResource(_data.CardID);

                // Without a resource, the stat fields keep their earlier text; only the name,
                // level, stock and buttons further down are updated.
                if (_CharResource != null) {
                    // The exact runtime type is compared, so any other type, including subclasses
                    // of these two, is labelled Tank.
                    if (_CharResource.GetType() == typeof(MeleeCharacter)) {
                        this.Class.text = Language.GetLocalizedText("di_class_Fighter");
                    }
                    else if (_CharResource.GetType() == typeof(RangedCharacter)) {
                        this.Class.text = Language.GetLocalizedText("di_class_Range");
                    }
                    else  {
                        this.Class.text = Language.GetLocalizedText("di_class_Tank");
                    }

                    // Underscores in the enum name become spaces: a value Foo_Bar becomes "Foo
                    // Bar" and is looked up as "di_faction_Foo Bar". An empty lookup keeps the raw
                    // name.
                    String faction = _CharResource.GetStats().ras.Type.ToString().Replace('_',' ');

                    String tempFaction = Language.GetLocalizedText("di_faction_"+faction);

                    if (tempFaction != String.Empty){
                        faction = tempFaction;
                    }
                    
                    Faction.text = faction;

                    float Hp = 0;
                    // Health compounds once per level above 1: base 100 with multiplier 0.1 at
                    // level 3 goes 100, 110, 121.
                    Hp += _CharResource.GetStats().Health;
                    if (cardLevel > 1) {
                        for (int x = 1; x < cardLevel; x++) {
                            Hp += Hp * _CharResource.GetStats().HealthMultiplier;
                        }
                    }

                    float HpPlus = 0;
                    // HpPlus is what the next level would add; at level 40 and above it stays 0
                    // and the plus text is cleared. In the example, 121 * 0.1 = 12.1 and shows as
                    // "  +12".
                    if (cardLevel < 40){
                        HpPlus = (Hp * _CharResource.GetStats().HealthMultiplier);
                    }

                    if (_Player){
                         // The player value goes through DalangCostums.getHeroHealthEffect, given
                         // the localized class label set above; the other view shows the raw
                         // number.
                         Health.text = Mathf.RoundToInt(DalangCostums.getHeroHealthEffect(Hp,this.Class.text)).ToString();
                    }else{
                        Health.text = Mathf.RoundToInt(Hp).ToString();
                    }
                    
                    if (HpPlus > 0) {
                        HealthPlus.text = "  +" + Mathf.RoundToInt(HpPlus).ToString();
                    }
                    else {
                        HealthPlus.text = string.Empty;
                    }

                    
                    // Attack compounds and gets its plus value exactly like health, using
                    // AttackMultiplier.
                    float Atk = 0;
                    Atk += _CharResource.GetStats().Attack;
                    if (cardLevel > 1)
                    {
                        for (int x = 1; x < cardLevel; x++)
                        {
                            Atk += Atk * _CharResource.GetStats().AttackMultiplier;
                        }
                    }

                    float AtkPlus = 0;
                    if (cardLevel < 40)
                    {
                        AtkPlus = (Atk * _CharResource.GetStats().AttackMultiplier);
                    }

                    if(_Player){
                        Attack.text = Mathf.RoundToInt(DalangCostums.getDamageEffect(Atk,this.Class.text)).ToString();
                    }else{
                        Attack.text = Mathf.RoundToInt(Atk).ToString();
                    }

                    if (AtkPlus > 0)
                    {
                        AttackPlus.text = "  +" + Mathf.RoundToInt(AtkPlus).ToString();
                    }
                    else
                    {
                        AttackPlus.text = string.Empty;
                    }

                    // Speed labels follow the faction lookup pattern, with the "di_" prefix.
                    String asp = _CharResource.GetStats().AttackSpeed.Type.ToString().Replace('_',' ');
                    String atkSpeed = Language.GetLocalizedText("di_"+asp);
                    if (atkSpeed != String.Empty){
                        asp = atkSpeed;
                    }

                    AttackSpeed.text = asp;

                    String mvs = _CharResource.GetStats().MovementSpeed.Type.ToString().Replace('_',' ');
                    String mvSpeed = Language.GetLocalizedText("di_"+mvs);
                    if (mvSpeed != String.Empty){
                        mvs = mvSpeed;
                    }
                    MovementSpeed.text = mvs;

                    if(_Player){
                        // Cooldown is rounded to a whole number; the second argument is false for
                        // the player view and true otherwise.
                        Cooldown.text = Mathf.RoundToInt(_CharResource.GetStats().GetCooldown(cardLevel,false)).ToString();
                    }else{
                        Cooldown.text = Mathf.RoundToInt(_CharResource.GetStats().GetCooldown(cardLevel,true)).ToString();
                    }
					

                    // Takes the body set whose ID equals the card ID, or entry 0 when none does.
                    CurrentCharacterBodies = CharacterBodies.Find((CharacterIdleClass c) => {
                        return c.ID == _data.CardID;
                    });

                    if (CurrentCharacterBodies == null) {
                        CurrentCharacterBodies = CharacterBodies[0];
                    }

                    Int32 starCount = 0;

                    // Common and any rank not listed get one star and the coin icon; Jawara shows
                    // three stars like Epic.
                    switch (_CharResource.GetStats().Rank) {
                        case (CharacterRank.Common):
                        default:
                            starCount = 1;
                            LevelFrameBuyIcon.sprite = CoinsIcon;
                        break;
                        case (CharacterRank.Rare):
                            starCount = 2;
                            LevelFrameBuyIcon.sprite = GemsIcon;
                        break;
                        case (CharacterRank.Epic):
                            starCount = 3;
                            LevelFrameBuyIcon.sprite = GemsIcon;
                        break;
                         case (CharacterRank.Jawara):
                            starCount = 3;
                            LevelFrameBuyIcon.sprite = GemsIcon;
                        break;
                    }

                    // Every star is greyed, then the first starCount get the normal material; Rare
                    // therefore gives two coloured stars.
                    for (int i = 0; i < Stars.Length; i++) {
                        Stars[i].material = Resources.MaterialGreyscaleUI;
                    }
                    for (int i = 0; i < starCount; i++) {
                        Stars[i].material = Resources.MaterialNormalUI;
                    }
                    // Sets the label and direct gem price by rank. Epic uses the "di_Legend" text,
                    // and any rank not matched above falls into the Jawara branch.
                    if (_CharResource.GetStats().Rank == CharacterRank.Common)
                    {
                        Ranks.text = Language.GetLocalizedText("di_Common");
                        currentHeroPrice = Resources.hargaNormal;
                    }
                    else if (_CharResource.GetStats().Rank == CharacterRank.Rare)
                    {
                        Ranks.text = Language.GetLocalizedText("di_Rare");
                        currentHeroPrice = Resources.hargaLangka;
                    }
                    else if (_CharResource.GetStats().Rank == CharacterRank.Epic)
                    {
                        Ranks.text = Language.GetLocalizedText("di_Legend");
                        currentHeroPrice = Resources.hargaLegenda;
                    }
                    else
                    {
                        Ranks.text = Language.GetLocalizedText("di_Jawara");
                        currentHeroPrice = Resources.hargaJawara;
                    }
                    LabelPriceHero.text = currentHeroPrice.ToString();
                    CurrentCardRank = _CharResource.GetStats().Rank;
                    
                    // VIP level 4 halves the price and level 5 takes off three quarters, so 1000
                    // becomes 500 or 250; other levels pay full price.
                    CurrentUpgradePrice = Resources.CharacterResource.GetCardUpgradePrice(_CharResource.GetStats().Rank, cardLevel);
                    if (VIP.VipLevel == 4)
                    {
                        CurrentUpgradePrice -= Mathf.RoundToInt(CurrentUpgradePrice * 0.5f);
                    }
                    else if (VIP.VipLevel == 5)
                    {
                        CurrentUpgradePrice -= Mathf.RoundToInt(CurrentUpgradePrice * 0.75f);
                    }

                    // Skills are resolved in stat order, and index i links Skills[i],
                    // SkillsImage[i], SkillCardUI[i] and SkillsButton[i].
                    _SkillResources = new List<CharacterSkillResource>();

                    for (int i = 0; i < _CharResource.GetStats().Skills.Count; i++) {
                        _SkillResources.Add(Resources.GetSkill(_CharResource.GetStats().Skills[i].SkillID));
                    }

                    for (int i = 0; i < _SkillResources.Count; i++) {
                        SkillsImage[i].sprite = _SkillResources[i].Icon;

                        Debug.Log("Skill Res : " + _SkillResources[i].ID);

                        // A skill is unlocked when its MinLevel is at most the card level; a
                        // locked skill gets a greyscale icon and keeps its MinLevel as text.
                        if (_CharResource.GetStats().Skills[i].MinLevel <= cardLevel) {
                            SkillCardUI[i].Available = true;
                            SkillsImage[i].material = Resources.MaterialNormalUI;

                        }
                        else {
                            SkillCardUI[i].Available = false;
                            SkillCardUI[i].AvailableLevel = _CharResource.GetStats().Skills[i].MinLevel.ToString();
                            SkillsImage[i].material = Resources.MaterialGreyscaleUI;

                        }

                        SkillCardUI[i].SkillData = _SkillResources[i];
                        SkillsButton[i].gameObject.SetActive(true);
                    }
                }
            }
            else {
                // Any non-Character type is handled as a spell: it has no health or speed, and its
                // class and faction both show the spell label.
                _SpellResource = Resources.GetSpellResource(_data.CardID);

                if (_SpellResource != null) {
                    CurrentCharacterBodies = CharacterBodies.Find((CharacterIdleClass c) => {
                        return c.ID == _data.CardID;
                    });

                    if (CurrentCharacterBodies == null) {
                        CurrentCharacterBodies = CharacterBodies[0];
                    }

					// English uses the constant; other languages take the localized faction text,
					// which fills both the class and faction labels.
					String sihir = SIHIR_FACTION;
					if (Language.ActiveLanguage != Languages.English){
                        sihir = Language.GetLocalizedText("di_faction_Sihir");
					}
					Class.text = sihir;
                    Health.text = NONE;
                    HealthPlus.text = string.Empty;
                    AttackSpeed.text = NONE;
                    MovementSpeed.text = NONE;
                    Faction.text = sihir;

                    // Spell attack compounds per level like character attack, using the spell's
                    // AttackMultiplier.
                    float Dps = 0;
                    Dps += _SpellResource.GetStats().Attack;
                    if (cardLevel > 1) {
                        for (int x = 1; x < cardLevel; x++) {
                            Dps += Dps * _SpellResource.GetStats().AttackMultiplier;
                        }
                    }

                    float DpsPlus = 0;

                    if (cardLevel < 40) {
                        DpsPlus = (Dps * _SpellResource.GetStats().AttackMultiplier);
                    }

                    if(_Player){
                        Attack.text = Mathf.RoundToInt(DalangCostums.getDamageEffect(Dps,sihir)).ToString();
                    }else{
                        Attack.text = Mathf.RoundToInt(Dps).ToString();
                    }
                    

                    if (DpsPlus > 0) {
                        AttackPlus.text = "  +" + Mathf.RoundToInt(DpsPlus).ToString();
                    }
                    else {
                        AttackPlus.text = string.Empty;
                    }
					
                    if(_Player){
                        // Spell cooldown is shown as returned, without the rounding used for
                        // characters.
                        Cooldown.text = _SpellResource.GetStats().GetCooldown(cardLevel,false).ToString();
                    }else{
                        Cooldown.text = _SpellResource.GetStats().GetCooldown(cardLevel,true).ToString();
                    }
					
					// Stars, frame currency icon, rank label and gem price follow the same rules
					// as in the character branch.
					Int32 starCount=0;
					
					switch(_SpellResource.GetStats().Rank)
					{
						case (CharacterRank.Common):
						default:
							starCount = 1;
							LevelFrameBuyIcon.sprite = CoinsIcon;
						break;
						case (CharacterRank.Rare):
							starCount = 2;
							LevelFrameBuyIcon.sprite = GemsIcon;
						break;
						case (CharacterRank.Epic):
							starCount = 3;
							LevelFrameBuyIcon.sprite = GemsIcon;
						break;
                        case (CharacterRank.Jawara):
                            starCount = 3;
                            LevelFrameBuyIcon.sprite = GemsIcon;
                        break;

                    }
                    
                    for (int i=0; i<Stars.Length; i++){
                        Stars[i].material = Resources.MaterialGreyscaleUI;
                    }
					for (int i=0; i<starCount; i++){
                        Stars[i].material = Resources.MaterialNormalUI;
                    }
					if (_SpellResource.GetStats().Rank == CharacterRank.Common)
                    {
						Ranks.text = Language.GetLocalizedText("di_Common");
                        currentHeroPrice = Resources.hargaNormal;
                    }
                    else if( _SpellResource.GetStats().Rank == CharacterRank.Rare)
                    {
						Ranks.text = Language.GetLocalizedText("di_Rare");
                        currentHeroPrice = Resources.hargaLangka;
                    }
                    else if (_SpellResource.GetStats().Rank == CharacterRank.Epic)
                    {
						Ranks.text = Language.GetLocalizedText("di_Legend");
                        currentHeroPrice = Resources.hargaLegenda;
                    }
                    else
                    {
                        Ranks.text = Language.GetLocalizedText("di_Jawara");
                        currentHeroPrice = Resources.hargaJawara;
                    }
                    LabelPriceHero.text = currentHeroPrice.ToString();
                    CurrentCardRank = _SpellResource.GetStats().Rank;

                    // Spells take their upgrade price from the same CharacterResource table, with
                    // the same VIP discount.
                    CurrentUpgradePrice = Resources.CharacterResource.GetCardUpgradePrice(_SpellResource.GetStats().Rank, cardLevel);
                    if (VIP.VipLevel == 4)
                    {
                        CurrentUpgradePrice -= Mathf.RoundToInt(CurrentUpgradePrice * 0.5f);
                    }
                    else if (VIP.VipLevel == 5)
                    {
                        CurrentUpgradePrice -= Mathf.RoundToInt(CurrentUpgradePrice * 0.75f);
                    }
                }
            }

            // The card name comes from "c_" plus the card ID, falling back to the ID when the
            // lookup is empty.
            String cardname = _data.CardID;

			String tempCard = Language.GetLocalizedText("c_"+cardname);
			if (tempCard != String.Empty){
				cardname = tempCard;
			}

            CharName.text = cardname;
            // The level cap shown is fixed at 40, matching the checks for the plus values and the
            // upgrade button.
            Level.text = "Level " + cardLevel.ToString() + "/ 40";

            Int32 Requirement = Resources.GetCharacterUpgradeRequirement(cardLevel);

            LevelUpdateRequirement.text = _data.CardStock.Display + "/" + Requirement.ToString();

            // The float cast keeps the fraction: stock 3 of 10 fills 0.3, where integer division
            // would give 0.
            LevelUpdateRequirementBar.fillAmount = (float)_data.CardStock.DisplayLong / Requirement;

            // An owned card shows the level and upgrade controls and hides the direct purchase; a
            // card not owned shows only the direct purchase.
            if (_available) {
                LevelFrameBuyButton.gameObject.SetActive(true);
                LevelUpgradeButton.gameObject.SetActive(true);
                LevelFrameParent.SetActive(true);
                Level.gameObject.SetActive(true);
                BuyDirectHero.gameObject.SetActive(false);

                // At level 40 or more, both the upgrade and frame buttons are hidden and the price
                // texts are left unchanged.
                if (CardData.CardLevel.DisplayLong >= 40) {
                    LevelUpgradeButton.gameObject.SetActive(false);
                    LevelFrameBuyButton.gameObject.SetActive(false);

                }

                else {
                    // The frame price depends on the rank and on how many frames this card has
                    // already bought.
                    CurrentFrameBuyPrice = Resources.CharacterResource.GetCardFramePrice(CurrentCardRank, CardData.CardStockBuyCount);

                    LevelUpgradePrice.text = CurrentUpgradePrice.ToString();
                    LevelFrameBuyPrice.text = CurrentFrameBuyPrice.ToString();
                }

            }
            else {
                LevelFrameBuyButton.gameObject.SetActive(false);
                LevelUpgradeButton.gameObject.SetActive(false);
                LevelFrameParent.SetActive(false);
                Level.gameObject.SetActive(false);
                BuyDirectHero.gameObject.SetActive(true);
            }


            // The body is shown last, after currentCahracterLevel and CurrentCharacterBodies have
            // been set above.
            ShowCharacterBody();
        }

        /// <summary>
        /// Level brackets pick a variant: below 10 is 0, 10-19 is 1, 20-29 is 2, 30-39 is 3, and 40
        /// and up is 4. When the set has fewer variants the last one is used, so level 25 with two
        /// variants shows Object[1].
        /// </summary>
        private void ShowCharacterBody() {
            if (CurrentCharacterBodies != null) {
                Int32 index = 0;

                if (currentCahracterLevel >= 10 && currentCahracterLevel < 20) {
                    index = 1;
                }
                else if (currentCahracterLevel >= 20 && currentCahracterLevel < 30) {
                    index = 2;
                }
                else if (currentCahracterLevel >= 30 && currentCahracterLevel < 40) {
                    index = 3;
                }
                else if (currentCahracterLevel >= 40) {
                    index = 4;
                } else {
                    index = 0;
                }

                // Clears the current set first, so only one variant ends up active.
                HideCharacterBody();

                if (index < CurrentCharacterBodies.Object.Length) {
                    CurrentCharacterBodies.Object[index].SetActive(true);
                }
                else {
                    CurrentCharacterBodies.Object[CurrentCharacterBodies.Object.Length - 1].SetActive(true);
                }
            }
        }

        /// <summary>
        /// Switches off only the current set's variants; it does nothing before any card has been
        /// shown.
        /// </summary>
        private void HideCharacterBody() {
            if (CurrentCharacterBodies != null) {
                for (int i = 0; i < CurrentCharacterBodies.Object.Length; i++) {
                    CurrentCharacterBodies.Object[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Checks card stock through CanUpgradeCard before coins, and tells the player which one is
        /// short. Coins are taken before the upgrade call; the redraw, the save and the analytics
        /// log of the new level run in its callback.
        /// </summary>
        private void UpgradeCard() {

            Sound.PlayClickSound();

            if (Data.SaveData.CanUpgradeCard(CardData.CardID)) {
                if (Inventory.HaveEnoughCoins(CurrentUpgradePrice)) {
                    Sound.PlayUpgradeSound();
                    Inventory.ReduceCoins(CurrentUpgradePrice);

                    Data.SaveData.UpgradeCard(CardData.CardID, () => {
                        RefreshUI(CardData, true, true);
                        Data.SaveGameData();

                        Analytic.LogUpgradeCharacter(CardData.CardID, (Int32)CardData.CardLevel.DisplayLong);
                    });
                }
                else {
                    Notif.ShowNotification(Language.GetLocalizedText("coinnotenough"));
                }
            }
            else {
                Notif.ShowNotification(Language.GetLocalizedText("cardnotenough"));
            }
        }

        private void BuyFrame() {

            Sound.PlayClickSound();

            // One frame per purchase, or two at a VIP level above 4.
            Int32 cardStockBuyCount = 1;

            if (VIP.VipLevel > 4) {
                cardStockBuyCount = 2;
            }


            // Common cards cost coins and the others gems. Currency is taken only when
            // AddCardFrame returns true, and a false result ends without a notice.
            if (CurrentCardRank == CharacterRank.Common) {
                if (Inventory.HaveEnoughCoins(CurrentFrameBuyPrice)) {
                    if (Data.SaveData.AddCardFrame(CardData.CardID, cardStockBuyCount)) {
                        Inventory.ReduceCoins(CurrentFrameBuyPrice);
                        RefreshUI(CardData, true, true);
                        Data.SaveGameData();
                    }
                }
                else {
                    Notif.ShowNotification(Language.GetLocalizedText("coinnotenough"));
                }
            }
            else {
                if (Inventory.HaveEnoughGems(CurrentFrameBuyPrice)) {
                    if (Data.SaveData.AddCardFrame(CardData.CardID, cardStockBuyCount)) {
                        Inventory.ReduceGems(CurrentFrameBuyPrice);
                        RefreshUI(CardData, true, true);
                        Data.SaveGameData();
                    }

                }
                else {
                    Notif.ShowNotification(Language.GetLocalizedText("gemnotenough"));
                }

            }
        }

        /// <summary>
        /// Takes a skill's name, description and unlock level. An empty unlock level shows the
        /// description alone; otherwise the localized unlock text and the level are appended.
        /// </summary>
        public void ShowSkillDetail(string _skillName, string _skillDescription, string _levelUnlock)
        {
            Sound.PlayClickSound();

            SkillDetailPanel.gameObject.SetActive(true);
            SkillNameText.text = _skillName;

			if (_levelUnlock == String.Empty)
			{
				SkillDescriptionText.text = _skillDescription;
			}else{
				SkillDescriptionText.text =  _skillDescription + Language.GetLocalizedText("UnlockDiLevel") + _levelUnlock;
			}
			
        }

        /// <summary>
        /// Hides only the skill popup; the main panel stays open.
        /// </summary>
        public void CloseSkillDetail()
        {
            SkillDetailPanel.gameObject.SetActive(false);

        }
    }
}
