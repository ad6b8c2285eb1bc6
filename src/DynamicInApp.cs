/*
 * Serializable record of a remotely configured in-app offer: store product ids per platform, a
 * banner image URL per language, and gem and coin rewards.
 */
namespace Quanenex
{
    using UnityEngine;
    using UnityEngine.UI;

	[System.Serializable]
    public class DynamicInApp
    {
        public string sku;
        public string skuIos;
        public string imageUrlInd;
        public string imageUrlEng;
        public string imageUrlThai;
        public string imageUrlChina;
        public int RewardGem;
        public int RewardCoins;
        public int dynamicImage;
    }
}
