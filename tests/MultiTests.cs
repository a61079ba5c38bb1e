using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 15: the lobby, a quick game or an invitation with the stand-in opponent (it sends back each
/// message under its own id), the match, the opponent's bird and the multiplayer result.</summary>
public class MultiTests
{
	const string Lobby = "UI Root/UI/Lobby";
	const string Result = "UI Root/UI/Result_Multi/Other/User/User";

	static UISprite Sprite(string path) { return Play.Find(path).GetComponent<UISprite>(); }

	/// <summary>Title, the multiplayer button, the quick game; the match starts once both are ready, then the
	/// opening, the first tap and the start line.</summary>
	static void ToMatch() {
		Play.ToTitle();
		Play.Run("click \"UI Root/Root\" GoMultiplay\nclick \"" + Lobby + "\" GoQuickMatch\nwait 2\nwait 8\ntap 500 300\nhit Start_Line\nwait 2");
	}

	/// <summary>The opponent's device sends its bird's position, at the meters given.</summary>
	static void OpponentAt(int moveMeter, int infectNum, int moveDistance, int coin) {
		MemoryStream packet = new MemoryStream();
		BinaryWriter w = new BinaryWriter(packet);
		w.Write((ushort)NetworkProtocol.BirdPos);
		w.Write(0f); w.Write(0f); w.Write(moveMeter);
		w.Write(infectNum); w.Write(moveDistance); w.Write(coin);
		GameCenterSingleton.Instance.OnRealTimeMessageReceived(false, "opponent", packet.ToArray());
	}

	static string Side(int user, string value) {
		return user + "/" + (value == "result" ? Sprite(Result + user + "/Sprite (result)").spriteName : Play.Label(Result + user + "/Explain/" + value + "/Label (value1)"));
	}

	[Fact]
	public void QuickGameMeetsTheOpponentFliesAndEndsInTheResult() {
		Play.ToTitle();
		Play.Run("click \"UI Root/Root\" GoMultiplay\nclick \"" + Lobby + "\" GoQuickMatch\nwait 0.8");
		Assert.True(Play.Active(Lobby + "/Other"));
		Assert.True(Sprite(Lobby + "/Other/User/User1/Explain/Sprite (bird)").enabled);
		Assert.Equal("Player", Play.Label(Lobby + "/Other/User/User1/Explain/Label (id)"));
		Assert.False(Sprite(Lobby + "/Other/User/User1/Explain/Sprite (progress)").enabled);

		Play.Run("wait 1.2\nwait 8\ntap 500 300\nhit Start_Line\nwait 2");
		Assert.False(Play.Active(Lobby + "/Other"));
		Assert.True(GameManager.isMultiPlay);
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		// the opponent's bird flies beside this one (it sends this bird's own positions back)
		Transform other = Play.Find("UI Root/Root/Multi/User1/Bird").transform;
		Assert.InRange(other.localPosition.x, GameManager.birdX - 60f, GameManager.birdX + 60f);
		Assert.Equal("1_cure_bird_001_01", Sprite("UI Root/Root/Multi/User1/Bird/Sprite (bird)").spriteName);

		Play.Run("hit Gate\nwait 1");
		Assert.True(Play.Active("UI Root/UI/Result_Multi"));
		string meters = GameData.Instance.gamePlay.moveDistance.ToString();
		Assert.NotEqual("0", meters);
		// both reached the same: a full tie goes to this player, and only to this player
		Assert.Equal(new[] { "0/win_font_001", "0/" + meters, "1/lose_font_001", "1/" + meters },
			new[] { Side(0, "result"), Side(0, "Distance"), Side(1, "result"), Side(1, "Distance") });

		// back to the lobby for another match: the player's own group, not the match's Cure, is the one kept
		Play.Run("click \"UI Root/Root\" ReMultiPlay\nwait 1");
		Assert.True(Play.Active(Lobby));
		Assert.Equal(BirdGroup.Infect, GameData.Instance.save.birdGroup);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnOpponentThatLeavesAheadStillWinsOnItsLastPosition() {
		ToMatch();
		// the opponent's device: one position 500 m on with 3 infected and 7 coins, then it drops out
		OpponentAt(GameManager.moveMeter + 500, 3, 500, 7);
		GameCenterSingleton.Instance.OnPeersDisconnected(new[] { "opponent" });

		Play.Run("wait 1");
		Assert.True(Play.Active("UI Root/UI/Result_Multi"));
		Assert.Equal(new[] { "0/lose_font_001", "1/win_font_001", "1/500", "1/3", "1/7" },
			new[] { Side(0, "result"), Side(1, "result"), Side(1, "Distance"), Side(1, "Infect"), Side(1, "Coin") });

		// home: the title shows the player's own group again
		Play.Run("click \"UI Root/Root\" GoHomeByMenu2\nwait 1");
		Assert.Equal("infect_btn_001", Play.SpriteName("UI Root/UI/Title/Other/Sprite (bird_group)/Sprite"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnOpponentJustPastTheRightEdgeIsMarkedAtThatEdge() {
		ToMatch();
		// a position just past the right edge (x 568, a meter is 56.8) while the bird, still easing, shows just inside it
		Play.Find("UI Root/Root/Multi/User1/Bird").transform.localPosition = new Vector3(560f, 0f, 0f);
		OpponentAt(GameManager.moveMeter + (int)System.Math.Ceiling((568f - GameManager.birdX) / 56.8f), 0, 0, 0);
		Play.Find("UI Root/Root/Multi/User1/Bird/Sprite (bird)").SendMessage("Update");
		Assert.True(Sprite("UI Root/Root/Multi/User1/Notice/Sprite").enabled);
		Assert.Equal(568f - 76f, Play.Find("UI Root/Root/Multi/User1/Notice").transform.localPosition.x);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnInvitationWaitsAsTheAlertAndIsAcceptedFromTheLobby() {
		Play.ToTitle();		// the stand-in's opponent invites the player once signed in
		Play.Run("click \"UI Root/Root\" GoMultiplay");
		Assert.True(Sprite(Lobby + "/Other/Button (menu)/Sprite (invitation)/Sprite (alert)").enabled);

		Play.Run("click \"" + Lobby + "\" GoInvitation\nwait 0.8");
		Assert.False(Sprite(Lobby + "/Other/Button (menu)/Sprite (invitation)/Sprite (alert)").enabled);
		Assert.True(Sprite(Lobby + "/Other/User/User1/Explain/Sprite (bird)").enabled);
		Play.Run("wait 1.2");
		Assert.True(GameManager.isMultiPlay);
		Assert.False(Play.Active(Lobby + "/Other"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnInvitationAcceptedFromItsNotificationJoinsTheRoom() {
		Play.ToTitle();
		// the platform hands the invitation over flagged to accept, as when it was taken from a notification
		GameCenterSingleton.Instance.OnInvitationReceived(new Invitation("invitation-2", PlayGamesPlatform.Instance.RealTime.opponent), true);
		Play.Run("wait 1");
		Assert.True(GameManager.isJoinRoom);
		Assert.True(GameManager.isMultiPlay);
		Assert.Empty(Host.errors);
	}
}
