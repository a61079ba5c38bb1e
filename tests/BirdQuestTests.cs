/*
 * Drives the game through scripted input to check the bird book and the quests: browsing the
 * booster, basic and owned tabs, buying with coins or jewels, being sent to the shop when short,
 * birds that unlock only by a condition, and a quest that clears at its target and pays once. Each
 * test starts from a fresh or prepared save, runs click, wait, tap and hit lines through Play.Run,
 * reads labels, sprites and active states by scene path, and ends by checking that Host.errors
 * stayed empty.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 3 and 4: the bird book (browse, buy, select) and the quests.</summary>
public class BirdQuestTests
{
	const string Grid = "UI Root/UI/SelectBird/Scroll/Scroll View/UIGrid";
	const string Popup = "UI Root/UI/Popup/Select";
	const string PopupText = Popup + "/Sprite (box)/Sprite (text)/Label (text)";
	/// <summary>
	/// Clicks OK on the select popup; the same line confirms a purchase or accepts the offer to go
	/// to the shop.
	/// </summary>
	const string PopupOk = "click \"UI Root/Root\" SelectPopupButton \"" + Popup + "/Sprite (box)/Sprite (select_ok)\"";
	const string Quests = "UI Root/UI/Quest/Scroll/Scroll View/UIGrid";

	/// <summary>
	/// Maps a flat slot number to its row and column in the grid, three to a row: slot 4 gives row
	/// 4 / 3 = 1 and column 4 % 3 = 1, so "Item 1/Item 1"; slot 0 gives "Item 0/Item 0".
	/// </summary>
	static string Slot(int slot) { return Grid + "/Item " + slot / 3 + "/Item " + slot % 3; }
	/// <summary>
	/// Builds a line that switches the book to a tab by clicking its tab sprite, sent to the grid's
	/// TapBirdKindButton.
	/// </summary>
	static string Tab(string tab) { return "click \"" + Grid + "\" TapBirdKindButton \"UI Root/UI/SelectBird/Other/Tap/Sprite (" + tab + ")\""; }
	static string Pick(int slot) { return "click \"" + Grid + "\" SelectBirdButton \"" + Slot(slot) + "/Sprite (button)\""; }

	[Fact]
	public void BuyABoosterBirdWithCoinsAndFlyIt() {
		Play.ToTitle("cure");
		// 60000 coins cover the 50000 price of slot 0 and leave 60000 - 50000 = 10000, the figure
		// checked on the coin label after the purchase.
		GameData.Instance.save.haveCoin = 60000;
		Play.Run("click \"UI Root/Root\" GoSelectBird\n" + Tab("booster"));
		Assert.True(Play.Active("UI Root/UI/SelectBird"));
		Assert.Equal("Name: Dash Bird (200 m boost)", Play.Label(Slot(0) + "/Explain/Label (name)"));
		Assert.Equal("Coin 50000", Play.Label(Slot(0) + "/Sprite (button)/Label (condition)"));
		Assert.Equal("Jewel 30", Play.Label(Slot(1) + "/Sprite (button)/Label (condition)"));
		// Slots 0 to 3 are shown, so slot 4, the fifth, is inactive.
		Assert.False(Play.Active(Slot(4)));		// four booster birds

		Play.Run(Pick(0));
		// The popup text carries its colour tags, so the expected string keeps them.
		Assert.Equal("Buy [FF00FF]Dash Bird (200 m boost)[-] for [FF0000]50000[-] [FF0000]Coin[-]?", Play.Label(PopupText));
		Play.Run(PopupOk);
		Assert.False(Play.Active(Popup));
		Assert.Equal("10000", Play.Label("UI Root/UI/SelectBird/Other/Info (jewel_coin)/Coin/Label"));
		// A bought bird is selected at once.
		Assert.Equal("Selected", Play.Label(Slot(0) + "/Sprite (button)/Label"));

		// The owned tab lists the bird the cure side already has in slot 0 and the bird just
		// bought in slot 1; slot 2 is empty.
		Play.Run(Tab("my"));
		Assert.Equal("Name: Doctor Bird", Play.Label(Slot(0) + "/Explain/Label (name)"));
		Assert.Equal("Select", Play.Label(Slot(0) + "/Sprite (button)/Label"));
		Assert.Equal("Name: Dash Bird (200 m boost)", Play.Label(Slot(1) + "/Explain/Label (name)"));
		Assert.False(Play.Active(Slot(2)));
		// Selecting one bird deselects the other; ending on Pick(1) leaves the bought bird chosen
		// for the run.
		Play.Run(Pick(0));
		Assert.Equal("Selected", Play.Label(Slot(0) + "/Sprite (button)/Label"));
		Assert.Equal("Select", Play.Label(Slot(1) + "/Sprite (button)/Label"));
		Play.Run(Pick(1));

		// After the countdown wait and the tap the run is in play, and the bird's sprite name
		// shows which bird is flying.
		Play.Run("click \"UI Root/Root\" GoStartGame\nwait 8\ntap 500 300\nwait 1");
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		Assert.Equal("2_cure_50m_bird_001_01", Play.SpriteName("UI Root/Root/Bird/Sprite (bird)"));

		// Restarting with the save kept checks that the spend, the ownership and the selection
		// were written; booster slot 0 is saved as cure bird 1.
		Play.Start(keepSave: true);
		Assert.Equal(10000, GameData.Instance.save.haveCoin);
		Assert.True(GameData.Instance.save.haveCureBird[1]);
		Assert.Equal(1, GameData.Instance.save.selectCureBird);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TooFewCoinsOrJewelsOfferTheShopAndBuyNothing() {
		Play.ToTitle("infect");
		// 49999 coins and 29 jewels sit one below the 50000 and 30 prices shown for the booster
		// slots 0 and 1 in the first test.
		GameData.Instance.save.haveCoin = 49999;
		GameData.Instance.save.haveJewel = 29;
		// The first OK tries to buy the jewel bird; the popup then changes to the shortage
		// message, and the second OK below opens the shop at its jewel list.
		Play.Run("click \"UI Root/Root\" GoSelectBird\n" + Tab("booster") + "\n" + Pick(1) + "\n" + PopupOk);
		Assert.Equal("You do not have enough jewels. Go to the shop?", Play.Label(PopupText));
		Play.Run(PopupOk);
		Assert.True(Play.Active("UI Root/UI/Shop"));
		Assert.True(Play.Active("UI Root/UI/Shop/Other/List (jewel)"));
		// Nothing is spent and the bird in slot 1, saved as bird 2, stays unowned.
		Assert.Equal(29, GameData.Instance.save.haveJewel);
		Assert.False(GameData.Instance.save.haveInfectBird[2]);

		// Closing the shop and trying the coin bird gives the coin message and the shop's coin
		// list instead.
		Play.Run("click \"UI Root/Root\" CancelPopupShop\n" + Pick(0) + "\n" + PopupOk);
		Assert.False(Play.Active("UI Root/UI/Shop"));
		Assert.Equal("You do not have enough coins. Go to the shop?", Play.Label(PopupText));
		Play.Run(PopupOk);
		Assert.True(Play.Active("UI Root/UI/Shop"));
		Assert.True(Play.Active("UI Root/UI/Shop/Other/List (coin)"));
		Assert.Equal(49999, GameData.Instance.save.haveCoin);
		Assert.False(GameData.Instance.save.haveInfectBird[1]);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AConditionBirdShowsItsProgressAndCannotBeBought() {
		Play.ToTitle("cure");
		// Coins are plentiful, so any refusal comes from the unlock condition, not the price.
		GameData.Instance.save.haveCoin = 1000000;
		Play.Run("click \"UI Root/Root\" GoSelectBird\n" + Tab("basic"));
		Assert.Equal("Name: Thanks Bird", Play.Label(Slot(1) + "/Explain/Label (name)"));
		// A condition bird shows its progress as current / target in place of a price.
		Assert.Equal("0 / 50", Play.Label(Slot(1) + "/Sprite (button)/Label (condition)"));
		Play.Run(Pick(1));
		// No purchase popup opens; the confirm popup explains the condition, and coins and
		// ownership stay untouched.
		Assert.False(Play.Active(Popup));
		Assert.Equal("Meet the unlock condition to get this bird.", Play.Label("UI Root/UI/Popup/Confirm/Sprite (box)/Sprite (text)/Label (text)"));
		Assert.Equal(1000000, GameData.Instance.save.haveCoin);
		Assert.False(GameData.Instance.save.haveCureBird[7]);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AQuestClearsAtItsTargetAndPaysOnce() {
		// The total is saved inside beforeLoad so the game finds it when it loads.
		Play.Start(beforeLoad: () => {
			GameData.Instance.save.totalGetCoin = 2999;	// one coin short of "collect 3000 coins"
			GameData.Instance.save.SavePlayData();
		});
		// Waits past the opening, chooses the infect side and confirms it; with the quest still
		// unmet the title's quest notice stays hidden.
		Play.Run("wait 5\nclick \"UI Root/Root\" SelectBirdGroup \"UI Root/UI/SelectBirdGroup/Select/Sprite (box)/Sprite (select_infect)\"\n" + PopupOk + "\nwait 1");
		Assert.False(Play.Shown("UI Root/UI/Title/Sprite (left_back)/Sprite (quest)/Sprite (notice)"));
		Play.Run("click \"UI Root/Root\" GoQuest");
		Assert.Equal("2999 / 3000", Play.Label(Quests + "/item a06/Explain/Sprite (bar)/Label"));
		// While the block shows, the reward click below pays nothing and coins stay at 0.
		Assert.True(Play.Shown(Quests + "/item a06/Sprite (reward)/Sprite (block)"));
		Play.Run("click \"" + Quests + "\" GetReward \"" + Quests + "/item a06/Sprite (reward)\"");
		Assert.Equal(0, GameData.Instance.save.haveCoin);

		// A run with one coin reaches the target.
		Play.Run("click \"UI Root/Root\" GoTitle");
		Play.ToRun();
		Play.Run("hit Coin");
		// At most four obstacle hits, stopping as soon as the game over screen shows.
		for (int i = 0; i < 4 && !Play.Active("UI Root/UI/Gameover"); i++) Play.Run("hit Obstacle\nwait 2");
		Play.Run("wait 2\nclick \"UI Root/Root\" GoResult\nwait 1");
		// The result shows its notices one at a time, each closed by its OK: first the bird the
		// first game unlocks, then the cleared quest.
		Assert.Equal("You got a new bird: Zombie Launch Bird (100 m boost)!", Play.Label("UI Root/UI/Popup/Confirm2/Sprite (box)/Sprite (text)/Label (text)"));
		Play.Run("click \"UI Root/Root\" ConfirmPopup2Button \"UI Root/UI/Popup/Confirm2/Sprite (box)/Sprite (ok)\"\nwait 1");
		Assert.Equal("Quest cleared: Coin Collector I!", Play.Label("UI Root/UI/Popup/Confirm2/Sprite (box)/Sprite (text)/Label (text)"));
		Play.Run("click \"UI Root/Root\" ConfirmPopup2Button \"UI Root/UI/Popup/Confirm2/Sprite (box)/Sprite (ok)\"\nwait 1\nclick \"UI Root/Root\" GoHomeByMenu2\nwait 2");
		Assert.True(Play.Shown("UI Root/UI/Title/Sprite (left_back)/Sprite (quest)/Sprite (notice)"));

		// The cleared quest moves to the clear tab as b06, with its bar full and its block hidden.
		Play.Run("click \"UI Root/Root\" GoQuest\nclick \"" + Quests + "\" SelectQuest \"UI Root/UI/Quest/Other/Button (quest)/Sprite (clear)\"");
		Assert.Equal("3000 / 3000", Play.Label(Quests + "/item b06/Explain/Sprite (bar)/Label"));
		Assert.False(Play.Shown(Quests + "/item b06/Sprite (reward)/Sprite (block)"));
		string claim = "click \"" + Quests + "\" GetReward \"" + Quests + "/item b06/Sprite (reward)\"";
		Play.Run(claim);
		// The claim pays and the button's sprite changes; a second claim leaves the coins at 501,
		// so the reward is paid once.
		Assert.Equal(501, GameData.Instance.save.haveCoin);
		Assert.Equal("btn_orange_001", Play.SpriteName(Quests + "/item b06/Sprite (reward)"));
		Play.Run(claim);
		Assert.Equal(501, GameData.Instance.save.haveCoin);

		// After a restart the coins hold and the notice is off, so the claim was saved.
		Play.Start(keepSave: true);
		Play.Run("wait 5");
		Assert.Equal(501, GameData.Instance.save.haveCoin);
		Assert.False(Play.Shown("UI Root/UI/Title/Sprite (left_back)/Sprite (quest)/Sprite (notice)"));
		Assert.Empty(Host.errors);
	}
}
