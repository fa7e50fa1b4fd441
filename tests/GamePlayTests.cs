using UnityEngine;
using Xunit;

public class GamePlayTests
{
	[Fact]
	public void J1_RightKeyScoresAndWrongKeyCostsALifeAndPlayGoesOn()
	{
		using var play = new Play(0, Scenes.GamePlay(0));
		play.Run("wait 2");
		Assert.Contains("[clip] DragonsLair/S01.mp4", play.Output);

		play.Run("key UpArrow", "wait 1.3");
		Assert.Equal(100, GameManager.currentScore);
		Assert.Equal("100", play.Get<UILabel>("Score").text);

		play.Run("key DownArrow", "wait 0.1");
		Assert.Contains("[clip] DragonsLair/S01D1.mp4", play.Output);
		Assert.Equal("1", play.Get<UILabel>("Lives").text);

		play.Run("wait 9");
		Assert.NotNull(GameManager.ActiveVideoController);
		Assert.NotEqual("S01 - Opening", GameManager.ActiveVideoController.clipData.name);
		Assert.Equal(Scenes.GamePlay(0), Application.loadedLevelName);
	}
}
