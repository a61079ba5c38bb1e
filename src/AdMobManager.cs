using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Call Init before any ad use. The ad unit IDs reach the two AdMob instances only there.
/// </summary>
public class AdMobManager : Immortal<AdMobManager> {

	private string addMobId_picture = "YOUR_PICTURE_AD_UNIT_ID";
	private string addMobId_movie = "YOUR_MOVIE_AD_UNIT_ID";

	public AdMob imageAdMob = new AdMob();
	public AdMob bannerAdMob = new AdMob();

	public AdMobManager() {

	}

	public void Init() {
		// Both calls pass a null banner ID, so each instance loads only an interstitial: one with
		// the picture unit, one with the movie unit.
		imageAdMob.SetId(null, addMobId_picture);
		bannerAdMob.SetId(null, addMobId_movie);
	}

	public class AdMob {

		private BannerView bannerView;
		private InterstitialAd interstitial;
		/// <summary>
		/// Banner and interstitial events both set this, so it reflects whichever of them fired
		/// last.
		/// </summary>
		public bool isLoadError;
		
		private string adBannerId = string.Empty;
		private string adInterstitialId = string.Empty;
		
		//광고 만들기
		public AdMob() {
		}

		//광고 ID를 설정한다 (인자값은 배너, 전면 이미지 순서)
		public void SetId(string bannerID, string interstitialID) {
			isLoadError = false;

			adBannerId = bannerID;
			adInterstitialId = interstitialID;
			
			// A null ID skips that ad type, and its view stays null.
			if (adBannerId != null) {
				LoadBanner ();
				// Must follow LoadBanner, which assigns bannerView. The show is requested before
				// the load finishes.
				ShowBanner();
			}
			
			if (adInterstitialId != null) {
				LoadRectView();
			}
		}

		//요청 생성기
		private AdRequest createAdRequest() {
			return new AdRequest.Builder().Build();
		}
		
		//배너용 광고 요청
		private void RequestBanner() {
			
			bannerView = new BannerView(adBannerId, AdSize.SmartBanner, AdPosition.Bottom);
			
			bannerView.AdLoaded += HandleAdLoaded;
			bannerView.AdFailedToLoad += HandleAdFailedToLoad;
			bannerView.AdOpened += HandleAdOpened;
			bannerView.AdClosing += HandleAdClosing;
			bannerView.AdClosed += HandleAdClosed;
			bannerView.AdLeftApplication += HandleAdLeftApplication;
			bannerView.LoadAd(createAdRequest());
		}

		//광고가 불려졌을때 호출되는 이벤트
		public void HandleAdLoaded(object sender, EventArgs args) {
			isLoadError = false;
			Debug.LogError ("HandleAdLoaded event received.");
		}
		
		//광고가 불려지지 않았을때 호출되는 이벤트
		public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			isLoadError = true;
			Debug.LogError("HandleFailedToReceiveAd event received with message: " + args.Message);
		}

		//광고가 오픈 됐을때 호출되는 이벤트
		public void HandleAdOpened(object sender, EventArgs args) {
			Debug.LogError ("HandleAdOpened event received");
		}

		//광고가 종료 됐을때 호출되는 이벤트
		private void HandleAdClosing(object sender, EventArgs args) {
			Debug.LogError ("HandleAdClosing event received");
		}
		
		//광고가 닫혔을때 호출되는 이벤트
		public void HandleAdClosed(object sender, EventArgs args) {
			isLoadError = true;
			Debug.LogError ("HandleAdLoaded event received.");
		}
		
		//광고로 인해 앱을 떠났을때 호출되는 이벤트
		public void HandleAdLeftApplication(object sender, EventArgs args) {
			Debug.LogError ("HandleAdLeftApplication event received");
		}

		//배너형
		//배너 데워지기
		public void LoadBanner() {
			RequestBanner();
		}
		//배너 시작하기
		public void ShowBanner() {
			// Needs a non-null banner ID at SetId, because bannerView is only created in
			// RequestBanner.
			bannerView.Show ();
		}
		//배너 숨기는 기능
		public void HideBanner() {
			bannerView.Hide ();
		}
		public void DestoryBanner() {
			bannerView.Destroy();
		}


		//전면 이미지 광고
		private void RequestInterstitial() {			
			interstitial = new InterstitialAd(adInterstitialId);
			
			interstitial.AdLoaded += HandleInterstitialLoaded;
			interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.AdOpened += HandleInterstitialOpened;
			interstitial.AdClosing += HandleInterstitialClosing;
			interstitial.AdClosed += HandleInterstitialClosed;
			interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
			interstitial.LoadAd(createAdRequest());
		}

		//광고가 준비가 됐는지
		public bool ShowAvailableInterstitial() {
			// Needs a non-null interstitial ID at SetId, because interstitial is only created in
			// RequestInterstitial.
			if(interstitial.IsLoaded()) {
				return true;
			}else{
				return false;
			}
		}
		
		//광고 출력
		public void ShowAd() {
			interstitial.Show ();
		}

		//전면형
		//광고 데워지기
		public void LoadRectView() {
			RequestInterstitial();
		}
		
		//전면광고가 불려졌을때 호출되는 이벤트
		public void HandleInterstitialLoaded(object sender, EventArgs args) {
			isLoadError = false;
		}
		
		//전면광고가 불려지지 않았을때 호출되는 이벤트
		public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			isLoadError = true;
		}
		
		//전면광고가 오픈 됐을때 호출되는 이벤트
		public void HandleInterstitialOpened(object sender, EventArgs args) {
		}

		//광고가 종료 됐을때 호출되는 이벤트
		private void HandleInterstitialClosing(object sender, EventArgs args) {
			Debug.LogError ("admob closing");
		}
		
		//전면광고가 닫혔을때 호출되는 이벤트
		public void HandleInterstitialClosed(object sender, EventArgs args) {
			// An interstitial is shown only once, so the closed one is destroyed and a fresh one
			// requested before the game is told the ad was watched.
			interstitial.Destroy ();
			RequestInterstitial ();
			GameManager.gameProcessor.AfterAdmobMovie();
			Debug.LogError ("admob closed");
		}
		
		//광고로 인해 앱을 떠났을때 호출되는 이벤트
		public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
			Debug.LogError ("admob left");
		}
	}
}
