using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void TapsFlyTheBirdAndPickupsCount() {
		Play.ToTitle();
		Play.ToRun();
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		Play.Run("hit Coin");
		Assert.Equal("1", Play.Label("UI Root/UI/InGame/Up/Coin/Label (coin)"));
		Assert.Empty(Host.errors);
	}
}
