using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video ads. Call Init before any ad use; a finished ad is handed on to GameProcessor by its AdsAfterKind.
/// </summary>
public class UnityAdsManager : Immortal<UnityAdsManager> {

	public enum AdsAfterKind {
		FREE_COIN,
		REVIVAL,
	}

	public static string rewardedVideoZone = "rewardedVideoZone";

	private string gameId = "YOUR_UNITY_ADS_GAME_ID";
	private AdsAfterKind adsAfterKind;

	public void Init() {
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize(gameId, false);
		}
	}

	// whether an ad can be shown now
	public bool IsAvailablePlayAd(string zone) {
		return Advertisement.IsReady(zone);
	}

	// shows the ad; its end is handed on by kind
	public void ShowAd(AdsAfterKind kind, string zone) {
		adsAfterKind = kind;
		// keeps the focus change of the ad from opening the pause menu
		GameManager.isShowAd = true;

		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show(zone, options);
	}

	private void HandleShowResult(ShowResult result) {
		Debug.Log("HandleShowResult - " + adsAfterKind + " : " + result);
		// the flag comes down a moment after the ad, when the game has its focus back
		GameManager.gameProcessor.Invoke("AfterShowAd", 1.0f);

		if (result == ShowResult.Finished) {
			switch (adsAfterKind) {
			case AdsAfterKind.FREE_COIN:
				GameManager.gameProcessor.EndFreeCoinAD();
				break;
			case AdsAfterKind.REVIVAL:
				// the watched ad gives a spin of the roulette, whose prize comes with the revival
				GameManager.gameProcessor.PlayRoulette();
				break;
			}
		} else if (adsAfterKind == AdsAfterKind.REVIVAL) {
			// no revival without the whole ad: the run ends as when no revival is left
			GameManager.gamePlayState = GamePlayState.Result;
			GameManager.gameProcessor.GoResult();
		}
	}
}
