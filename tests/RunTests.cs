/*
 * Drives the game with Play's command strings and checks the HUD, the bird and the game state
 * after taps, hits, waits and key presses. Each test launches fresh to the title with
 * Play.ToTitle, enters play with Play.ToRun, then reads sprites and labels by their scene paths.
 * Distance, Heart and BirdY read what is on screen, and FramesUntil steps single frames to time a
 * speed change. Every test ends by requiring Host.errors to be empty, so any error the game logs
 * fails it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 8 (a run) and 9 (pause menu and back key).</summary>
public class RunTests
{
	/// <summary>
	/// Ends in a slash so the helpers can append child paths straight onto it.
	/// </summary>
	const string Hud = "UI Root/UI/InGame/Up/";
	/// <summary>
	/// Ok and Cancel call the same popup handler, and the sprite passed as the argument picks the
	/// answer.
	/// </summary>
	const string Ok = "click \"UI Root/Root\" SelectPopupButton \"UI Root/UI/Popup/Select/Sprite (select_ok)\"";
	const string Cancel = "click \"UI Root/Root\" SelectPopupButton \"UI Root/UI/Popup/Select/Sprite (select_cancel)\"";
	const string PopupText = "UI Root/UI/Popup/Select/Sprite (box)/Sprite (text)/Label (text)";
	/// <summary>
	/// A kept life shows Front and a lost one Back; the tests below see life 2 turn Back before
	/// life 1.
	/// </summary>
	const string Front = "hp_hart_icon_front_001", Back = "hp_hart_icon_back_001";

	/// <summary>The meters the HUD shows: its shown digit sprites, left to right.</summary>
	public static int Distance() {
		// Joins the first character of each enabled digit sprite's name, so sprites shown as "3…",
		// "4…", "5…" give "345" and then 345; with no digit shown the string stays empty and
		// int.Parse throws.
		string digits = "";
		for (int i = 0; i < 9; i++) {
			UISprite digit = Play.Find(Hud + "Distance/m/Sprite (" + i + ")").GetComponent<UISprite>();
			if (digit.enabled) digits += digit.spriteName[0];
		}
		return int.Parse(digits);
	}

	static string Heart(int n) { return Play.Find(Hud + "Life/Sprite (life_" + n + ")").GetComponent<UISprite>().spriteName; }

	static float BirdY() { return Play.Find("UI Root/Root/Bird").transform.localPosition.y; }

	[Fact]
	public void TapsFlyTheBirdAndPickupsCount() {
		Play.ToTitle();
		Play.ToRun();
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		// A tap followed by five frames must lift the bird above this height.
		float y = BirdY();
		Play.Run("tap 500 300\nframes 5");
		Assert.True(BirdY() > y);

		// the map's groups scroll by; the distance counts from the start line
		Transform group = Play.Find("UI Root/Root/Obstacle").transform.Cast<Transform>().First(t => t.name.StartsWith("Group") && t.gameObject.activeSelf);
		// The first active Group child must have moved after a second, and the meters must be
		// counting already and still rising.
		float x = group.localPosition.x;
		int meters = Distance();
		Play.Run("wait 1");
		Assert.NotEqual(x, group.localPosition.x);
		Assert.True(meters > 0 && Distance() > meters);

		// Coin adds to the coin label, Human to the infected label, and Warning activates
		// Warning-0.
		Play.Run("hit Coin\nhit Human\nhit Warning");
		Assert.Equal("1", Play.Label(Hud + "Coin/Label (coin)"));
		Assert.Equal("1", Play.Label(Hud + "Infected/Label (infected)"));
		Assert.True(Play.Active("UI Root/Root/Warning/Warning-0"));

		// two lives, then the crash ends the run
		Play.Run("hit Obstacle\nwait 2\nhit Bullet\nwait 2\nhit Obstacle\nwait 3");
		// Obstacle, Bullet and Obstacle are three hits with a blink wait between each, which is
		// enough to reach the game-over screen.
		Assert.True(Play.Active("UI Root/UI/Gameover"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheSmogBirdInfectsThroughItsSmog() {
		Play.ToTitle();
		// Set before ToRun so the run starts with infect bird 4, marked as owned, which carries
		// the Smog child.
		GameData.Instance.save.haveInfectBird[4] = true;
		GameData.Instance.save.selectInfectBird = 4;
		Play.ToRun();
		Assert.True(Play.Active("UI Root/Root/Bird/Smog"));
		Play.Run("hit Human");
		Assert.Equal("1", Play.Label(Hud + "Infected/Label (infected)"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AHitTakesTheShieldThenALifeThenTheBird() {
		Play.ToTitle();
		Play.ToRun();
		// Shield comes first, so the Hunter hit counts as an infection instead of a lost life.
		Play.Run("hit Shield\nhit Hunter");
		Assert.Equal("1", Play.Label(Hud + "Infected/Label (infected)"));	// a shielded bird infects the hunter
		Assert.True(Play.Active("UI Root/Root/Bird/Shield"));

		Play.Run("hit Obstacle\nhit Obstacle");	// the shield takes the first; the bird blinks unhurt a while
		Assert.False(Play.Active("UI Root/Root/Bird/Shield"));
		Assert.Equal(Front, Heart(2));
		// The wait lets the blink after the second Obstacle end, so this Hunter hit costs life 2.
		Play.Run("wait 2\nhit Hunter");
		Assert.Equal(Back, Heart(2));
		Assert.Equal(Front, Heart(1));
		Play.Run("wait 2\nhit Obstacle");
		Assert.Equal(Back, Heart(1));
		// With both hearts Back the run is still in Play; only the next hit moves it to PreEnd.
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		Play.Run("wait 2\nhit Obstacle");
		Assert.Equal(GamePlayState.PreEnd, GameManager.gamePlayState);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ABoosterPassesHitsUntilItRunsOut() {
		Play.ToTitle();
		Play.ToRun();
		// While boosting, none of these four hits costs a life or counts an infection.
		Play.Run("hit Booster\nhit Obstacle\nhit Bullet\nhit Hunter\nhit Human");
		Assert.Equal(GameManager.SET_BOOST_LAYER_SPEED, GameManager.LAYER_SPEED);
		Assert.Equal(Front, Heart(2));
		Assert.Equal("0", Play.Label(Hud + "Infected/Label (infected)"));

		// 100 m at boost speed, then a moment more
		Play.Run("wait 7\nhit Obstacle");
		// Once the boost ends the speed becomes SET_PLAY_LAYER_SPEED, and hits cost lives again.
		Assert.Equal(GameManager.SET_PLAY_LAYER_SPEED, GameManager.LAYER_SPEED);
		Assert.Equal(Back, Heart(2));
		Assert.Empty(Host.errors);
	}

	/// <summary>
	/// Runs one frame per command until done is true, stopping at 600 frames, and returns how many
	/// frames it ran.
	/// </summary>
	static int FramesUntil(Func<bool> done) {
		int n = 0;
		for (; !done() && n < 600; n++) Play.Run("frames 1");
		return n;
	}

	[Fact]
	public void TheRunSpeedsUpEveryCheckTime() {
		Play.ToTitle();
		Play.ToRun();
		float speed = GameManager.LAYER_SPEED;
		// A run starts at the basic speed.
		Assert.Equal(GameManager.SET_BASIC_LAYER_SPEED, speed);
		// The first change is awaited without timing it, because its timer started before this
		// point.
		FramesUntil(() => GameManager.LAYER_SPEED != speed);
		Assert.Equal(speed + GameManager.LAYER_SPEED_UP_VALUE, GameManager.LAYER_SPEED, 4);
		speed = GameManager.LAYER_SPEED;
		// Between two rises there should be CHECK_SPEED_UP_TIME seconds at 60 frames each, give or
		// take 2; a 5-second check time expects 298 to 302 frames.
		Assert.InRange(FramesUntil(() => GameManager.LAYER_SPEED != speed), GameManager.CHECK_SPEED_UP_TIME * 60 - 2, GameManager.CHECK_SPEED_UP_TIME * 60 + 2);
		Assert.Equal(speed + GameManager.LAYER_SPEED_UP_VALUE, GameManager.LAYER_SPEED, 4);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PauseMenuResumesOrGoesHomeAndTheBackKeyQuits() {
		Play.ToTitle();
		Play.ToRun();
		Play.Run("key Escape");
		Assert.True(Play.Active("UI Root/UI/Pause"));
		// The meters stay the same over a paused second and grow again after ResumeGame.
		int meters = Distance();
		Play.Run("wait 1");
		Assert.Equal(meters, Distance());
		Play.Run("click \"UI Root/Root\" ResumeGame\nwait 1");
		Assert.False(Play.Active("UI Root/UI/Pause"));
		Assert.True(Distance() > meters);

		// losing the focus pauses too; going home asks first
		Play.Run("pause\nresume\nclick \"UI Root/Root\" GoHome");
		Assert.Equal(GameUtil.GetTextValue("pause_go_home"), Play.Label(PopupText));
		// Cancel keeps the pause menu; Ok on the same question goes to the title and hides InGame.
		Play.Run(Cancel);
		Assert.True(Play.Active("UI Root/UI/Pause"));
		Play.Run("click \"UI Root/Root\" GoHome\n" + Ok);
		Assert.True(Play.Active("UI Root/UI/Title"));
		Assert.False(Play.Active("UI Root/UI/InGame"));

		// At the title, Escape asks to quit instead of pausing, and Ok sets Host.quitRequested.
		Play.Run("key Escape");
		Assert.Equal(GameUtil.GetTextValue("pause_quit"), Play.Label(PopupText));
		Play.Run(Ok);
		Assert.True(Host.quitRequested);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void NewGameFromThePauseMenuStartsAFreshRun() {
		Play.ToTitle();
		Play.ToRun();
		// A coin and two seconds of flight come first, so the coin count of 0 and the shorter
		// distance after Ok show that the new run starts fresh.
		Play.Run("hit Coin\nwait 2\nclick \"UI Root/Root\" PauseGame\nclick \"UI Root/Root\" GoNewGame");
		Assert.Equal(GameUtil.GetTextValue("pause_new_game"), Play.Label(PopupText));
		int meters = Distance();
		Play.Run(Ok);
		Play.Run("wait 8\ntap 500 300");
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		Assert.Equal("0", Play.Label(Hud + "Coin/Label (coin)"));
		Assert.True(Distance() < meters);
		Assert.Empty(Host.errors);
	}
}
