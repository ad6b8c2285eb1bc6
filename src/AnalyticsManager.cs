/*
 * Sends gameplay, button and shop events to Unity Analytics as custom events, each with a small
 * dictionary of parameters. Several methods use one caller-supplied string as the parameter name
 * and another as its value, so the values are grouped under names the caller chooses. Queued
 * events are flushed when the component is destroyed.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Quanenex
{
    public class AnalyticManager : BaseClass
    {


    }
    public class AnalyticsManager : BaseClass
    {
     
        #region GAMEPLAY
        public void LogCompleteStage(string _chapterName, string _stageName)
        {
            Analytics.CustomEvent("completeStage", new Dictionary<string, object>
            {
                { "chapterID",_chapterName },
                { "stageID", _stageName }
            });
        }

        /// <summary>
        /// The chapter name becomes the parameter key and the stage number its value. For example,
        /// ("Ch1", "3") sends {Ch1: "3"} under completeChapter.
        /// </summary>
        public void LogCompleteStageNew(string _chapterName, string _stageNumber)
        {
            Analytics.CustomEvent("completeChapter", new Dictionary<string, object>
            {
                { _chapterName , _stageNumber}
            });
        }

        /// <summary>
        /// The level picks the parameter name: 1 to 10 go under levelMax10, 11 to 20 under
        /// levelMax20, and 21 and up under levelMax30. Zero and negative levels also fall into the
        /// first branch.
        /// </summary>
        public void LogPlayerLevelUp(int _level)
        {
            if (_level < 11)
            {
                Analytics.CustomEvent("playerLevelUpNew", new Dictionary<string, object>
                    {
                        { "levelMax10", _level }
                    });
            }
            else if (_level > 10 && _level < 21)
            {
                Analytics.CustomEvent("playerLevelUpNew", new Dictionary<string, object>
                    {
                        { "levelMax20", _level }
                    });
            }
            else if (_level > 20)
            {
                Analytics.CustomEvent("playerLevelUpNew", new Dictionary<string, object>
                    {
                        { "levelMax30", _level }
                    });
            }
        }

        public void LogUpgradeCharacter(string _charID, int _level)
        {
        }
        #endregion

        #region BUTTON & NPC

        public void LogButtonHit(string _buttonType, string _buttonName)
        {
            Analytics.CustomEvent("buttonHit", new Dictionary<string, object>
                {
                    { _buttonType, _buttonName }
                });
        }

        #endregion

        #region SHOP

        public void LogCustomDalang(string _itemGrup, string _itemName)
        {
            Analytics.CustomEvent("customDalang", new Dictionary<string, object>
                {
                    { _itemGrup, _itemName }
                });
        }
        

        public void LogShop(string _shopItemGrup, string _shopItemName)
        {
            Analytics.CustomEvent("Shop", new Dictionary<string, object>
                {
                    { _shopItemGrup, _shopItemName }
                });
        }
        #endregion


        /// <summary>
        /// Flushes queued events so that ones logged just before shutdown are handed off rather
        /// than left waiting.
        /// </summary>
        void OnDestroy()
        {
            Analytics.FlushEvents();
        }
    }
}
