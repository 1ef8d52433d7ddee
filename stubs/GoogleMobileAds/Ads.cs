/*
 * Stand-in for the Google Mobile Ads plug-in: no ad service is reached. LoadAd marks an
 * interstitial loaded at once; Show counts the showing, writes a line saying so and, as an
 * interstitial is shown only once, leaves it no longer loaded.
 */
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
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

    public class InterstitialAd
    {
        public static int shown;

        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            shown++;
            loaded = false;
            Console.WriteLine("ad: interstitial " + adUnitId + " shown (stand-in)");
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
