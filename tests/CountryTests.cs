/*
 * Checks the city screen against the game server's answers: the player's city with its head count,
 * side split, totals and ranking, joining another city, browsing cities, switching between rounds,
 * and what happens when the server cannot be reached. Each test opens the screen from the title
 * with clicks built by Play.Click and reads labels and sprite states by scene path; the last test
 * points GAME_SERVER_URL at a loopback port with nothing listening.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Job 5 (country / city against the server stand-in) and BGProtocol's error path.
public class CountryTests
{
	const string Country = "UI Root/UI/Country";
	const string Box = Country + "/Info/Sprite (country_box)/";
	const string Rank = Country + "/Ranking/Rank/";

	/// <summary>
	/// Reads one ranking column's label; item 0 is the header row and items 1 and up are players.
	/// </summary>
	static UILabel RankLabel(int item, string column) {
		return Play.Find(Rank + "Grid/Item " + item + "/Sprite (" + column + ")/Label").GetComponent<UILabel>();
	}

	// the shown rows of the ranking, as "nickname total"
	static string Ranking() {
		// Reads rows 1 to 5 and skips disabled labels, so unused rows add nothing: three players
		// give "Crow 820;Magpie 640;Raven 415;" and an empty city gives "".
		string rows = "";
		for (int i = 1; i <= 5; i++) {
			if (RankLabel(i, "id").enabled) rows += RankLabel(i, "id").text + " " + RankLabel(i, "total").text + ";";
		}
		return rows;
	}

	[Fact]
	public void CityScreenShowsThePlayersCityAndItsRanking() {
		Play.ToTitle("infect");
		Play.Run(Play.Click("UI Root/Root", "GoCountry"));

		Assert.True(Play.Active(Country));
		Assert.False(Play.Active("UI Root/UI/Title"));
		// The split shows as two whole percentages, 53 and 47, that add up to 100.
		Assert.Equal("79 players", Play.Label(Box + "Sprite (box2_up)/Label (people)"));
		Assert.Equal("53%", Play.Label(Box + "Sprite (box2_down)/Label (infect)"));
		Assert.Equal("47%", Play.Label(Box + "Sprite (box2_down)/Label (cure)"));
		Assert.Equal("Total: Infect 42", Play.Label(Country + "/Info/Infect/Label (total)"));
		Assert.Equal("Crow: Infect 820", Play.Label(Country + "/Info/Infect/User/Sprite (box0)/Sprite (speech_bubble)/Label"));
		// The header names the player's side: Infect here, Cure on a cure save.
		Assert.Equal("Infect Total", RankLabel(0, "total").text);
		Assert.Equal("Crow 820;Magpie 640;Raven 415;", Ranking());
		// Only the start of the countdown is fixed; the rest depends on when the test runs.
		Assert.StartsWith("This round ends in 04d ", Play.Label(Country + "/Label (reset_city)"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void JoiningACityListsThePlayerAndLocksTheChoiceWhileFreeGamesLast() {
		Play.ToTitle("infect");
		// Moving right shows another city and SelectCityButton joins it.
		Play.Run(Play.Click("UI Root/Root", "GoCountry") +
			Play.Click(Country, "SearchOtherCityButton", Country + "/Other/Sprite (right_button)") +
			Play.Click(Country, "SelectCityButton"));
		string me = GameData.Instance.save.nickname;

		Assert.Equal("Joined", Play.Label(Country + "/Other/Button (country)/Sprite (select)/Label"));
		Assert.True(Play.Find(Country + "/Other/Button (country)/Sprite (select)/Sprite (block)").GetComponent<UISprite>().enabled);
		// The joined city's ranking now holds the player's nickname with a total of 0, after its
		// existing player.
		Assert.Equal("Kestrel 300;" + me + " 0;", Ranking());

		// while the free games last, other cities stay shut
		Play.Run(Play.Click(Country, "SearchOtherCityButton", Country + "/Other/Sprite (left_button)"));
		// Looking further while free games are left is refused by the confirm popup.
		Assert.Equal("You cannot look at other cities while your free games last.", Play.Label("UI Root/UI/Popup/Confirm/Sprite (box)/Sprite (text)/Label (text)"));

		// back on the title, the city screen opens on the city joined, counted with the player
		Play.Run(Play.Click("UI Root/Root", "ConfirmPopupButton", "UI Root/UI/Popup/Confirm/Sprite (ok)") + Play.Click("UI Root/Root", "GoTitle") + Play.Click("UI Root/Root", "GoCountry"));
		// 33 players and Infect 13 are the joined city's figures, not the 79 and 42 of the city
		// shown before joining.
		Assert.Equal("33 players", Play.Label(Box + "Sprite (box2_up)/Label (people)"));
		Assert.Equal("Total: Infect 13", Play.Label(Country + "/Info/Infect/Label (total)"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BrowsingCitiesSplitsTheBarAndAnEmptyCityShowsHalfAndHalf() {
		Play.ToTitle("cure");
		// Moving left from the cure player's city reaches a city with no players.
		Play.Run(Play.Click("UI Root/Root", "GoCountry") + Play.Click(Country, "SearchOtherCityButton", Country + "/Other/Sprite (left_button)"));

		Assert.Equal("0 players", Play.Label(Box + "Sprite (box2_up)/Label (people)"));
		// With nobody to split, each side shows 50% and the ranking reads empty.
		Assert.Equal("50%", Play.Label(Box + "Sprite (box2_down)/Label (infect)"));
		Assert.Equal("50%", Play.Label(Box + "Sprite (box2_down)/Label (cure)"));
		Assert.Equal("", Ranking());
		// The cure side's first bubble shows its empty sprite.
		Assert.True(Play.Find(Country + "/Info/Cure/User/Sprite (box0)/Sprite (empty)").GetComponent<UISprite>().enabled);

		// One more step left reaches a city whose header and ranking are on the cure side.
		Play.Run(Play.Click(Country, "SearchOtherCityButton", Country + "/Other/Sprite (left_button)"));
		Assert.Equal("37%", Play.Label(Box + "Sprite (box2_down)/Label (infect)"));
		Assert.Equal("63%", Play.Label(Box + "Sprite (box2_down)/Label (cure)"));
		Assert.Equal("Cure Total", RankLabel(0, "total").text);
		Assert.Equal("Robin 510;Wren 260;", Ranking());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RankingButtonAlternatesThePreviousRoundAndTheCurrentOne() {
		Play.ToTitle("infect");
		// Each press switches the ranking between the two rounds and changes the button's label
		// with it; a second press restores the first ranking.
		Play.Run(Play.Click("UI Root/Root", "GoCountry") + Play.Click(Country, "ShowBeforeRankingButton"));

		Assert.Equal("This Round", Play.Label(Rank + "Sprite (before_rank)/Label"));
		Assert.Equal("Crow 1500;Rook 990;", Ranking());
		// the city's own players stay in its bubbles
		Play.Run(Play.Click(Country, "SelectUser", Country + "/Info/Infect/User/Sprite (box1)"));
		// Selecting a bubble shows that player's side and total while the other round's ranking is
		// up.
		Assert.Equal("Magpie: Infect 640", Play.Label(Country + "/Info/Infect/User/Sprite (box1)/Sprite (speech_bubble)/Label"));

		Play.Run(Play.Click(Country, "ShowBeforeRankingButton"));
		Assert.Equal("Last Round", Play.Label(Rank + "Sprite (before_rank)/Label"));
		Assert.Equal("Crow 820;Magpie 640;Raven 415;", Ranking());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ServerDownGivesOnErrorOrNothingWhenNoneWasGiven() {
		Play.ToTitle("infect");
		// Port 0 lets the system pick a free port; stopping the listener at once leaves that port
		// with nothing listening, so connections to it are refused.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");

		// the city request has no onError: nothing happens, the title stays
		Play.Run(Play.Click("UI Root/Root", "GoCountry"));
		// The failed city request leaves the title up and opens no popup.
		Assert.False(Play.Active(Country));
		Assert.True(Play.Active("UI Root/UI/Title"));
		Assert.False(Play.Active("UI Root/UI/Popup/Confirm"));

		// more games has one: the network popup
		Play.Run(Play.Click("UI Root/Root", "GoMoreGame"));
		Assert.True(Play.Active("UI Root/UI/Popup/Confirm"));
		Assert.Equal("Cannot connect to the network. Please try again later.", Play.Label("UI Root/UI/Popup/Confirm/Sprite (box)/Sprite (text)/Label (text)"));
		Assert.Empty(Host.errors);
	}
}
