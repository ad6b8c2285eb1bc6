/*
 * Grants one PVP card reward and plays its reveal. GivePlayerReward writes the card and the reward
 * ID into SaveData and fills CurrentCardReward. OpenPanel's tween then shows one slot per reward
 * and, on completion, starts PlaceReward, which animates each card into its slot, saves the game
 * and fades in the next button. Next hides the panel and returns control to the PVP UI.
 * CardRewards and CardRewardsPosition are indexed in parallel, so both need at least as many
 * entries as there are rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Quanenex.Data;

namespace Quanenex
{
    public class PVPRewardUI : BaseClass
    {
        [Header("Panel")]
        public Image Background;
        public CanvasGroup Container;

        [Header("Position")]
        public RectTransform PopPosition;
        public RectTransform ShowPosition;
        public RectTransform[] CardRewardsPosition;

        [Header("UI")]
        public Button NextButton;
        public CanvasGroup NextButtonCanvas;
        public CharacterCardRewardUIItem[] CardRewards;

        // private
        private List<CardRewardData> CurrentCardReward = new List<CardRewardData>();
        int CurrentCoinsReward;
        int CurrentGemsReward;
        StageResourceData CurrentStageData;

        // wait
        readonly WaitForSeconds PlaceRewardFirstWait = new WaitForSeconds(1.8f);
        readonly WaitForSeconds PlaceRewardSecondWait = new WaitForSeconds(0.5f);
        readonly WaitForSeconds PlaceRewardThirdWait = new WaitForSeconds(0.7f);

        #region UNITY
        void Start()
        {
            NextButton.onClick.AddListener(Next);
        }

        #endregion

        #region BINARY

        /// <summary>
        /// Replaces any earlier reward list with this single reward, so each call shows one card.
        /// </summary>
        public void GivePlayerReward(RewardItem _reward, CardType _cardType)
        {
            if (CurrentCardReward == null)
            {
                CurrentCardReward = new List<CardRewardData>();
            }
            CurrentCardReward.Clear();
            // Ownership is tested before AddCard runs so the reveal can mark the card as new.
            bool _isNewCard = !SaveData.HasCard(_reward.rewardID);
            int previousStock = 0;
            int currentStock = 0;

            if (!_isNewCard)
            {
                // The previous stock count, read before AddCard changes it.
                previousStock = (int)SaveData.GetCard(_reward.rewardID).CardStock.DisplayLong;
            }

            CardData _cardData = SaveData.AddCard(_reward.rewardID, _cardType, _reward.jumlah);
            currentStock = (int)_cardData.CardStock.DisplayLong;
            SaveData.PVPData.PVPRewardedID.Add(_reward.ID);
            CardRewardData _data = new CardRewardData();
            _data.CardData = _cardData;
            _data.NewCard = _isNewCard;
            // Stock gained by this reward: owning 3 and receiving 5 gives previous 3, current 8
            // and AdditionalStock 5. For a new card previousStock stays 0, so the value is the
            // whole stock after adding.
            _data.AdditionalStock = currentStock - previousStock;

            CurrentCardReward.Add(_data);

            OpenPanel();
        }
        
        /// <summary>
        /// Before the fade-in, every slot and card is hidden, then only the first
        /// CurrentCardReward.Count slots are shown and the next button is made transparent. The
        /// cards stay hidden until PlaceReward activates them after the tween completes.
        /// </summary>
        void OpenPanel()
        {
            UI.OpenPanel(Background, Container, 1f)
            .OnStart(() =>
            {
                State.UIWindowPosition = UIWindowPosition.ChestReward;
                NextButtonCanvas.alpha = 0f;

                for(int i = 0; i < CardRewardsPosition.Length; i++)
                {
                    CardRewardsPosition[i].gameObject.SetActive(false);
                    CardRewards[i].gameObject.SetActive(false);
                }

                for(int i = 0; i < CurrentCardReward.Count; i++)
                {
                    CardRewardsPosition[i].gameObject.SetActive(true);
                }
            })
            .OnMiddle(() =>
            {
                
            })
            .OnComplete(() =>
            {
                PlaceTheReward();
            })
            .Start();
        }

        public void ClosePanel()
        {
            UI.ClosePanel(Background, Container)
            .OnStart(() =>
            {
                State.UIWindowPosition = UIWindowPosition.Shop;
            })
            .OnMiddle(() =>
            {
            })
            .OnComplete(() =>
            {
            })
            .Start();
        }

        void PlaceTheReward()
        {
            Sound.PlayVictorySound();

            StartCoroutine(PlaceReward());
        }

        /// <summary>
        /// Waits one frame, then handles each reward in turn. The card pops from PopPosition at
        /// zero scale to ShowPosition at 1.2 scale over 0.8 s and holds until 1.8 s have passed. It
        /// then moves into its slot at scale 1 over 0.5 s, followed by a 0.5 s wait, so each card
        /// takes about 2.3 s.
        /// </summary>
        IEnumerator PlaceReward()
        {
            yield return null;
            for (int i = 0; i < CurrentCardReward.Count; i++)
            {
                CardRewards[i].Initialize(CurrentCardReward[i]);
                CardRewards[i].transform.position = PopPosition.position;
                CardRewards[i].transform.localScale = Vector3.zero;
                CardRewards[i].gameObject.SetActive(true);

                CardRewards[i].transform.DOMove(ShowPosition.position, 0.8f).SetEase(Ease.InOutBack);
                Sound.PlayUpgradeSound();
                CardRewards[i].transform.DOScale(1.2f, 0.8f).SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                });

                yield return PlaceRewardFirstWait;

                CardRewards[i].transform.DOMove(CardRewardsPosition[i].position, 0.5f).SetEase(Ease.InBack);
                CardRewards[i].transform.DOScale(1f, 0.5f);

                yield return PlaceRewardSecondWait;
            }

            // The reward was written to SaveData in GivePlayerReward; it is persisted here, after
            // every card has been placed.
            Data.SaveGameData(true);

            NextButtonCanvas.DOFade(1f, 0.5f);
        }

        /// <summary>
        /// Hides the background directly rather than running the close tween, and lets the PVP UI
        /// decide whether another reward follows.
        /// </summary>
        void Next()
        {
            Background.gameObject.SetActive(false);
            UI.PVPUI.CheckPVPReward();
        }

        #endregion

    }
}
