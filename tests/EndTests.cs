/*
 * Plays runs to their end through scripted input and checks what follows: the game over screen and
 * its continues, paid by an ad into the roulette or by a rising jewel price, the roulette prize,
 * the result with its saved bests and coins, the interstitial every few games, and the bonus stage
 * with the gate after it. The helpers Crash, ToResult and PastNotices end a run and step past the
 * popups announcing new birds and cleared quests, and each test closes by checking that
 * Host.errors is empty.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10 (game over), 11 (result), 12 (bonus stage) and 13 (roulette).</summary>
public class EndTests
{
	const string Root = "click \"UI Root/Root\" ";
	const string Over = "UI Root/UI/Gameover";
	const string Price = Over + "/Down/Sprite (box)/Sprite (continue_box)/Label";
	const string Wheel = "UI Root/UI/Roulette";
	const string Result = "UI Root/UI/Result/Sprite (box)/";
	const string Popup2 = "UI Root/UI/Popup/Confirm2";
	/// <summary>
	/// An upward drag of 50 pixels at x 568, from y 300 to 250, given to the roulette before its 8
	/// second wait.
	/// </summary>
	const string Flick = "press 568 300\nmove 568 250\nrelease 568 250";

	/// <summary>Two lives, then the crash; the game over screen (or the result) comes after.</summary>
	static void Crash() { Play.Run("hit Obstacle\nwait 1.6\nhit Obstacle\nwait 1.6\nhit Obstacle\nwait 3"); }

	/// <summary>From game over to the result, past the notices of new birds and cleared quests.</summary>
	static void ToResult() {
		Play.Run(Root + "GoResult");
		PastNotices();
	}

	/// <summary>
	/// Closes Popup2 notices until none is active; several can come in a row, such as a new bird
	/// and then a cleared quest.
	/// </summary>
	static void PastNotices() { while (Play.Active(Popup2)) Play.Run(Root + "ConfirmPopup2Button"); }

	[Fact]
	public void GameOverContinuesByAnAdIntoTheRoulette() {
		Play.ToTitle();
		Play.ToRun();
		Crash();
		Assert.True(Play.Active(Over));
		Assert.Equal("0", Play.Label(Over + "/Up/Jewel/Label"));
		// With no jewels, the first continue is taken by an ad and leads into the roulette.
		Play.Run(Root + "ContinueGame");
		Assert.False(Play.Active(Over));
		Assert.True(Play.Active(Wheel));
		Assert.Equal(GamePlayState.Roulette, GameManager.gamePlayState);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RevivalsCostMoreJewelsUntilTheyRunOut() {
		Play.ToTitle();
		Play.ToRun();
		Crash();
		UnityEngine.Random.seed = 0;	// a prize that changes no hit: coins
		// Continues by the ad, flicks the wheel, spins and taps back into play, using the first
		// revival.
		Play.Run(Root + "ContinueGame\n" + Flick + "\nwait 8\n" + Root + "RouletteSpin\nwait 2\ntap 500 300");
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);	// the ad's revival, back unhurt a while
		// The hit right after the revival does not end the play.
		Play.Run("hit Obstacle");
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);

		Play.Run("wait 3");
		Crash();
		// The second revival is priced at NeedRevivalJewelNum[1] jewels; with none the continue is
		// refused.
		Assert.Equal("x " + GameData.Basic.NeedRevivalJewelNum[1], Play.Label(Price));
		Play.Run(Root + "ContinueGame");	// too few jewels: the shop is offered
		Assert.Equal(GameUtil.GetTextValue("jewel_empty_buy_1"), Play.Label("UI Root/UI/Popup/Select/Sprite (box)/Sprite (text)/Label (text)"));
		Play.Run(Root + "SelectPopupButton \"UI Root/UI/Popup/Select/Sprite (select_cancel)\"");
		Assert.True(Play.Active(Over));

		// Six jewels pay the second revival and leave 4, so it cost 2; the third revival then
		// takes the remaining 4.
		GameData.Instance.save.haveJewel = 6;
		Play.Run(Root + "ContinueGame\nwait 2\ntap 500 300\nwait 2");
		Assert.Equal(4, GameData.Instance.save.haveJewel);
		Crash();
		Assert.Equal("x " + GameData.Basic.NeedRevivalJewelNum[2], Play.Label(Price));
		Assert.Equal("4", Play.Label(Over + "/Up/Jewel/Label"));
		Play.Run(Root + "ContinueGame\nwait 2\ntap 500 300\nwait 2");
		Assert.Equal(0, GameData.Instance.save.haveJewel);

		Crash();	// no revival is left: the result
		Assert.False(Play.Active(Over));
		// revivalCnt has reached the length of the price table, so no further continue is offered.
		Assert.Equal(GameData.Basic.NeedRevivalJewelNum.Length, GameManager.revivalCnt);
		PastNotices();
		Assert.True(Play.Active("UI Root/UI/Result"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RouletteSpinGivesItsPrizeWithTheRevival() {
		Play.ToTitle();
		Play.ToRun();
		Crash();
		UnityEngine.Random.seed = 0;	// the draw falls on the coins
		Play.Run(Root + "ContinueGame\n" + Flick + "\nwait 8");
		// Item 3 is the drawn prize: it is tinted yellow and sits at y 0.
		UISprite coins = Play.Find(Wheel + "/Other/Sprite (body)/Item/Sprite (3)").GetComponent<UISprite>();
		Assert.Equal(new Color(1, 1, 0, 1), coins.color);
		Assert.Equal(0f, coins.transform.localPosition.y);
		// After the draw the spin button's label changes to the close text.
		Assert.Equal(GameUtil.GetTextValue("roulette_close"), Play.Label(Wheel + "/Other/Sprite (body)/Sprite (Spin)/Label"));

		// the magnet on the coming-back bird keeps what it touches for the play
		Play.Run(Root + "RouletteSpin\nhit Shield\nwait 2\ntap 500 300");
		Assert.False(Play.Active(Wheel));
		Assert.True(Play.Active("UI Root/Root/Bird/Shield"));
		// The run had collected no coins, so the counter shows exactly the roulette's coin prize.
		Assert.Equal(Roulette.COIN_NUM_ROULETTE.ToString(), Play.Label("UI Root/UI/InGame/Up/Coin/Label (coin)"));
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ResultShowsTheRunAndSavesItsCoins() {
		Play.ToTitle();
		Play.ToRun();
		// One 50-coin pickup and one human, so the result shows 50 coins and 1 infected.
		Play.Run("hit Coin50\nhit Human");
		Crash();
		Play.Run(Root + "GoResult");
		// the first game unlocks a bird
		Assert.Equal(GameManager.setBirdInfo.infectBirdInfo[26].spriteName, Play.Find(Popup2 + "/Sprite (box)/Sprite (text)/Sprite (bird)").GetComponent<UISprite>().spriteName);
		Assert.True(GameData.Instance.save.haveInfectBird[26]);
		PastNotices();
		// The distance is read from the game data, as the run's length depends on timing.
		int meters = GameData.Instance.gamePlay.moveDistance;
		Assert.Equal("1" + GameUtil.GetTextValue("result_people"), Play.Label(Result + "Sprite (now)/Infect/Sprite/Label (value1)"));
		Assert.Equal(meters + "m", Play.Label(Result + "Sprite (now)/Distance/Sprite/Label (value1)"));
		Assert.Equal("50" + GameUtil.GetTextValue("result_coin"), Play.Label(Result + "Sprite (now)/Coin/Sprite/Label (value1)"));
		// On a first game the best distance is this run's.
		Assert.Equal(meters + "m", Play.Label(Result + "Sprite (high)/Highscore/Label (value2)"));

		Play.Run(Root + "GoHomeByMenu2\nwait 1");
		// The ranking printout carries the player's best distance on its own line.
		Assert.Contains("Player " + meters + "\n", Play.Printed(Root + "GoRanking"));
		Assert.Equal("50", Play.Label("UI Root/UI/Title/Other/Sprite (coin_box)/Label (coin)"));
		// After a restart with the save kept, the title still shows the 50 coins.
		Play.Start(keepSave: true);
		Play.Run("wait 5");
		Assert.Equal("50", Play.Label("UI Root/UI/Title/Other/Sprite (coin_box)/Label (coin)"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BestsAreKeptUnlessBeaten() {
		Play.ToTitle();
		Play.ToRun();
		// The first run infects a human and waits 2 seconds before crashing; its bests are the
		// ones to keep.
		Play.Run("hit Human\nwait 2");
		Crash();
		ToResult();
		string best = Play.Label(Result + "Sprite (high)/Highscore/Label (value2)");

		Play.Run(Root + "GoStartGameByMenu2\nwait 8\ntap 500 300");
		Crash();
		ToResult();
		// The second run ends on another distance, yet the best row keeps the first run's distance
		// and its 1 infected, and the stored best distance matches.
		Assert.NotEqual(best, Play.Label(Result + "Sprite (now)/Distance/Sprite/Label (value1)"));
		Assert.Equal(best, Play.Label(Result + "Sprite (high)/Highscore/Label (value2)"));
		Assert.Equal("1" + GameUtil.GetTextValue("result_people"), Play.Label(Result + "Sprite (high)/Highscore/Label (value1)"));
		Assert.Equal(best, GameData.Instance.gamePlay.LoadHighMoveDistance() + "m");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnInterstitialComesEveryFewGames() {
		Play.ToTitle();
		// Runs one game more than the count, so the check covers the game that shows the
		// interstitial and the one after it: with a count of 3, games 1 to 4 run and only game 3
		// prints it.
		for (int game = 1; game <= GameData.Basic.ADMOB_MOVIEW_SHOW_NUM + 1; game++) {
			// The first game starts from the title; each later one was started by
			// GoStartGameByMenu2 in the previous pass and needs only its wait and tap.
			Play.Run(game == 1 ? Root + "GoStartGame\nwait 8\ntap 500 300" : "wait 8\ntap 500 300");
			Crash();
			ToResult();
			string printed = Play.Printed(Root + "GoStartGameByMenu2\nwait 1");
			Assert.Equal(game == GameData.Basic.ADMOB_MOVIEW_SHOW_NUM, printed.Contains("[AdMob] interstitial"));
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BonusLettersLeadIntoTheBonusStageAndBack() {
		Play.ToTitle();
		Play.ToRun();
		// A, F and F again: the repeated F leaves the third letter slot, Sprite (2), unlit.
		Play.Run("hit Bonus_Stage bonus_A_001\nhit Bonus_Stage bonus_F_001\nhit Bonus_Stage bonus_F_001");
		Assert.False(Play.Active("UI Root/UI/InGame/Down/Bonus/Sprite (2)"));
		Play.Run("hit Bonus_Stage bonus_B_001");
		// B completes the set and lights the bonus bar; 1.5 s later the bonus stage starts.
		Assert.True(Play.Active("UI Root/UI/InGame/Down/Bonus/Sprite (light)"));
		Play.Run("wait 1.5");
		Assert.Equal(GamePlayState.BonusStage, GameManager.gamePlayState);
		Play.Run("wait 1\ntap 500 300\nhit Coin");	// the stage's coins count as well
		Assert.Equal("1", Play.Label("UI Root/UI/InGame/Up/Coin/Label (coin)"));

		// After 25 s the bonus stage has ended, play resumes and the letters are cleared.
		Play.Run("wait 25");
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		Assert.False(Play.Active("UI Root/UI/InGame/Down/Bonus/Sprite (0)"));

		// the gate: its entry boosts the bird through, the gate gives a life back
		Play.Run("wait 2\nhit Obstacle\nhit Gate_Entry");
		// The obstacle hit leaves the third heart empty, and the gate entry sets the layer speed
		// to the boost speed.
		Assert.Equal("hp_hart_icon_back_001", Play.Find("UI Root/UI/InGame/Up/Life/Sprite (life_2)").GetComponent<UISprite>().spriteName);
		Assert.Equal(GameManager.SET_BOOST_LAYER_SPEED, GameManager.LAYER_SPEED);
		Play.Run("hit Gate");
		// Passing the gate fills that heart again.
		Assert.Equal("hp_hart_icon_front_001", Play.Find("UI Root/UI/InGame/Up/Life/Sprite (life_2)").GetComponent<UISprite>().spriteName);
		Assert.Empty(Host.errors);
	}
}
