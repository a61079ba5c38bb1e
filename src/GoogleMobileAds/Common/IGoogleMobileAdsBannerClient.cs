using GoogleMobileAds.Api;

// Abstract interface to create a platform specific BannerAd client.
namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Each platform implements this interface to back a banner ad.
	/// </summary>
	internal interface IGoogleMobileAdsBannerClient
	{
		// Creates a banner based on the specified AD UNIT ID and AD SIZE.
		void CreateBannerView(string adUnitId, AdSize adSize,
		                      AdPosition position);
		// Loads a Google AdMob ad.  This should be done after calling CreateBannerView.
		void LoadAd(AdRequest request);
		// Shows the banner view.
		void ShowBannerView();
		// Hides the banner view.
		void HideBannerView();
		// Destroys the banner and frees it from memory.
		void DestroyBannerView();
	}
}
