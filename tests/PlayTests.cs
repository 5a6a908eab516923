/*
 * Plays runs through Host commands the way a player would: falling and continuing, swiping tiles,
 * the tutorial, pausing, and unlocking achievements. Playing starts a returning player's run, and
 * FallPast uses the game's autopilot to reach a distance before letting the cat fall. Tests that
 * read platform calls capture the console, because the platform stub logs them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests
{
	public static Game Playing()
	{
		// This goes from the intro to cat selection to play, with a second between them.
		var game = Game.Returning().Do("click uiSceneIntro/btnStart", "wait 1", "click uiSceneSelectCat/playBtn");
		Assert.Equal(sceneTypes.play, game.gameMgr.scene);
		return game;
	}

	// Runs on the game's own autopilot past the given distance, then lets the cat fall.
	static void FallPast(Game game, float distance)
	{
		// Autopilot keeps the cat alive up to the distance. Switching it off lets the next gap end
		// the run.
		game.playMgr.autoPlay = true;
		Assert.True(game.RunUntil(() => game.playMgr.currentDistance > distance, 60));
		game.playMgr.autoPlay = false;
		Assert.True(game.RunUntil(() => game.playMgr.playerDead, 30));
	}

	// Continue after a fall
	[Fact]
	public void FallPast50OffersContinueOnceAndGivingUpScores()
	{
		var game = Playing();
		FallPast(game, 50);
		// After a fall past 50, the continue button appears within three seconds.
		Assert.True(game.RunUntil(() => Host.Find("uiContinue/btnContinue") != null, 3));
		game.Do("click uiContinue/btnContinue", "wait 1");
		Assert.Equal(sceneTypes.play, game.gameMgr.scene);
		Assert.Equal(damageTypes.none, game.playMgr.damage);
		// A second fall goes straight to the score screen, with no second continue.
		FallPast(game, 55);
		Assert.True(game.RunUntil(() => game.gameMgr.scene == sceneTypes.score, 3));

		game = Playing();
		FallPast(game, 50);
		// The second run waits two seconds and then gives up, which leads to the score screen.
		game.Do("wait 2", "click uiContinue/btnGiveUp", "wait 1");
		Assert.Equal(sceneTypes.score, game.gameMgr.scene);
	}

	// Play a run
	[Fact]
	public void DrumTurnsAndSwipeLaysTheTileAtTheControlPoint()
	{
		var game = Playing();
		float angle = game.playMgr.mapPivotAngle;
		// The drum must have turned by the time swiping is possible.
		Assert.True(game.RunUntil(() => game.playMgr.controlPossible, 20));
		Assert.NotEqual(angle, game.playMgr.mapPivotAngle);
		var tile = game.playMgr.controlTile;
		Assert.Equal(tileTypes.none, tile.type);
		// As asserted, a swipe right lays a left tile on the control tile.
		game.Do("swipe right");
		Assert.Equal(tileTypes.left, tile.type);
		// The distance reads as digits with optional decimals followed by m, such as "12.5m".
		Assert.Matches(@"^\d+(\.\d+)?m$", game.Get<TextMesh>("uiScenePlay/distance").text);
	}

	// Tutorial
	[Fact]
	public void TutorialWaitsForEachAskedSwipeThenEnds()
	{
		// A fresh data folder makes this a first play, so starting leads into the tutorial.
		var game = new Game().Do("wait 8", "click uiSceneIntro/btnStart");
		var swipes = new Dictionary<tileTypes, string> { [tileTypes.center] = "down", [tileTypes.right] = "left", [tileTypes.left] = "right", [tileTypes.jump] = "up" };
		var asked = new List<tileTypes>();
		string log = Game.Capture(() =>
		{
			// Each pass waits until the game leaves play, or until the drum has stopped and the
			// tutorial box is shown. The loop ends once the scene is no longer play.
			while (game.RunUntil(() => game.gameMgr.scene != sceneTypes.play || game.playMgr.speed == 0 && Host.Find("uiSceneTutorial/subBox0") != null, 30)
				&& game.gameMgr.scene == sceneTypes.play)
			{
				var need = game.playMgr.tutorialPlayerNeedTile;
				if (asked.Count == 0)
				{
					Assert.Equal("Swipe down\nto lay a straight tile!", game.Text("uiSceneTutorial/subBox0"));
					// A wrong swipe leaves both the asked tile and the stopped drum as they were.
					game.Do("swipe up", "wait 1");
					Assert.Equal((need, 0f), (game.playMgr.tutorialPlayerNeedTile, game.playMgr.speed));
				}
				asked.Add(need);
				game.Do("swipe " + swipes[need]);
			}
		});
		// The tutorial asks for center, left, right and jump, in that order, and then goes to cat
		// selection.
		Assert.Equal(new[] { tileTypes.center, tileTypes.left, tileTypes.right, tileTypes.jump }, asked);
		Assert.Equal(sceneTypes.selectCat, game.gameMgr.scene);
		Assert.False(game.gameMgr.firstPlay);
		Assert.Contains("unlockAchievement ACHIEVEMENT_ID_PLACEHOLDER", log);
	}

	// Pause
	[Fact]
	public void PauseStopsTheRunAndGoesOnAgain()
	{
		var game = Playing().Do("wait 1", "click uiScenePlay/btnPause");
		float distance = game.playMgr.currentDistance;
		Assert.True(game.playMgr.pause);
		Assert.Equal("PAUSE", game.Text("uiScenePlay/textPause"));
		Assert.NotNull(Host.Find("uiScenePlay/rttPlane"));
		game.Do("wait 1");
		// While paused, the distance stays where it was.
		Assert.Equal(distance, game.playMgr.currentDistance);
		game.Do("click uiScenePlay/btnPause", "wait 1");
		Assert.False(game.playMgr.pause);
		Assert.Null(Host.Find("uiScenePlay/textPause"));
		Assert.True(game.playMgr.currentDistance > distance);

		// This new game is in the tutorial, where there is no pause button and a setPause message
		// changes nothing.
		game = new Game().Do("wait 8", "click uiSceneIntro/btnStart", "wait 1");
		Assert.Null(Host.Find("uiScenePlay/btnPause"));
		GameObject.Find("uiScenePlay").SendMessage("setPause");
		Assert.False(game.playMgr.pause);
	}

	// Achievements
	[Fact]
	public void AchievementsForDistanceCoinsAndCats()
	{
		var game = Game.Returning();
		// Cats 0 to 8 are owned, and the coins cover the purchase.
		for (int i = 0; i < 9; i++) game.ud.item[i] = true;
		string log = Game.Capture(() =>
		{
			game.ud.coin = 500000;
			game.Do("wait 1");
			// The first check crosses 200 and the second crosses 400. As asserted, only the 2000
			// achievement is logged, not the 4000 one.
			game.playMgr.achievementCheck(199.95f, 200.05f);
			game.playMgr.achievementCheck(400.05f, 400.15f);
			game.Do("click uiSceneIntro/btnStart", "wait 1");
			// Nine right arrows reach the next cat. Buying it makes ten cats and logs the ten-cat
			// achievement.
			for (int i = 0; i < 9; i++) game.Do("click uiSceneSelectCat/arrowRight");
			game.Do("wait 1", "click uiSceneSelectCat/purchaseBtn");
		});
		Assert.Contains("unlockAchievement ACHIEVEMENT_ID_PLACEHOLDER", log);
		Assert.Contains("unlockAchievement YOUR_ACHIEVEMENT_ID_2000", log);
		Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_4000", log);
		Assert.Contains("unlockAchievement ACHIEVEMENT_ID_10_CATS", log);
	}
}
