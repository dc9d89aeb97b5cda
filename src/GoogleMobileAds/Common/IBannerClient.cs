using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This is the platform client behind a banner; events report load outcomes and later banner
    /// activity.
    /// </summary>
    public interface IBannerClient
    {
        #region BannerView callback handlers

        /// <summary>
        /// LoadAd returns nothing, so its result arrives through OnAdLoaded or OnAdFailedToLoad.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        #endregion

        #region BannerView client interface methods

        // Creates a BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a Google ad.
        void LoadAd(AdRequest request);

        // Displays the banner view on the screen.
        void ShowBannerView();

        // Removes the banner view from the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();

        #endregion
    }
}
