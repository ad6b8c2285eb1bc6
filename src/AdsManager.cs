/*
 * Runs one rewarded video ad. DoStart initialises the ads SDK, connects every ad event to this
 * object's handlers and requests the first video. Game buttons call the Ads... methods, and each
 * passes a reward ID string to ShowTheAds. That ID is kept in m_VideoRewardID until the ad grants
 * its reward, when HandleRewardBasedVideoRewarded hands it to onAdEnds subscribers. Closing an ad
 * requests the next one, so DoStart must run before any show or request, since both use
 * rewardBasedVideo.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace Quanenex
{
    public class AdsManager : BaseClass
    {       
        public string appID_Android;
        public string adUnitId_Android;       

        public string appID_Iphone;
        public string adUnitId_Iphone;           

        /// <summary>
        /// Shared ad object taken from RewardBasedVideoAd.Instance in DoStart; it stays null until
        /// then, which is what OnDestroy checks.
        /// </summary>
        private RewardBasedVideoAd rewardBasedVideo;

        /// <summary>
        /// Reward ID of the ad now being shown, set by ShowTheAds and read when the reward event
        /// fires; a second ShowTheAds before the reward arrives replaces the ID that gets reported.
        /// </summary>
        public string m_VideoRewardID;
        /// <summary>
        /// When true, DoStart and RequestRewardedVideo use the fixed IDs written in the code
        /// instead of the serialized Android fields.
        /// </summary>
        public bool forTesting = true;

        #region DELEGATE

        /// <summary>
        /// Subscribers receive the reward ID string and decide what to grant. For example,
        /// AdsFreeGems leads to "FreeGems".
        /// </summary>
        public delegate void OnAdEnds (string _id);
        public event OnAdEnds onAdEnds;

        #endregion

        public void DoStart()
        {
            string appId;
            // Picks the app ID: the built-in one while testing, otherwise appID_Android.
            if (forTesting)
                appId = "ca-app-pub-3940256099942544~3347511713";
            else
            {
                appId = appID_Android;
            }

            MobileAds.Initialize(appId);

            // Handlers are added once here; calling DoStart a second time would add them again,
            // and each event would then run its handler twice.
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;

            // Called when an ad request has successfully loaded.
            this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
            // Called when the ad starts to play.
            this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            // Called when the user should be rewarded for watching a video.
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

            // The first load starts straight away so that a video can be ready before the player
            // taps a reward button.
            RequestRewardedVideo();
        }

        private void OnDestroy()
        {
            // The video ad is one instance for the app: a destroyed manager must not be called on.
            if (this.rewardBasedVideo == null) return;
            this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
        }
        /// <summary>
        /// Prosedure ketika Reward Ads di tonton, setiap button fungsi sendiri - sendiri
        /// </summary>
        public void ShowTheAds(string _id)
        {
            // Reachability is checked first; with no network, m_VideoRewardID is left unchanged
            // and only a 2-second notice is shown.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                m_VideoRewardID = _id;
                ShowRewardedAds(m_VideoRewardID);
            }
            else
            {
                Notif.ShowNotification("No Internet !", 2f);
            }
        }

        /// <summary>
        /// Passes response straight to onAdEnds subscribers, empty or not; the null check skips the
        /// call when nobody has subscribed.
        /// </summary>
        public void onAdEnd(string response)
        {
            if (!String.IsNullOrEmpty(response))
            {
            }

            if(onAdEnds != null) onAdEnds.Invoke(response);
        }

        public void onAdError(string requestCode)
        {

        }


        public void onAdDismissed(string requestCode)
        {
        }

        #region YOUR FUNCTION
        /// <summary>
        /// Each button entry point only fixes the reward ID string that later comes back through
        /// onAdEnds. For example, AdsPendapatanOffline reports "Offline".
        /// </summary>
        public void AdsPendapatanOffline()
        {
            ShowTheAds("Offline");
        }

        public void AdsProfitBisnis()
        {
            ShowTheAds("AdsProfitBisnis");
        }

        public void AdsDoubleUnlimited()
        {
            ShowTheAds("DoubleUnlimited");
        }

        public void AdsDoubleChapterWin()
        {
            ShowTheAds("DoubleChapterWin");
        }

        public void AdsChangeOpponent()
        {
            ShowTheAds("ChangeOpponent");
        }

        public void AdsFreeChest()
        {
            ShowTheAds("FreeChest");
        }

        public void AdsFreeGems()
        {
            ShowTheAds("FreeGems");
        }
        #endregion

        /// <summary>
        /// Ads yang di gunakan di Mobile PC, Phone, Tablet
        /// </summary>	
        public void ShowRewardedAds(string rewardID)
        {
            Debug.Log("RewardID showreward = " + rewardID);

            // Being offline only logs here; RequestRewardedVideo below does its own connection
            // check and returns early when offline.
            if (!InternetStats.Instance.Online)
            {
                Debug.Log("Requesting Cancel - No Connection");
            }

            // A load that failed or was skipped offline is asked for again here.
            if (!this.rewardBasedVideo.IsLoaded())
                RequestRewardedVideo();

            // Show runs only if a video is loaded at this point; otherwise the call ends without
            // showing anything, and no reward event follows.
            if (this.rewardBasedVideo.IsLoaded())
            {
                this.rewardBasedVideo.Show();
            }
        }

        /// <summary>
        /// Refreshes the connection state first, then loads a video into the shared ad object using
        /// the test or Android ad unit ID.
        /// </summary>
        public void RequestRewardedVideo()
        {
            InternetStats.Instance.CheckConnection();

            if (!InternetStats.Instance.Online)
            {
                Debug.Log("Requesting Cancel - No Connection");
                return;
            }

            // After the early return above, this check always holds.
            if (InternetStats.Instance.Online)
            {
                string adUnitId;
                if (forTesting)
                    adUnitId = "ca-app-pub-3940256099942544/5224354917";
                else
                {
                    adUnitId = adUnitId_Android;
                }

                // A default request with no extra options set.
                AdRequest request = new AdRequest.Builder().Build();

                this.rewardBasedVideo.LoadAd(request, adUnitId);
            }
        }

        public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            Debug.Log("Ads Ready ! REWARDED");

            MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
        }

        /// <summary>
        /// A failed load only notifies and logs without retrying, so the next load happens on the
        /// next ShowRewardedAds call or when an ad closes.
        /// </summary>
        public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Notif.ShowNotification("Ads not ready, try again later !", 2f);
            Debug.Log("Requesting Reward Ads Failed : " + args.Message);

            MonoBehaviour.print(
                "HandleRewardBasedVideoFailedToLoad event received with message: "
                                 + args.Message);
        }

        public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
        {
            Debug.Log("Reward Ads Opened");

            MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
        }

        public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
        }

        /// <summary>
        /// Closing is where the next video is requested, so every show is followed by a fresh load.
        /// </summary>
        public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            Debug.Log("Reward Ads Closed");
            RequestRewardedVideo();

            MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        }

        public void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            Debug.Log("RewardID rewarded = " + m_VideoRewardID);

           

            #region check reward
            // The reward is reported with the ID saved by ShowTheAds, not with the type or amount
            // from args, which are only printed.
            if (this.onAdEnds != null)
                this.onAdEnds.Invoke(m_VideoRewardID);
            #endregion

            string type = args.Type;
            double amount = args.Amount;
            MonoBehaviour.print("HandleRewardBasedVideoRewarded event received for "
                                + amount.ToString() + " " + type);

            
        }

        public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            Debug.Log("Reward Ads Left Aplication");

            MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        }
    }


}
