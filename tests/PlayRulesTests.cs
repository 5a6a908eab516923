/*
 * Exercises playManager's rules directly on a started game. The tests cover tile lookup, map
 * reset, level generation, item pickup and fly mode, damage, and stage textures. Each test builds
 * its own game through Game.Returning or PlayTests.Playing, so no state carries over between
 * tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayRulesTests
{
	[Fact]
	public void GetTileClampsColumnsAndWrapsRows()
	{
		var playMgr = Game.Returning().playMgr;
		// As asserted, columns clamp while rows wrap: column -3 gives 0 and 20 gives 14, while row
		// 36 gives 0, -1 gives 35 and -36 gives 0.
		Assert.Same(playMgr.tiles[0, 0], playMgr.getTile(-3, 0));
		Assert.Same(playMgr.tiles[14, 0], playMgr.getTile(20, 36));
		Assert.Same(playMgr.tiles[5, 35], playMgr.getTile(5, -1));
		Assert.Same(playMgr.tiles[5, 0], playMgr.getTile(5, -36));
	}

	[Fact]
	public void ResetMapLeavesOnlyTheCentreColumn()
	{
		// The run goes on for twelve seconds first, so resetMap has placed tiles to clear.
		var playMgr = PlayTests.Playing().Do("wait 12").playMgr;
		playMgr.resetMap(0);
		for (int y = 0; y < playMgr.tileYC; y++)
			for (int x = 0; x < playMgr.tileXC; x++)
			{
				var t = playMgr.tiles[x, y];
				// After the reset, column 7 is a center tile with the cat on it, and every other
				// tile is none without the cat.
				Assert.Equal(x == 7 ? (tileTypes.center, true) : (tileTypes.none, false), (t.type, t.catOn));
			}
	}

	// Level rows never leave the road: at most two rows in a row without a connected tile, the gaps the player fills.
	[Fact]
	public void LevelRowsKeepAReachableRoad()
	{
		var playMgr = PlayTests.Playing().playMgr;
		int gap = 0, maxGap = 0;
		for (int y = 0; y < 1000; y++)
		{
			// Rows are written into the grid in turn. getTile(x, y) with y past the last row wraps
			// back, so it reads the row just written.
			playMgr.createLevelTile(y % playMgr.tileYC);
			bool road = Enumerable.Range(0, playMgr.tileXC).Any(x => playMgr.getTile(x, y).connect);
			// The gap counts consecutive rows that have no connected tile, and it resets on any
			// row that has one.
			gap = road ? 0 : gap + 1;
			maxGap = System.Math.Max(maxGap, gap);
		}
		Assert.True(maxGap <= 2, "rows without road: " + maxGap);
	}

	[Fact]
	public void CoinsAndBananasAreTakenAndFiveBananasFlyUntilTheEndTile()
	{
		var game = PlayTests.Playing().Do("wait 1");
		var pm = game.playMgr;
		var t = pm.getTile(7, 10);
		// Item 2 is a coin worth 100 on the coin display, and item 1 is a banana. Setting
		// bananaCount to 4 makes the next banana the fifth, which starts fly mode.
		pm.setTileItem(t, 2);
		pm.getTileItem(t);
		game.Do("wait 0.1");
		Assert.Equal("100", game.Text("uiSceneCoin/coinText"));
		pm.bananaCount = 4;
		pm.setTileItem(t, 1);
		pm.getTileItem(t);
		game.Do("wait 0.1");
		Assert.True(pm.flyMode);
		// Ten particles hang under the item effect's particle object.
		Assert.Equal(10, Object.FindObjectsOfType(typeof(litePartcleLookAtCam)).Count(p => ((Component)p).transform.parent.name == "itemEffect(Clone)(particles)"));
		Assert.Equal(0, t.itemType);
		Assert.All(game.Get<uiBananaCount>("uiScenePlay/bananaCount").bananaPlanes, p => Assert.Equal(Vector2.zero, p.mat.mainTextureOffset));
		// Fly mode must end within 30 seconds of game time, at or past flyModeEndDistance.
		// Afterwards there is no damage, the banana count is back to 0, and the game is still in
		// play.
		Assert.True(game.RunUntil(() => !pm.flyMode, 30));
		Assert.True(pm.currentDistance >= pm.flyModeEndDistance);
		Assert.Equal((damageTypes.none, 0, sceneTypes.play), (pm.damage, pm.bananaCount, game.gameMgr.scene));
	}

	// A thorn, a gap and a wrong arrow ahead of the cat each end the run.
	[Theory]
	[InlineData(tileTypes.thorn, tileTypes.center, "thorn")]
	[InlineData(tileTypes.none, tileTypes.center, "down")]
	[InlineData(tileTypes.left, tileTypes.left, "tick")]
	public void DamageEndsTheRun(tileTypes ahead, tileTypes after, string clip)
	{
		var game = PlayTests.Playing();
		var pm = game.playMgr;
		// Rows are 10 degrees apart. This picks the first row whose angle with the drum's pivot
		// falls in (20, 30]: with a pivot angle of 5, row 2 gives 25.
		int y = Enumerable.Range(0, 36).First(r => { float a = (r * 10 + pm.mapPivotAngle) % 360; return a > 20 && a <= 30; });
		foreach (var (t, type) in new[] { (pm.getTile(7, y), ahead), (pm.getTile(7, y + 1), after) })
		{
			// The old tile is removed before the new type is made, so whatever was there is
			// replaced.
			pm.removeTile(t);
			pm.makeTile(t, type, true);
		}
		Assert.True(game.RunUntil(() => pm.damage != damageTypes.none, 5));
		// Each damage case has its own cat clip: thorn, down or tick.
		Assert.Equal(clip, pm.catMgr.curAniClip);
		Assert.True(game.RunUntil(() => game.gameMgr.scene == sceneTypes.score, 5));
	}

	[Fact]
	public void StageFollowsDistanceAndCatThemeSetsTextures()
	{
		var pm = PlayTests.Playing().playMgr;
		// Setting the distance to 120 and stepping one frame gives stage 2.
		pm.currentDistance = 120;
		Engine.Step();
		Assert.Equal(2, pm.stageLevel);
		Assert.Equal(("Textures/Levels/bg2", "Textures/Levels/ground0", "Textures/Levels/tile2"),
			(pm.matBg.mainTexture.name, pm.matGround.mainTexture.name, pm.matActiveTile.mainTexture.name));
		// Cat theme 1 at stage 4 switches the background and background-object textures to the
		// themed ones.
		pm.setCatTheme(1);
		pm.setStage(4);
		Assert.Equal(("Textures/Levels/bg_t1_1", "Textures/Levels/ground3", "Textures/Levels/bgObj_t1_1"),
			(pm.matBg.mainTexture.name, pm.matGround.mainTexture.name, pm.matBgObj0.mainTexture.name));
	}
}
