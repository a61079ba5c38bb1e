// Stand-in for the AdMob platform client (the Common interfaces): an ad loads at once; a shown interstitial opens, then closes.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	internal class StandInAdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		readonly IAdListener listener;
		string adUnitId;
		bool loaded;

		public StandInAdClient(IAdListener listener) { this.listener = listener; }

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
		public void CreateInterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) {
			loaded = true;
			listener.FireAdLoaded();
		}

		/// <summary>
		/// Showing or hiding only prints a line in this stub, while the SDK puts the banner on
		/// screen or takes it off.
		/// </summary>
		public void ShowBannerView() { Console.WriteLine("[AdMob] banner " + adUnitId + " shown"); }
		public void HideBannerView() { Console.WriteLine("[AdMob] banner " + adUnitId + " hidden"); }
		public void DestroyBannerView() { loaded = false; }

		public bool IsLoaded() { return loaded; }

		public void ShowInterstitial() {
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("[AdMob] interstitial " + adUnitId + " shown");
			listener.FireAdOpened();
			listener.FireAdClosing();
			listener.FireAdClosed();
		}

		public void DestroyInterstitial() { loaded = false; }
	}
}
