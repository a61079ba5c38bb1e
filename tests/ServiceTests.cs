/*
 * Checks the game's calls to outside services through what they print and what they leave in the
 * scene. Play.Printed captures the console around commands so that leaderboard, achievement and
 * notification lines can be matched. The offline test sets Application.internetReachability and
 * restores it in finally. The last test serves an edited copy of the server data file from its own
 * GameServer, then stops it to see the game fall back to its own push time and text.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Job 16: the leaderboard and achievement screens. Job 18: Facebook sign-in at launch, the web view
/// once, analytics events, the come-back notification on pause and quit.</summary>
public class ServiceTests
{
	const string ComeBackText = "Your flock is waiting. Come back and fly!";

	/// <summary>The come-back notification as printed: its number, its delay and its message below the game's title.</summary>
	static void AssertComeBack(int seconds, string message, string printed) {
		// Anchored at both ends, so the output must be exactly one line with notification #2, the
		// exact seconds, a title without newlines and the escaped message.
		Assert.Matches("^\\[Notification\\] #2 in " + seconds + " s: [^\n]+ - " + Regex.Escape(message) + "\n$", printed);
	}

	[Fact]
	public void LeaderboardAndAchievementsShowWhatTheRunReported() {
		Play.ToTitle();
		Play.ToRun();
		// Two obstacle hits with waits end the run before GoResult opens the result.
		Play.Run("hit Start_Line\nwait 1.5\nhit Obstacle\nwait 3\nhit Obstacle\nwait 4\nclick \"UI Root/Root\" GoResult");
		// Confirms each Confirm2 popup in turn until none is left showing.
		while (Play.Active("UI Root/UI/Popup/Confirm2"))
			Play.Run("click \"UI Root/Root\" ConfirmPopup2Button \"UI Root/UI/Popup/Confirm2\"");
		// The shown distance without its trailing m should equal the score sent to the
		// leaderboard.
		string meters = Play.Label("UI Root/UI/Result/Sprite (box)/Sprite (now)/Distance/Sprite/Label (value1)").TrimEnd('m');
		Assert.NotEqual("0", meters);

		string shown = Play.Printed("click \"UI Root/Root\" GoRanking\nclick \"UI Root/Root\" GoAchievement");
		Assert.Contains("[Leaderboards] YOUR_LEADERBOARD_ID_DISTANCE Player " + meters + "\n", shown);
		// A single infect-group play completes this achievement.
		Assert.Contains("[Achievements] YOUR_ACHIEVEMENT_ID_PLAY_COUNT_INFECT_1 100% completed\n", shown);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OfflineTheScreensGiveWayToTheNetworkPopup() {
		Play.ToTitle();
		// Restored in finally so that a failed assertion does not leave later tests offline.
		Application.internetReachability = NetworkReachability.NotReachable;
		try {
			// coming back from the background reads the network again
			string shown = Play.Printed("pause\nresume\nclick \"UI Root/Root\" GoRanking\nclick \"UI Root/Root\" GoAchievement");
			Assert.DoesNotContain("[Leaderboards]", shown);
			Assert.DoesNotContain("[Achievements]", shown);
			Assert.True(Play.Active("UI Root/UI/Popup/Confirm"));
			Assert.Equal(GameUtil.GetTextValue("buy_network_error"), Play.Label("UI Root/UI/Popup/Confirm/Sprite (box)/Sprite (text)/Label (text)"));
		} finally {
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LaunchSignsInLogsEventsAndPauseOrQuitSchedulesTheComeBack() {
		Play.ToTitle();
		Assert.True(FB.IsLoggedIn);
		GoogleAnalyticsV3 analytics = Play.Find("UI Root/GAv3").GetComponent<GoogleAnalyticsV3>();
		Play.Run("click \"UI Root/Root\" GoStartGame\nwait 1");
		// The play event must already be sent, with nothing left in the pending list.
		Assert.Contains("PlayGame/Main/MSIPlay/1", analytics.sentHits);
		Assert.Empty(analytics.pendingHits);

		// 86400 s is 24 hours, from the server's push time.
		AssertComeBack(86400, ComeBackText, Play.Printed("pause"));
		AssertComeBack(86400, ComeBackText, Play.Printed(Host.Quit));	// what the start does on quit
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheWebViewLoadsHiddenOnTheFirstLaunchOnly() {
		Play.Start();
		WebViewObject web = Play.Find("WebViewObject").GetComponent<WebViewObject>();
		// The first launch loads the web view hidden, with the device id in its query.
		Assert.Equal("http://redirect.example/rd_get.php?gname=bvz&market=google&uuid=" + SystemInfo.deviceUniqueIdentifier, web.url);
		Assert.False(web.visibility);
		// Gone after 21 seconds, and a relaunch on the same save never creates it.
		Play.Run("wait 21");
		Assert.Null(Play.Find("WebViewObject"));

		Play.Start(keepSave: true);
		Play.Run("wait 1");
		Assert.Null(Play.Find("WebViewObject"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheComeBackTimeAndTextAreTheServersElseTheGamesOwn() {
		string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", GameServer.DataFileName));
		string file = Path.Combine(Path.GetTempPath(), "game-tests", "push-" + Guid.NewGuid().ToString("N") + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// The push time goes from 1440 to 45 minutes, so the notification delay becomes 45 × 60 =
		// 2700 s instead of 86400.
		File.WriteAllText(file, data.Replace("\"T_AccessPush\": 1440", "\"T_AccessPush\": 45"));
		GameServer server = new GameServer();
		try {
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetDirectoryName(file), Guid.NewGuid().ToString("N")));
			string url = server.Start(0, file);
			// Play.Start points GAME_SERVER_URL at its shared server first, so beforeLoad swaps in
			// this server's url just before the scene loads.
			Play.Start(beforeLoad: () => Environment.SetEnvironmentVariable("GAME_SERVER_URL", url));
			// The five-second wait lets launch read the server data before the pause schedules the
			// notification.
			AssertComeBack(2700, ComeBackText, Play.Printed("wait 5\npause"));

			// no server: the push time the game starts with and its own text
			server.Stop();
			// The same url with its server stopped, so launch gets no server data.
			Play.Start(beforeLoad: () => Environment.SetEnvironmentVariable("GAME_SERVER_URL", url));
			AssertComeBack(86400, GameUtil.GetTextValue("push_game"), Play.Printed("wait 5\npause"));
		} finally {
			// Stop runs again here so the server also stops when an assertion fails before the
			// first Stop.
			server.Stop();
			File.Delete(file);
		}
		Assert.Empty(Host.errors);
	}
}
