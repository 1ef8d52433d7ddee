/*
 * Platform contract for loading native ads: LoadAd takes a request, and the result comes back
 * through the failure event or the custom template loaded event.
 */
using System;
using GoogleMobileAds.Api;
namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(AdRequest request);
    }
}
