// Stand-in for the Google Mobile Ads plug-in (own small replacement): a rewarded video that always loads and, when shown, plays through and rewards at once.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Nothing to set up: the ads here need no app id.</summary>
        public static void Initialize(string _appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// The one rewarded video. LoadAd loads it at once (OnAdLoaded). Show on a loaded ad unloads it, then raises
    /// OnAdOpening, OnAdStarted, OnAdRewarded and OnAdClosed in that order.
    /// </summary>
    public class RewardBasedVideoAd
    {
        #region Fields
        private static RewardBasedVideoAd s_Instance;

        private bool m_Loaded;
        #endregion

        static RewardBasedVideoAd()
        {
            // An engine reset is a fresh app start: no handlers, nothing loaded.
            UnityEngine.Engine.ResetHooks.Add(() => s_Instance = null);
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new RewardBasedVideoAd();
                }
                return s_Instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // never raised: the stand-in's ads always load and have no links to leave by
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        #region Ads
        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void LoadAd(AdRequest _request, string _adUnitId)
        {
            m_Loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!m_Loaded)
            {
                return;
            }
            // Unloaded first, so a handler that loads again on close finds a fresh ad.
            m_Loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
