using GoogleMobileAds.Api;

// Abstract interface to create a platform specific AdListener class to listen 
// to platform specific events.
namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Platform code calls these methods to pass ad lifecycle events up to the managed side.
	/// </summary>
	internal interface IAdListener
	{
		// Called when an ad is finished loading. 
		void FireAdLoaded();
		
		// Called when an ad could not be loaded. 
		void FireAdFailedToLoad(string message);
		
		// Called when ad is given focus. 
		void FireAdOpened();
		
		// Called when ad is closing. 
		void FireAdClosing();
		
		// Called when ad is closed. 
		void FireAdClosed();
		
		// Called when the ad makes the user leave the application. 
		void FireAdLeftApplication();
	}
}
