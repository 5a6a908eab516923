/*
 * Exercises the cat-selection screen: unlocking by code, the magnet demo and its ad reward, and
 * choosing a cat by dragging or by arrows. It also covers buying with coins and the description
 * and price of a locked cat.
 */
using UnityEngine;
using Xunit;

public class SelectCatTests
{
	/// <summary>
	/// Path prefix shared by every control inside the code entry window.
	/// </summary>
	const string Window = "uiSceneSelectCat/codeInputWindowBgPlane/codeInputWindow/";

	/// <summary>
	/// Opens the selection screen from the intro, presses the right arrow cat times, then waits so
	/// the list settles on that index.
	/// </summary>
	static Game AtCat(int cat)
	{
		var game = Game.Returning().Do("click uiSceneIntro/btnStart", "wait 1");
		for (int i = 0; i < cat; i++) game.Do("click uiSceneSelectCat/arrowRight");
		return game.Do("wait 1");
	}

	// Unlock a cat by code
	[Fact]
	public void CodeWindowIgnoresEmptyShowsErrorAndUnlocksWithRightCode()
	{
		// Pressing OK with nothing entered must leave the display blank rather than report an
		// error.
		var game = AtCat(6).Do("click uiSceneSelectCat/btnCode", "click " + Window + "btnOk");
		var lcd = game.Get<TextMesh>(Window + "lcd");
		Assert.Equal("", lcd.text);
		game.Do("click " + Window + "key1", "click " + Window + "btnOk");
		Assert.Equal("Wrong code", lcd.text);
		Assert.False(game.ud.item[6]);
		// After the wrong entry, the keys 2, 5, 8 and 0 are typed and OK unlocks cat 6. No coins
		// are charged, and the window closes to reveal the play button.
		foreach (var key in "2580") game.Do("click " + Window + "key" + key);
		game.Do("click " + Window + "btnOk");
		Assert.True(game.ud.item[6]);
		Assert.Equal(0, game.ud.coin);
		Assert.Null(Host.Find("uiSceneSelectCat/codeInputWindowBgPlane"));
		Assert.NotNull(Host.Find("uiSceneSelectCat/playBtn"));
	}

	// Magnet
	[Fact]
	public void MagnetDemoWindowAdGivesMagnetShownChecked()
	{
		// Ticking the magnet box while no magnet is held starts a demo run in the play scene
		// instead of toggling the box.
		var game = AtCat(0).Do("click uiSceneSelectCat/magnetCheck", "wait 1");
		Assert.True(game.gameMgr.magnetDemo);
		Assert.Equal(sceneTypes.play, game.gameMgr.scene);
		game.Do("click uiSceneTutorial/purchaseMagnetWindow/adTab", "wait 1");
		Assert.Equal(sceneTypes.selectCat, game.gameMgr.scene);
		Assert.Equal(1, game.ud.hasMagnet);
		Assert.True(game.ud.magnet);
		Assert.Equal("Magnet (1 run)", game.Text("uiSceneSelectCat/magnetCheck"));
		var checkBox = game.Get<Renderer>("uiSceneSelectCat/magnetCheck/checkBox");
		// The checkbox texture shifts 0.065 in x when ticked and returns to zero when cleared.
		Assert.Equal(new Vector2(0.065f, 0), checkBox.material.mainTextureOffset);
		game.Do("click uiSceneSelectCat/magnetCheck");
		Assert.False(game.ud.magnet);
		Assert.Equal(Vector2.zero, checkBox.material.mainTextureOffset);
		Assert.Equal(sceneTypes.selectCat, game.gameMgr.scene);
	}

	// Choose a cat
	[Fact]
	public void DraggingTheListChoosesAnOwnedThemedCat()
	{
		var game = Game.Returning();
		game.ud.item[5] = true;
		game.Do("click uiSceneIntro/btnStart", "wait 1");
		var list = Host.Find("uiSceneSelectCat/catScrollList");
		Input.mousePosition = new Vector3(600, 500, 0);
		Engine.MouseDown(list);
		// Five moves of -102 pixels drag the list 510 pixels left, which lands on cat 5, owned
		// because item[5] was set before the screen opened.
		for (int i = 0; i < 5; i++) { Input.mousePosition += new Vector3(-102, 0, 0); Engine.Step(); }
		Engine.MouseUp(list);
		game.Do("wait 1");
		Assert.Equal("Lava cat\nSpecial theme levels", game.Text("uiSceneSelectCat/itemText"));
		Assert.Equal(5, game.ud.selectCat);
		// Cat 5 carries theme 1, so the background swaps to the theme-1 texture.
		Assert.Equal(1, game.playMgr.catTheme);
		Assert.Equal("Textures/Levels/bg_t1_0", game.playMgr.matBg.GetTexture("_MainTex").name);
		Assert.NotNull(Host.Find("uiSceneSelectCat/playBtn"));
		Assert.Null(Host.Find("uiSceneSelectCat/lockIcon"));
	}

	// Buy a cat
	[Fact]
	public void BuyingTakesThePriceAndTooFewCoinsChangeNothing()
	{
		var game = AtCat(1);
		game.ud.coin = 5000;
		game.Do("click uiSceneSelectCat/purchaseBtn");
		// Cat 1 costs 1000 here, so 5000 coins become 4000.
		Assert.Equal(4000, game.ud.coin);
		Assert.True(game.ud.item[1]);
		Assert.Equal(5, GameObject.Find("itemEffectUI(Clone)(particles)").transform.childCount);
		Assert.NotNull(Host.Find("uiSceneSelectCat/playBtn"));
		// Three more right arrows reach cat 4, which 4000 coins cannot pay for, so the coin count
		// and ownership stay unchanged.
		game.Do("click uiSceneSelectCat/arrowRight", "click uiSceneSelectCat/arrowRight", "click uiSceneSelectCat/arrowRight", "wait 1", "click uiSceneSelectCat/purchaseBtn");
		Assert.Equal(4000, game.ud.coin);
		Assert.False(game.ud.item[4]);
		Assert.True(game.Restart().Do("wait 8").ud.item[1]);
	}

	// selectItem: bonus lines and the price of a locked cat; the list stops at both ends
	[Fact]
	public void LockedCatShowsBonusesAndPriceAndListStopsAtEnds()
	{
		var game = AtCat(11);
		Assert.Equal("Ninja cat\nStarts at 300m\nCoins x1.5", game.Text("uiSceneSelectCat/itemText"));
		// The price is shown padded inside a colour tag, and the lock icon takes the place of the
		// magnet option.
		Assert.Equal("<color='#5e4040'>         137500</color>", game.Text("uiSceneSelectCat/purchaseBtn"));
		Assert.NotNull(Host.Find("uiSceneSelectCat/lockIcon"));
		Assert.Null(Host.Find("uiSceneSelectCat/magnetCheck"));
		var scroll = game.Get<uiScrollList>("uiSceneSelectCat/catScrollList");
		for (int i = 0; i < 10; i++) game.Do("click uiSceneSelectCat/arrowRight");
		// Ten presses from 11 stop at 19, the last index. Likewise, 21 left presses below stop at
		// 0.
		Assert.Equal(19, scroll.selectItem);
		for (int i = 0; i < 21; i++) game.Do("click uiSceneSelectCat/arrowLeft");
		game.Do("wait 1");
		Assert.Equal(0, scroll.selectItem);
		Assert.Equal("Banacat", game.Text("uiSceneSelectCat/itemText"));
	}
}
