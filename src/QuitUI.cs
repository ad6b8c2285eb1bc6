/*
 * Quit confirmation panel. Start wires the cancel button to close the tweened panel and the quit
 * button to ExitGame, and OpenPanel plays a click sound before fading the panel in.
 */
using UnityEngine;
using UnityEngine.UI;
using Quanenex;
using Quanenex.Data;
using DG.Tweening;

namespace Quanenex
{
    public class QuitUI : BaseClass
    {
        [Header("Panels")]
        public Image Background;
        public CanvasGroup Container;
        [Header("Button")]
        public Button QuitButton;
        public Button CancelButton;

        #region UNITY
        void Start()
        {
            CancelButton.onClick.AddListener(ClosePanel);
            QuitButton.onClick.AddListener(ExitGame);
        }

        #endregion

        #region BINARY
        public void OpenPanel()
        {
            Sound.PlayClickSound();

            UI.OpenPanel(Background, Container, 1f)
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
            })
            .Start();
        }

        /// <summary>
        /// The game is saved before Application.Quit so progress survives the exit; in the Unity
        /// editor Quit is ignored, leaving only the save.
        /// </summary>
        void ExitGame()
        {
            Sound.PlayClickSound();
            Data.SaveGameData(true);
            Application.Quit();
        }

        #endregion
    }
}
