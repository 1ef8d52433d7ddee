/*
 * Shows a full-screen ad at most once per whole minute, reading and saving the last-shown time
 * kept in Base; Start creates the ad and starts loading it, and each showing loads the next.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) {}
}
public class BBanner : MonoBehaviour {
	public static BBanner instance = null;
	InterstitialAd interstitial;


	void Start () {
		if (instance == null) {
			instance = this;
		}
		MobileAds.Initialize ("YOUR_ADMOB_APP_ID");
		RequestInterstitial();
	}

	public void ShowAds()
	{
		// Casting to int truncates, so 59 seconds gives 0 and blocks the ad.
		int checkTimeDif = (int)(System.DateTime.Now - Base.instance.adsTime).TotalMinutes;
		if (checkTimeDif >= 1) 
		{
			if (interstitial.IsLoaded())
			{
				interstitial.Show();
				// The time is stamped only when an ad actually showed.
				Base.instance.adsTime = System.DateTime.Now;
				Base.instance.Save ();
				RequestInterstitial();
			}
		}
	}
	public void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder()
			.Build();

		interstitial.LoadAd(request);

	}



}
