/*
 * Plays a run through to the score screen and checks the recorded score, its digit display, the
 * new-record label and the one-time ad reward. Also tests comma grouping of prices.
 */
using UnityEngine;
using Xunit;

public class ScoreTests
{
	// Score
	[Fact]
	public void ScoreShowsDistanceAndRecordAndTheAdGives2500Coins()
	{
		var game = PlayTests.Playing();
		string log = Game.Capture(() => Assert.True(game.RunUntil(() => game.gameMgr.scene == sceneTypes.score, 20)));
		game.Do("wait 1");
		int score = game.ud.score;
		// The score is the run distance times ten, truncated, so a distance of 12.34 gives 123.
		Assert.Equal((int)(game.playMgr.currentDistance * 10), score);
		Assert.Contains("postScore " + score, log);
		var number = (uiScoreNumber)GameObject.Find("uiScoreNumber").GetComponent("uiScoreNumber");
		Assert.Equal(score + "m", number.numberValueString);
		// numberObjs[1] must have the child for the ones digit active, for example n3 for a score
		// of 123.
		Assert.True(((GameObject)number.numberObjs[1]).transform.Find("n" + score % 10).gameObject.activeSelf);
		Assert.Equal("Best record : " + score + "m", number.bestScore.tm.text);
		Assert.Equal("New record!", game.Text("uiSceneScore/newRecordPlane"));

		game.Do("click uiSceneScore/btnAd");
		Assert.Equal(2500, game.ud.coin);
		Assert.Equal("You got 2,500 coins!", game.Text("uiSceneScore/subBox0"));
		// The ad reward can be taken once, because its button is removed after the click.
		Assert.Null(Host.Find("uiSceneScore/btnAd"));
	}

	[Fact]
	public void PriceInputPutsCommasEveryThreeDigits()
	{
		var number = new GameObject().AddComponent<uiScoreNumber>();
		// Grouping runs from the right, so seven digits get two commas and three digits get none.
		Assert.Equal("1,234,567", number.setPriceInput("1234567"));
		Assert.Equal("1,000", number.setPriceInput("1000"));
		Assert.Equal("100", number.setPriceInput("100"));
	}
}
