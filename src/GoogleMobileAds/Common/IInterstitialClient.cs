using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This is the client for one interstitial unit: create it, then LoadAd, then check IsLoaded
    /// before ShowInterstitial.
    /// </summary>
    public interface IInterstitialClient
    {
        #region InterstitialAd callback handlers

        /// <summary>
        /// LoadAd returns nothing; its outcome arrives through OnAdLoaded or OnAdFailedToLoad.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        #endregion

        #region InterstitialAd client interface methods

        // Creates an InterstitialAd
        void CreateInterstitialAd(string adUnitId);

        // Loads a Google ad.
        void LoadAd(AdRequest request);

        // Returns wether an Ad has been successfully loadd.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Clean up interstitial ad.
        void DestroyInterstitial();

        #endregion
    }
}
