/*
 * Rating prompt that decides on each call of OpenPopup whether to show itself, based on a counter,
 * a snooze flag and a permanent opened flag in SaveData. The OK button closes the panel, marks the
 * prompt as handled and opens the app's store page. The cancel button closes it and, if the toggle
 * is on, sets the snooze flag. Each change is saved at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Quanenex;
using Quanenex.Data;
using DG.Tweening;
using System;

namespace Quanenex
{
    public class RateReviewPopup : BaseClass
    {
        [Header("Panel")]
        public Image Background;
        public CanvasGroup Container;

        [Header("UI")]
        public Toggle JanganTampilkanToggle;
        public Button OKButton;
        public Button CancelButton;

        #region UNITY
        void Start()
        {
            OKButton.onClick.AddListener(RateReview);
            CancelButton.onClick.AddListener(ClosePanel);
        }
        #endregion

        #region BINARY
        
        /// <summary>
        /// Counts every call; without the snooze flag, the panel opens on exactly the sixth call
        /// after the last reset. With the flag set, the panel stays hidden for the rest of the day
        /// it was last shown. On a later day the flag is cleared and the panel opens if the counter
        /// has reached 6, so a counter of 9 opens it and resets to 0. Once RateReviewOpened is set,
        /// only the counter changes. Returns whether the panel was opened.
        /// </summary>
        public bool OpenPopup()
        {
            bool _isOpened = false;
            SaveData.RateReviewCounter += 1;
            if(!SaveData.RateReviewOpened)
            {
                if (SaveData.RateReviewDontDisplayAgain)
                {
                    if(SaveData.RateReviewLastOpenTime.Date != DateTime.Now.Date)
                    {
                        Data.SaveData.RateReviewDontDisplayAgain = false;
                        // Calls made while the prompt was hidden may have taken the counter past 6.
                        if (SaveData.RateReviewCounter >= 6)
                        {
                            Data.SaveData.RateReviewCounter = 0;
                            Data.SaveData.RateReviewLastOpenTime = DateTime.Now;
                            // The toggle is reset on each showing, so snoozing requires ticking it
                            // again.
                            JanganTampilkanToggle.isOn = false;
                            OpenPanel();
                            _isOpened = true;
                        }
                    }
                    
                }
                else
                {
                    if (SaveData.RateReviewCounter == 6)
                    {
                        Data.SaveData.RateReviewCounter = 0;
                        Data.SaveData.RateReviewLastOpenTime = DateTime.Now;
                        JanganTampilkanToggle.isOn = false;
                        OpenPanel();
                        _isOpened = true;
                    }
                }
            }
            Data.SaveGameData(true);
            
            return _isOpened;
        }

        void OpenPanel()
        {
            UI.OpenPanel(Background, Container, 0.5f)
            .OnStart(() =>
            {
            })
            .OnMiddle(() =>
            {
            })
            .OnComplete(() =>
            {
            })
            .Start();
        }

        public void ClosePanel()
        {
            UI.ClosePanel(Background, Container)
            .OnStart(() =>
            {
            })
            .OnMiddle(() =>
            {
            })
            .OnComplete(() =>
            {
                // The toggle is read only on this cancel path; RateReview ignores it.
                if (JanganTampilkanToggle.isOn)
                {
                    SaveData.RateReviewDontDisplayAgain = true;
                    Data.SaveGameData(true);
                }
            })
            .Start();
        }

        void RateReview()
        {
            UI.ClosePanel(Background, Container)
            .OnStart(() =>
            {
            })
            .OnMiddle(() =>
            {
            })
            .OnComplete(() =>
            {
                SaveData.RateReviewOpened = true;
                Data.SaveGameData(true);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cardgame");
            })
            .Start();
        }
        #endregion
    }
}
