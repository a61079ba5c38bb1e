// Stand-in for the rewarded-video ads SDK: always ready, and every ad shown finishes as watched.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		/// <summary>
		/// Initialization completes at once here and testMode is ignored; the ads SDK initializes
		/// in the background and serves test ads when testMode is true.
		/// </summary>
		public static void Initialize(string appId, bool testMode) {
			isInitialized = true;
			Debug.Log("[Ads] initialized " + appId);
		}

		public static bool IsReady(string zoneId) { return true; }

		public static void Show(string zoneId, ShowOptions options) {
			ShowResult result = ShowResult.Finished;
			Console.WriteLine("[Ads] video " + zoneId + ": " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
