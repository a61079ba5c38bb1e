// Stand-in for the AdMob API's banner ad: forwards to the stand-in ad client and raises its events.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class BannerView : IAdListener
	{
		readonly IGoogleMobileAdsBannerClient client;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			client = new StandInAdClient(this);
			client.CreateBannerView(adUnitId, adSize, position);
		}

		/// <summary>
		/// In this stub AdLoaded fires before LoadAd returns and AdFailedToLoad never fires, unlike
		/// the SDK, which loads over the network and reports later.
		/// </summary>
		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
		public void Hide() { client.HideBannerView(); }
		public void Destroy() { client.DestroyBannerView(); }

		void IAdListener.FireAdLoaded() { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); }
		void IAdListener.FireAdFailedToLoad(string message) { if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = message }); }
		void IAdListener.FireAdOpened() { if (AdOpened != null) AdOpened(this, EventArgs.Empty); }
		void IAdListener.FireAdClosing() { if (AdClosing != null) AdClosing(this, EventArgs.Empty); }
		void IAdListener.FireAdClosed() { if (AdClosed != null) AdClosed(this, EventArgs.Empty); }
		void IAdListener.FireAdLeftApplication() { if (AdLeftApplication != null) AdLeftApplication(this, EventArgs.Empty); }
	}
}
