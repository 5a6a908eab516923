using UnityEngine;
using Xunit;

public class SelectCatTests
{
	const string Window = "uiSceneSelectCat/codeInputWindowBgPlane/codeInputWindow/";

	static Game AtCat(int cat)
	{
		var game = Game.Returning().Do("click uiSceneIntro/btnStart", "wait 1");
		for (int i = 0; i < cat; i++) game.Do("click uiSceneSelectCat/arrowRight");
		return game.Do("wait 1");
	}

	// Job 5: Unlock a cat by code
	[Fact]
	public void CodeWindowIgnoresEmptyShowsErrorAndUnlocksWithRightCode()
	{
		var game = AtCat(6).Do("click uiSceneSelectCat/btnCode", "click " + Window + "btnOk");
		var lcd = game.Get<TextMesh>(Window + "lcd");
		Assert.Equal("", lcd.text);
		game.Do("click " + Window + "key1", "click " + Window + "btnOk");
		Assert.Equal("Wrong code", lcd.text);
		Assert.False(game.ud.item[6]);
		foreach (var key in "2580") game.Do("click " + Window + "key" + key);
		game.Do("click " + Window + "btnOk");
		Assert.True(game.ud.item[6]);
		Assert.Equal(0, game.ud.coin);
		Assert.Null(Host.Find("uiSceneSelectCat/codeInputWindowBgPlane"));
		Assert.NotNull(Host.Find("uiSceneSelectCat/playBtn"));
	}

	// Job 6: Magnet
	[Fact]
	public void MagnetDemoWindowAdGivesMagnetShownChecked()
	{
		var game = AtCat(0).Do("click uiSceneSelectCat/magnetCheck", "wait 1");
		Assert.True(game.gameMgr.magnetDemo);
		Assert.Equal(sceneTypes.play, game.gameMgr.scene);
		game.Do("click uiSceneTutorial/purchaseMagnetWindow/adTab", "wait 1");
		Assert.Equal(sceneTypes.selectCat, game.gameMgr.scene);
		Assert.Equal(1, game.ud.hasMagnet);
		Assert.True(game.ud.magnet);
		Assert.Equal("Magnet (1 run)", game.Text("uiSceneSelectCat/magnetCheck"));
		Assert.Equal(new Vector2(0.065f, 0), game.Get<Renderer>("uiSceneSelectCat/magnetCheck/checkBox").material.mainTextureOffset);
	}
}
