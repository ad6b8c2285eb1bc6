/*
 * Shows a remotely configured special offer in the shop. When the device is online, DoStart copies
 * offer fields from Unity RemoteSettings into DynApp, builds the purchase notice and reveals the
 * offer panel, which otherwise stays hidden. Once DoStart has set initialized, ChangeShopImage
 * starts a coroutine that downloads the banner for the active language onto the shop banner, and
 * imageLoaded then stops further downloads.
 */
namespace Quanenex
{
    using UnityEngine;
    using System.Collections;
    using UnityEngine.UI;

    public class InAppSpecial : BaseClass
    {
        public DynamicInApp DynApp;
        public string specialNotif;
        public Sprite downloadedSprite;
        public bool haveData;
        bool dataReach;
        public bool initialized;
        public bool imageLoaded;

        public void DoStart()
        {
            // Hidden first so the offer panel appears only when loadData runs and shows it again.
            UI.ShopDynamic.ShopSpecial.gameObject.SetActive(false);
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                loadData();
                Debug.Log("ada internet");
            }
            else
            {
                haveData = false;
                
            }
            // Reset after loading so that ChangeShopImage, which needs initialized true and
            // imageLoaded false, fetches the banner once for the newly loaded URLs.
            imageLoaded = false;
            initialized = true;
        }

        public void loadData()
        {
            DynApp.sku = RemoteSettings.GetString("sku");
            DynApp.skuIos = RemoteSettings.GetString("skuIos");
            // The Indonesian URL comes from the key imageUrl, not imageUrlInd.
            DynApp.imageUrlInd = RemoteSettings.GetString("imageUrl");
            DynApp.imageUrlEng = RemoteSettings.GetString("imageUrlEng");
            DynApp.imageUrlThai = RemoteSettings.GetString("imageUrlThai");
            DynApp.imageUrlChina = RemoteSettings.GetString("imageUrlChina");
            DynApp.RewardGem = RemoteSettings.GetInt("RewardGem");
            DynApp.RewardCoins = RemoteSettings.GetInt("RewardCoins");

            // Rewards are appended only when nonzero; for example, RewardGem 50 and RewardCoins 0
            // give the localized text followed by "50 Gems ".
            specialNotif = Language.GetLocalizedText("successbought");
            if (DynApp.RewardGem != 0)
            {
                specialNotif = specialNotif + DynApp.RewardGem + " Gems ";
            }
            if (DynApp.RewardCoins != 0)
            {
                specialNotif = specialNotif  + DynApp.RewardCoins + " Coins ";
            }
            UI.ShopDynamic.ShopSpecial.gameObject.SetActive(true);

        }

        public void ChangeShopImage()
        {
            if(Application.internetReachability != NetworkReachability.NotReachable && initialized && !imageLoaded)
            {
                StartCoroutine(setGambar());
            }
        }

        IEnumerator setGambar()
        {
            string imageLink = string.Empty;
            // Languages other than the four listed fall back to the English URL.
            if (Language.ActiveLanguage == Languages.English)
            {
                imageLink = DynApp.imageUrlEng;
                
            }
            else if (Language.ActiveLanguage == Languages.Indonesian)
            {
                imageLink = DynApp.imageUrlInd;
            }
            else if (Language.ActiveLanguage == Languages.Thailand)
            {
                imageLink = DynApp.imageUrlThai;
            }
            else if (Language.ActiveLanguage == Languages.China)
            {
                imageLink = DynApp.imageUrlChina;
            }
            else
            {
                imageLink = DynApp.imageUrlEng;
            }

                Texture2D texture = new Texture2D(0, 0);
                WWW www = new WWW(imageLink);
                yield return www;
                // A failed download leaves imageLoaded false, so the next call tries again.
                if (!string.IsNullOrEmpty(www.error)) yield break;
                texture = www.texture;
                // The sprite covers the whole downloaded texture, with its pivot at the centre.
                downloadedSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                UI.ShopDynamic.SpecialBanner.sprite = downloadedSprite;
                imageLoaded = true;
        }
    }
}
