/*
 * Holds the special-offer shop button and banner; Start sends clicks on the button to
 * InApp.buySpecialInApp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Quanenex.Data;
using DG.Tweening;
using UnityEngine.Purchasing;

namespace Quanenex
{
    public class ShopDynamicUI : BaseClass
    {
        public Button ShopSpecial;

        public Image SpecialBanner;
        

        #region UNITY
        void Start()
        {
            ShopSpecial.onClick.AddListener(InApp.buySpecialInApp);         
        }
        #endregion

        
    }
}
