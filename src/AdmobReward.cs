/*
 * Shows rewarded video ads through the Google Mobile Ads SDK and reports the earned reward to
 * Ads.onAdEnd. Start initializes the SDK, attaches handlers to the shared rewarded video instance
 * and requests the first load, and OnDestroy removes those handlers. A caller passes an ID to
 * ShowRewardedAds, which keeps it in RewardID until the rewarded handler hands it on. Each close
 * asks for the next video. Every load first checks InternetStats, so no request is made while
 * offline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Quanenex
{
    public class AdmobReward : BaseClass
    {
        public string appID_Android;
        public string adUnitId_Android;
        public string appID_Iphone;
        public string adUnitId_Iphone;

        //----Tester
        public bool forTesting = true;

        //Ads Rewards
        private string RewardID;
        private GameObject ButtonAds;

        //rewards video
        private RewardBasedVideoAd rewardBasedVideo;

        // Use this for initialization
        void Start()
        {
            string appID = null;
            // forTesting defaults to true, so the Android app ID is used only after the flag is
            // cleared, for example in the inspector.
            if (forTesting == true)
            {
                appID = "ca-app-pub-3940256099942544~3347511713";
            }
            else
            {
                appID = appID_Android;
            }
            // Initialize the Google Mobile Ads SDK.
            MobileAds.Initialize(appID);

            // No reward is pending at start; ShowRewardedAds sets RewardID and the rewarded
            // handler clears it.
            RewardID = null;
            ButtonAds = null;

            // The SDK hands out one shared instance, so every load, show and event below goes
            // through this single object.
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;

            // Rewarded video ad events.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            // The handlers are attached before the first request, so even a load that finishes
            // quickly reaches them.
            this.RequestRewardedVideo();
        }

        void OnDestroy()
        {
            // The video ad is one instance for the app, so handlers left on it would pile up.
            if (rewardBasedVideo == null) return;
            rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
        }

        /// <summary>
        /// Keeps rewardID for the rewarded handler to pass on; a second call before a reward
        /// arrives replaces the earlier ID.
        /// </summary>
        public void ShowRewardedAds(string rewardID)
        {
            RewardID = rewardID;
            Debug.Log("RewardID showreward = " + RewardID);
            if (InternetStats.Instance.Online == false)
            {
                Debug.Log("Requesting Cancel - No Connection");
            }

            // A load that failed or was skipped offline is asked for again; if still no video is
            // loaded, nothing is shown and RewardID stays set.
            if (rewardBasedVideo.IsLoaded() == false)
            {
                this.RequestRewardedVideo();
            }
            // LoadAd only starts an asynchronous load, so a video requested just above is not
            // ready within this call; the show then happens on a later call, once the loaded event
            // has fired.
            if (rewardBasedVideo.IsLoaded() == true)
            {
                rewardBasedVideo.Show();
            }
        }

        public void RequestRewardedVideo()
        {
            // Reachability is refreshed first; when offline no request is made, and nothing loads
            // until this method is called again (ShowRewardedAds does).
            InternetStats.Instance.CheckConnection();
            if (InternetStats.Instance.Online == false)
            {
                Debug.Log("Requesting Cancel - No Connection");
                return;
            }
            if (InternetStats.Instance.Online == true)
            {
                string adUnitId = null;
                if (forTesting == true)
                {
                    adUnitId = "ca-app-pub-3940256099942544/5224354917";
                }
                else
                {
                    adUnitId = adUnitId_Android;
                }
                // A plain request with no targeting; the result arrives through the loaded or
                // failed-to-load handler.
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
        /// A failed load is logged and not retried here; the next request comes from
        /// ShowRewardedAds or from a close.
        /// </summary>
        public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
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

        public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            Debug.Log("Reward Ads Closed");
            // Loading the next video as soon as one closes lets the next ShowRewardedAds call find
            // it ready.
            this.RequestRewardedVideo();
            MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        }

        /// <summary>
        /// Passes the ID saved by ShowRewardedAds to Ads.onAdEnd, then clears it, so a later reward
        /// without a new show hands on null.
        /// </summary>
        public void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            Debug.Log("RewardID rewarded = " + RewardID);
            Ads.onAdEnd(RewardID);
            RewardID = null;
            ButtonAds = null;
            // The type and amount come from the SDK reward and are only logged; what is granted is
            // decided by the ID passed above.
            string type = args.Type;
            double amount = args.Amount;
            MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
        }

        //Clear the reward after some time
        IEnumerator ClearRewardAfterDelay()
        {
            // Clears the same fields as the rewarded handler, but only after waiting one second of
            // scaled game time.
            Debug.Log("RewardID rewarded before wait = " + RewardID);
            yield return new WaitForSeconds(1f);
            Debug.Log("RewardID rewarded after wait = " + RewardID);
            RewardID = null;
            ButtonAds = null;
        }

        public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            Debug.Log("Reward Ads Left Aplication");
            MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        }
    }
}
