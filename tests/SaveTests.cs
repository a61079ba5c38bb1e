/*
 * Checks GameData.Save persistence and its time checks. The first test changes values, calls each
 * matching Save method, relaunches on the same save folder and reads the values back from the
 * title's labels and the reloaded save. The other tests store times and match the strings returned
 * by the Check methods and GetTimeFormat, with patterns that allow about a second between storing
 * and reading.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The rules of GameData that can fail: what is saved comes back after a relaunch, and the time rules
/// answer "-1" when open and the time left otherwise, reading the stored time when asked.</summary>
public class SaveTests
{
	const string UserInfo = "UI Root/UI/Title/UserInfo/Sprite (box1)/Sprite (box2)/";

	[Fact]
	public void ProgressComesBackAfterARelaunch() {
		Play.ToTitle("cure");
		Play.Run("click \"UI Root/Root\" UseFreeCoinAD\nwait 1");	// 100 coins, and the free coin closes for 30 minutes
		// Each field change is followed by its own Save call, and each one is checked after the
		// relaunch.
		GameData.Save save = GameData.Instance.save;
		save.haveJewel = 7;
		save.totalPlayNum_cure = 3;
		save.SavePlayData();
		save.selectCureBird = 4;
		save.SaveBirdKind();
		save.haveCureBird[5] = true;
		save.SaveHaveBird();
		save.noticeGetCureBird[5] = true;
		save.SaveNoticeGetBird();
		save.isClearQuest[2] = true;
		save.SaveClearQuest(2);
		save.getRewardQuest[2] = true;
		save.SaveQuest(2);
		save.country = GameCountry.Korea;
		save.SaveCountry();
		GameData.Instance.gamePlay.moveDistance = 345;
		GameData.Instance.gamePlay.SaveHighMoveDistance();

		// keepSave reuses SaveDir while statics go back to launch values, so anything read after
		// this comes from disk.
		Play.Start(keepSave: true);
		Play.Run("wait 5");
		// Read from GameData.Instance again after the relaunch.
		save = GameData.Instance.save;
		Assert.Equal("100", Play.Label("UI Root/UI/Title/Other/Sprite (coin_box)/Label (coin)"));
		Assert.Equal("7", Play.Label(UserInfo + "JewelCoin/Label (jewel)"));
		Assert.Equal("345 m", Play.Label(UserInfo + "Distance/Label (distance)"));
		// The group picker staying hidden shows that the saved group was taken at launch.
		Assert.False(Play.Active("UI Root/UI/SelectBirdGroup"));
		Assert.False(Play.Active("UI Root/UI/Title/Sprite (left_back)/Sprite (free_coin)"));
		Assert.Equal(BirdGroup.Cure, save.birdGroup);
		Assert.Equal(3, save.totalPlayNum_cure);
		Assert.Equal(4, save.selectCureBird);
		Assert.True(save.haveCureBird[5] && save.noticeGetCureBird[5] && save.isClearQuest[2] && save.getRewardQuest[2]);
		Assert.Equal(GameCountry.Korea, save.country);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TimeRulesOpenAndCloseWithTheStoredTime() {
		Play.ToTitle();
		GameData.Save save = GameData.Instance.save;
		// The group chosen at the first run stays for the server's 24 hours.
		Assert.Matches("^(23:59:5\\d|24:00:00)$", save.CheckAvailableResetBirdGroup());
		Assert.False(GameManager.gameProcessor.isChangeBirdGroup());
		// Slash-separated here and dash-separated below, so both date forms are read back; 50
		// hours stays as hours and is not split into days.
		save.SaveBirdKindResetTime(DateTime.Now.AddHours(50).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture));
		Assert.Matches("^(49:59:5\\d|50:00:00)$", save.CheckAvailableResetBirdGroup());
		save.SaveBirdKindResetTime(DateTime.Now.AddSeconds(-5).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
		Assert.Equal("-1", save.CheckAvailableResetBirdGroup());
		// Stored "0" counts as open, so the group can be changed.
		save.SaveBirdKindResetTime("0");
		Assert.True(GameManager.gameProcessor.isChangeBirdGroup());

		// Free-coin time is counted in minutes (30 gives 00:30:00) and review time in hours (24
		// gives 24:00:00); 0 means open.
		save.SaveFreeCoinTime(0);
		Assert.Equal("-1", save.CheckAvailableFreeCoin());
		save.SaveFreeCoinTime(30);
		Assert.Matches("^(00:29:5\\d|00:30:00)$", save.CheckAvailableFreeCoin());
		save.SaveReviewTime(24);
		Assert.Matches("^(23:59:5\\d|24:00:00)$", save.CheckAvailableReview());
		// A cleared save opens them again.
		Play.Run("click \"UI Root/Root\" SaveDataClear");
		// The same save object reads both as open once SaveDataClear has run.
		Assert.Equal("-1", save.CheckAvailableFreeCoin());
		Assert.Equal("-1", save.CheckAvailableReview());

		Assert.Equal("-1", save.CheckAvailableResetTime(DateTime.Now.AddSeconds(-1)));
		// 3 days, 4 h, 5 m and 6.5 s ahead give two-digit days, the localised day word, then
		// 04:05:06; the extra half second keeps 06 despite the time that passes.
		Assert.Equal("03" + GameUtil.GetTextValue("day") + "04:05:06", save.CheckAvailableResetTime(DateTime.Now.AddDays(3).AddHours(4).AddMinutes(5).AddSeconds(6.5)));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TimeFormatCountsDaysIntoHoursOrShowsThemFirst() {
		Play.Start();
		GameData.Save save = GameData.Instance.save;
		DateTime end = DateTime.Now.AddDays(1).AddHours(2).AddMinutes(3).AddSeconds(4.5);
		// With -1 the days are folded into hours, so 1 day and 2 h gives 26; with 1 the days come
		// first, unpadded.
		Assert.Equal("26:03:04", save.GetTimeFormat(end, -1));
		Assert.Equal("1" + GameUtil.GetTextValue("day") + "02:03:04", save.GetTimeFormat(end, 1));
		// A time already past shows as zeros, not as a negative.
		Assert.Equal("00:00:00", save.GetTimeFormat(DateTime.Now.AddMinutes(-90), -1));
	}
}
