/*
 * These tests drive the game from the title screen by joining click helpers into one script
 * string, which Play.Run executes or Play.Printed runs while capturing its printed output. Each
 * test then checks scene labels, which objects are active and the values in PlayerPrefs, and ends
 * by requiring Host.errors to be empty. Saved end times are moved back with Later, and then a
 * restart or a pause and resume makes the game read them again.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 6 (settings), 7 (shop) and 14 (review popup, free coin timer).
public class ShopTests
{
	/// <summary>
	/// scene paths; Root or Shop goes first in every click
	/// </summary>
	const string Root = "UI Root/Root";
	const string Shop = "UI Root/UI/Shop";
	const string Confirm = "UI Root/UI/Popup/Confirm";
	const string FreeCoin = "UI Root/UI/Title/Sprite (left_back)/Sprite (free_coin)";
	const string Review = "UI Root/UI/Review";

	static string ConfirmText() { return Play.Label(Confirm + "/Sprite (box)/Sprite (text)/Label (text)"); }

	static string Ok() { return Play.Click(Root, "ConfirmPopupButton", Confirm + "/Sprite (ok)"); }

	// the clock moves on: a saved end time comes that much nearer
	static void Later(string key, TimeSpan time) {
		// takes the saved number as ticks, so thirty minutes is 18,000,000,000 ticks off the
		// stored value; the key must already hold a number or the parse throws
		long ticks = long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(key, (ticks - time.Ticks).ToString(CultureInfo.InvariantCulture));
	}

	// opens the shop on a tab and the buy popup of one item, and buys it
	static string Buy(string tab, int item) {
		// three clicks in this order: the tab, the button in box number item of that tab's list,
		// then the buy button in the popup
		return Play.Click(Shop, "TapKindButton", Shop + "/Other/Tap/Sprite (" + tab + ")") +
			Play.Click(Shop, "BuyPopupButton", Shop + "/Other/List (" + tab + ")/Sprite (box0)_" + item + "/Sprite (button)") +
			Play.Click(Shop, "BuyButton");
	}

	static string Coins() { return Play.Label(Shop + "/Other/Info (jewel_coin)/Coin/Label"); }
	static string Jewels() { return Play.Label(Shop + "/Other/Info (jewel_coin)/Jewel/Label"); }

	[Fact]
	public void SettingsOpenTheLinksAndClearTheSave() {
		Play.ToTitle();
		Play.Run(Play.Click(Root, "UseFreeCoinAD") + Ok());
		// one free coin ad is worth 100 coins
		Assert.Equal(100, PlayerPrefs.GetInt("HaveCoin"));

		string printed = Play.Printed(Play.Click(Root, "GoSetting") + Play.Click(Root, "GoFacebook") + Play.Click(Root, "GoMoreGame"));
		Assert.True(Play.Active("UI Root/UI/Setting"));
		Assert.False(Play.Active("UI Root/UI/Title"));
		Assert.Contains("[OpenURL] https://www.facebook.com/", printed);
		Assert.Contains("[OpenURL] https://example.com/more-games", printed);

		// after the clear, the title shows 0 coins and offers the free coin ad again
		Play.Run(Play.Click(Root, "SaveDataClear") + Play.Click(Root, "GoTitle"));
		Assert.Equal("0", Play.Label("UI Root/UI/Title/Other/Sprite (coin_box)/Label (coin)"));
		Assert.True(Play.Active(FreeCoin));

		// a restart with the save kept must not bring the cleared coins back
		Play.Start(keepSave: true);
		Play.Run("wait 5");
		Assert.Equal("0", Play.Label("UI Root/UI/Title/Other/Sprite (coin_box)/Label (coin)"));
		Assert.Equal(BirdGroup.Infect, GameData.Instance.save.birdGroup);	// the server gives the group back at login
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void JewelPurchaseFailsUnpaid() {
		Play.ToTitle();
		Play.Run(Play.Click(Root, "JewelCoin"));
		Assert.True(Play.Active(Shop));
		Assert.Equal("9000", Play.Label(Shop + "/Other/List (jewel)/Sprite (box0)_4/Label (value)"));

		// BillingStore.pays is left unset here, so the store refuses the payment
		Play.Run(Buy("jewel", 2));
		Assert.Equal("The jewel purchase failed.", ConfirmText());
		// the buy popup closes even though nothing was paid
		Assert.False(Play.Active(Shop + "/Other/Popup"));
		Assert.Equal("0", Jewels());
		Assert.Equal(0, PlayerPrefs.GetInt("HaveJewel"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void JewelsArePaidOnlyWhenTheStorePaysAndBuyCoins() {
		Play.ToTitle();
		// a static flag, so later tests see it too unless something resets it
		BillingStore.pays = true;
		Play.Run(Play.Click(Root, "JewelCoin") + Buy("jewel", 2));
		Assert.Equal("You bought jewels.", ConfirmText());
		Assert.Equal("1200", Jewels());

		// coin item 1 costs 50 jewels (1200 to 1150) and gives 1050 coins (0 to 1050)
		Play.Run(Ok() + Buy("coin", 1));
		Assert.Equal("You bought coins.", ConfirmText());
		Assert.Equal("1150", Jewels());
		Assert.Equal("1050", Coins());
		Assert.Equal(1150, PlayerPrefs.GetInt("HaveJewel"));
		Assert.Equal(1050, PlayerPrefs.GetInt("HaveCoin"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CoinsForJewelsWithTooFewJewelsAreRefused() {
		Play.ToTitle();
		// the review gives 5 jewels first, and they stay untouched because coin item 0 costs more
		// than that
		Play.Run(Play.Click(Root, "GoWirteReview") + Play.Click(Root, "JewelCoin") + Buy("coin", 0));
		Assert.Equal("You do not have enough jewels.", ConfirmText());
		Assert.Equal("5", Jewels());
		Assert.Equal("0", Coins());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ReviewGivesJewelsAndOpensTheReviewPage() {
		Play.ToTitle();
		Assert.True(Play.Active(Review));

		// writing a review hides the popup as well as paying
		string printed = Play.Printed(Play.Click(Root, "GoWirteReview"));
		Assert.False(Play.Active(Review));
		Assert.Contains("[OpenURL] https://example.com/review", printed);
		Assert.Equal("5", Play.Label("UI Root/UI/Title/UserInfo/Sprite (box1)/Sprite (box2)/JewelCoin/Label (jewel)"));
		Assert.Equal(5, PlayerPrefs.GetInt("HaveJewel"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ClosedReviewPopupWaitsADay() {
		Play.ToTitle();
		// closing without a review stores a ReviewTime for the popup to come back
		Play.Run(Play.Click(Root, "CloseReviewPopup"));
		Assert.False(Play.Active(Review));

		Play.Start(keepSave: true);
		Play.Run("wait 5");
		Assert.False(Play.Active(Review));

		// moving ReviewTime 24 hours nearer makes the popup due at the next start
		Later("ReviewTime", TimeSpan.FromHours(24));
		Play.Start(keepSave: true);
		Play.Run("wait 5");
		Assert.True(Play.Active(Review));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FreeCoinTimerClosesAfterTheAdAndReopensWithTime() {
		Play.ToTitle();
		Assert.True(Play.Active(FreeCoin));

		Play.Run(Play.Click(Root, "UseFreeCoinAD"));
		Assert.Equal("You got 100 free coins!", ConfirmText());
		Assert.False(Play.Active(FreeCoin));

		// pause and resume make the timer check again; it still runs
		Play.Run(Ok() + "pause\nresume\n");
		Assert.False(Play.Active(FreeCoin));

		// thirty minutes nearer brings the free coin button back
		Later("FreeCoinTime", TimeSpan.FromMinutes(30));
		Play.Run("pause\nresume\n");
		Assert.True(Play.Active(FreeCoin));

		Play.Run(Play.Click(Root, "UseFreeCoinAD") + Ok() + Play.Click(Root, "JewelCoin"));
		// two ads at 100 coins each give 200
		Assert.Equal("200", Coins());
		Assert.Empty(Host.errors);
	}
}
