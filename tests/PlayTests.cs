using UnityEngine;
using Xunit;

public class PlayTests
{
	static Game Playing()
	{
		var game = Game.Returning().Do("click uiSceneIntro/btnStart", "wait 1", "click uiSceneSelectCat/playBtn");
		Assert.Equal(sceneTypes.play, game.gameMgr.scene);
		return game;
	}

	// Runs on the game's own autopilot past the given distance, then lets the cat fall.
	static void FallPast(Game game, float distance)
	{
		game.playMgr.autoPlay = true;
		Assert.True(game.RunUntil(() => game.playMgr.currentDistance > distance, 60));
		game.playMgr.autoPlay = false;
		Assert.True(game.RunUntil(() => game.playMgr.playerDead, 30));
	}

	// Job 10: Continue after a fall
	[Fact]
	public void FallPast50OffersContinueOnceAndGivingUpScores()
	{
		var game = Playing();
		FallPast(game, 50);
		Assert.True(game.RunUntil(() => Host.Find("uiContinue/btnContinue") != null, 3));
		game.Do("click uiContinue/btnContinue", "wait 1");
		Assert.Equal(sceneTypes.play, game.gameMgr.scene);
		Assert.Equal(damageTypes.none, game.playMgr.damage);
		FallPast(game, 55);
		Assert.True(game.RunUntil(() => game.gameMgr.scene == sceneTypes.score, 3));

		game = Playing();
		FallPast(game, 50);
		game.Do("wait 2", "click uiContinue/btnGiveUp", "wait 1");
		Assert.Equal(sceneTypes.score, game.gameMgr.scene);
	}
}
