/*
 * Serializable groups of UI references for the chest, coins and gems purchase popups, filled in
 * the Unity inspector and held by other components. The classes carry no behaviour of their own;
 * ChestPopup nests three ChestPopupFrame entries, each a parent object with an amount label and a
 * type label.
 */
using UnityEngine;
using UnityEngine.UI;
using Quanenex.Data;

namespace Quanenex
{
    [System.Serializable]
    public class ChestPopupFrame
    {
        public GameObject Parent;
        public Text FrameAmount;
        public Text FrameType;
    }

    /// <summary>
    /// Each popup pairs a Background image with a Container canvas group, the same pair that
    /// UI.OpenPanel and UI.ClosePanel take in the other panels here.
    /// </summary>
    [System.Serializable]
    public class ChestPopup
    {
        public Image Background;
        public CanvasGroup Container;

        public Text ChestType;
        public Image ChestImage;
        public ChestPopupFrame FirstFrame;
        public ChestPopupFrame SecondFrame;
        public ChestPopupFrame ThirdFrame;
        public Text CoinsAmount;
        public Text GemsAmount;

        public Button BuyButton;
        public Button CloseButton;
    }

    [System.Serializable]
    public class CoinsPopup
    {
        public Image Background;
        public CanvasGroup Container;

        public Image CoinsImage;
        public Text CoinsAmount;
        public Text GemsAmount;

        public Button BuyButton;
        public Button CloseButton;

    }

    [System.Serializable]
    public class GemsPopup
    {
        public Image Background;
        public CanvasGroup Container;

        public Button BuyButton;
        public Button CloseButton;
    }
}
