/*
 * Tests that launch the game through Play, wait out the logo with "wait 5" and check the title
 * screen and the choice of bird group. Play.Start's beforeLoad writes the save before the scene
 * loads, so the title reads it at launch. Starting again with keepSave relaunches on the same save
 * folder to check that the choice persists. The bird group button opens the Confirm popup while
 * the saved reset time is ahead. Once that time has passed, the button opens the group choice
 * instead.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 and 2: the logo and the title, and choosing the bird group.</summary>
public class TitleTests
{
	const string Title = "UI Root/UI/Title";
	const string UserInfo = Title + "/UserInfo/Sprite (box1)/Sprite (box2)";
	const string Group = "UI Root/UI/SelectBirdGroup";
	const string Cancel = Group + "/Select/Sprite (box)/Sprite (cancel)";
	const string Confirm = "UI Root/UI/Popup/Confirm";
	/// <summary>
	/// Two frames after the click give the popup time to open before the asserts read it.
	/// </summary>
	const string GroupButton = "click \"UI Root/Root\" BirdGroupButton \"" + Title + "/Other/Sprite (bird_group)\"\nframes 2";


	[Fact]
	public void LogoThenTitleWithSavedBestsMoneyAndNotices() {
		// Runs after the statics are reset and the scenes are registered, but before "Bird" loads.
		// The values saved here are therefore the ones the title reads on its first frames.
		Play.Start(beforeLoad: () => {
			PlayerPrefs.SetInt("Language", (int)GameLanguage.Japanese);
			GameData.Save save = GameData.Instance.save;
			save.birdGroup = BirdGroup.Cure;
			save.SaveBirdGroup("0");
			save.haveCoin = 1234;
			save.haveJewel = 56;
			save.totalGetCoin = 3000;		// a quest cleared and not yet claimed
			save.SavePlayData();
			save.noticeGetCureBird[3] = true;	// a bird got and not yet seen
			save.SaveNoticeGetBird();
			// The same GamePlay object is used both to store the bests and to carry their values
			// into the save calls.
			GameData.GamePlay best = GameData.Instance.gamePlay;
			best.moveDistance = 789;
			best.SaveHighMoveDistance();
			best.infectNum = 42;
			best.SaveHighCureNum();
		});
		Assert.True(Play.Active("UI Root/UI/Logo"));

		// Five seconds of game time are enough for the logo to give way to the title.
		Play.Run("wait 5");
		Assert.False(Play.Active("UI Root/UI/Logo"));
		Assert.True(Play.Active(Title));
		Assert.False(Play.Active(Group));
		Assert.Equal("Player Info", Play.Label(Title + "/UserInfo/Sprite (name)/Label"));
		// The moveDistance of 789 saved as the high score appears with the unit added.
		Assert.Equal("789 m", Play.Label(UserInfo + "/Distance/Label (distance)"));
		Assert.Equal("42 people", Play.Label(UserInfo + "/Cure/Label (cure)"));
		// Only the cure best was saved (42, through SaveHighCureNum), so the infect label stays at
		// 0.
		Assert.Equal("0 people", Play.Label(UserInfo + "/Infect/Label (infect)"));
		Assert.Equal("1234", Play.Label(UserInfo + "/JewelCoin/Label (coin)"));
		Assert.Equal("56", Play.Label(UserInfo + "/JewelCoin/Label (jewel)"));
		// The coin count of 1234 appears in two places: in the user info box and in the coin box.
		Assert.Equal("1234", Play.Label(Title + "/Other/Sprite (coin_box)/Label (coin)"));
		Assert.Equal("cure_btn_001", Play.SpriteName(Title + "/Other/Sprite (bird_group)/Sprite"));
		Assert.True(Play.Shown(Title + "/Sprite (left_back)/Sprite (select_bird)/Sprite (notice)"));
		Assert.True(Play.Shown(Title + "/Sprite (left_back)/Sprite (quest)/Sprite (notice)"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FirstRunAsksForTheGroupOnceAndKeepsTheChoice() {
		// Nothing is saved before this load, so the title opens the group choice.
		Play.Start();
		Play.Run("wait 5");
		Assert.True(Play.Active(Group));
		Assert.False(Play.Active(Cancel));		// the first choice cannot be skipped
		Assert.False(Play.Shown(Title + "/Other/Sprite (bird_group)"));

		Play.Run("click \"UI Root/Root\" SelectBirdGroup \"" + Group + "/Select/Sprite (box)/Sprite (select_cure)\"");
		// The popup text comes from the game's messages; only its fixed start is compared, because
		// the remaining time in it varies.
		Assert.StartsWith("You chose [FFFF00]Cure[-]. You can change your side again in 2", Play.Label("UI Root/UI/Popup/Select/Sprite (box)/Sprite (text)/Label (text)"));
		Play.Run("click \"UI Root/Root\" SelectPopupButton \"UI Root/UI/Popup/Select/Sprite (box)/Sprite (select_ok)\"\nwait 1");
		Assert.False(Play.Active(Group));
		Assert.Equal("cure_btn_001", Play.SpriteName(Title + "/Other/Sprite (bird_group)/Sprite"));

		// This starts a new launch on the last launch's save folder; statics are reset, so
		// anything that carries over must come from the files.
		Play.Start(keepSave: true);
		Play.Run("wait 5");
		Assert.False(Play.Active(Group));
		Assert.Equal(BirdGroup.Cure, GameData.Instance.save.birdGroup);
		Assert.Equal("cure_btn_001", Play.SpriteName(Title + "/Other/Sprite (bird_group)/Sprite"));
		// the group's name in the saved language, and the server's reset time kept across launches
		Play.Run(GroupButton);
		Assert.StartsWith("You are on the [FFFF00]Cure[-] side. You can change it in 23:59:", Play.Label(Confirm + "/Sprite (box)/Sprite (text)/Label (text)"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GroupChangeClosedUntilTheResetTimeThenOpens() {
		// ToTitle picks Infect and confirms it, which starts the full wait before the group can be
		// changed.
		Play.ToTitle("infect");

		// Just chosen: the button tells how long the group stays, and the choice does not open.
		Play.Run(GroupButton);
		Assert.True(Play.Active(Confirm));
		Assert.StartsWith("You are on the [FFFF00]Infect[-] side. You can change it in 23:59:", Play.Label(Confirm + "/Sprite (box)/Sprite (text)/Label (text)"));
		Assert.False(Play.Active(Group));
		Play.Run("click \"UI Root/Root\" ConfirmPopupButton \"" + Confirm + "/Sprite (box)/Sprite (ok)\"\nwait 2");
		Assert.False(Play.Active(Confirm));
		Assert.False(Play.Active(Group));

		// The server's time for a change (as login hands it in) comes within two seconds: the
		// notice counts down and gives way to the choice, which may now be cancelled.
		GameData.Instance.save.SaveBirdKindResetTime(DateTime.Now.AddSeconds(2).ToString("yyyy-MM-dd HH:mm:ss"));
		Play.Run(GroupButton);
		// With the reset time two seconds ahead, the countdown reads 00:00:0 followed by one
		// digit.
		Assert.StartsWith("You are on the [FFFF00]Infect[-] side. You can change it in 00:00:0", Play.Label(Confirm + "/Sprite (box)/Sprite (text)/Label (text)"));
		Assert.False(Play.Active(Group));
		// The reset time was written from DateTime.Now, so real clock time must pass; "wait" only
		// advances game time.
		Thread.Sleep(2100);
		Play.Run("wait 1.1");
		Assert.False(Play.Active(Confirm));
		Assert.True(Play.Active(Group));
		Assert.True(Play.Active(Cancel));

		// Cancelling closes the choice and keeps the group already saved.
		Play.Run("click \"UI Root/Root\" CancelSelectBirdGroup \"" + Cancel + "\"");
		Assert.False(Play.Active(Group));
		Assert.Equal(BirdGroup.Infect, GameData.Instance.save.birdGroup);
		Assert.Empty(Host.errors);
	}
}
