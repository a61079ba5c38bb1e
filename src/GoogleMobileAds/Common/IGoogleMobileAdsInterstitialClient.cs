using GoogleMobileAds.Api;

// Abstract interface to create a platform specific InterstitialAd client.
namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Each platform implements this interface. The expected order is Create, then LoadAd, and
	/// ShowInterstitial only once IsLoaded is true.
	/// </summary>
	internal interface IGoogleMobileAdsInterstitialClient
	{
		// Creates an interstitial ad based on the specified AD UNIT ID.
		void CreateInterstitialAd(string adUnitId);
		// Loads a Google AdMob interstitial ad.  This should be done after calling 
		// the Create method.
		void LoadAd(AdRequest request);
		// Checks if an interstitial ad has completed loading and is ready to be 
		// displayed.
		bool IsLoaded();
		// Shows an interstitial ad if one is loaded.
		void ShowInterstitial();
		// Destroys an interstitial ad and release it from memory.
		void DestroyInterstitial();
    }
}
