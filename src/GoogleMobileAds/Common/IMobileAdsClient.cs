/*
 * Platform contract for app-wide Mobile Ads settings that each platform client implements,
 * covering initialization with an app id and app-level sound and background pause behaviour.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        // Initialize the Google mobile ads client.
        void Initialize(string appId);

        // Sets the app's audio volume to a value between 0.0f (silent) and 1.0f
        // (full volume).
        void SetApplicationVolume(float volume);

        // Sets the app's muted state. If true, sound is muted and volume is zero.
        void SetApplicationMuted(bool muted);

        // Sets the app's iOS pause on background state.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
