using UnityEngine;
using Xunit;

public class ScoreTests
{
	// Job 11: Score (the ad button)
	[Fact]
	public void ScoreAdGives2500CoinsAndRewardText()
	{
		var game = Game.Returning().Do("click uiSceneIntro/btnStart", "wait 1", "click uiSceneSelectCat/playBtn", "wait 15");
		Assert.Equal(sceneTypes.score, game.gameMgr.scene);
		game.Do("click uiSceneScore/btnAd");
		Assert.Equal(2500, game.ud.coin);
		Assert.Equal("You got 2,500 coins!", game.Text("uiSceneScore/subBox0"));
		Assert.Null(Host.Find("uiSceneScore/btnAd"));
	}
}
