/*
 * Drives settings, the back key, platform notices, screen size and the text table through the
 * running game. It checks both what the player sees and what is stored.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests
{
	/// <summary>
	/// Returns the distinct volumes of the AudioSources whose loop flag matches, so a one-element
	/// array means every such source shares that volume.
	/// </summary>
	static float[] Volumes(bool loop) =>
		UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.loop == loop).Select(a => a.volume).Distinct().ToArray();

	// Settings
	[Fact]
	public void SettingsSwitchLanguageAndSoundAndAreKept()
	{
		var game = Game.Returning().Do("click uiSceneIntro/btnSetting", "wait 1");
		Assert.Equal("English", game.Text("uiSceneSetting/langText"));
		// langLeft steps from English at index 0 to Korean at index 1. Each checkbox click turns
		// its sound off, dropping the matching sources to volume 0.
		game.Do("click uiSceneSetting/langLeft", "click uiSceneSetting/soundCheck", "click uiSceneSetting/bgmCheck");
		Assert.Equal("한국어", game.Text("uiSceneSetting/langText"));
		Assert.Equal(new[] { 0f }, Volumes(false));
		Assert.Equal(new[] { 0f }, Volumes(true));
		game.Do("click uiSceneSetting/btnSave", "wait 1");
		Assert.Equal(sceneTypes.intro, game.gameMgr.scene);
		Assert.Equal("게임 시작", game.Text("uiSceneIntro/btnStart"));

		// After a restart the saved language and both muted settings come back, and the
		// non-looping sources start silent.
		game = game.Restart().Do("wait 8", "click uiSceneIntro/btnSetting", "wait 1");
		Assert.Equal((1, 0, 0), (game.ud.lang, game.ud.sound, game.ud.bgm));
		Assert.Equal(new[] { 0f }, Volumes(false));
		// langRight returns to English, and a second soundCheck click raises non-looping volumes
		// back to 1.
		game.Do("click uiSceneSetting/langRight", "click uiSceneSetting/soundCheck");
		Assert.Equal("English", game.Text("uiSceneSetting/langText"));
		Assert.Equal(new[] { 1f }, Volumes(false));
	}

	// Back key
	[Fact]
	public void EscapeGoesBackOnEachScreenAndQuitsFromTheIntro()
	{
		var game = Game.Returning().Do("click uiSceneIntro/btnStart", "key Escape");
		Assert.Equal(sceneTypes.intro, game.gameMgr.scene);
		game.Do("click uiSceneIntro/btnSetting", "click uiSceneSetting/langLeft", "key Escape");
		// Escape leaves settings without pressing btnSave, yet the language change has already
		// reached PlayerPrefs.
		Assert.Equal((sceneTypes.intro, 1), (game.gameMgr.scene, PlayerPrefs.GetInt("lang")));
		game.Do("click uiSceneIntro/btnTutorial", "wait 1", "key Escape");
		Assert.Equal(sceneTypes.intro, game.gameMgr.scene);
		// During play Escape does nothing, so the scene stays play until the run ends on its own.
		game.Do("click uiSceneIntro/btnStart", "wait 1", "click uiSceneSelectCat/playBtn", "key Escape");
		Assert.Equal(sceneTypes.play, game.gameMgr.scene);
		Assert.True(game.RunUntil(() => game.gameMgr.scene == sceneTypes.score, 20));
		game.Do("key Escape");
		Assert.Equal(sceneTypes.intro, game.gameMgr.scene);
		Assert.False(Engine.quitRequested);
		// Only an Escape on the intro screen itself asks the engine to quit.
		game.Do("key Escape");
		Assert.True(Engine.quitRequested);
	}

	// Notices from the platform
	[Fact]
	public void NewVersionWindowAndSelfPromotionImage()
	{
		var game = Game.Returning();
		game.gameMgr.SendMessage("newVersion");
		game.Do("wait 1");
		Assert.Equal("A new version is out!", game.Text("uiNewVersion/text"));
		// The update button opens the store page, which shows up in the captured log.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.SolbeVel.TheLastBanacat", Game.Capture(() => game.Do("click uiNewVersion/btnUpdate")));
		game.Do("click uiNewVersion/btnClose", "wait 1");
		Assert.Null(Host.Find("uiNewVersion"));

		// A missing image only logs its path and creates no selfAd object.
		string bad = Game.Capture(() => { game.gameMgr.setSelfAd("file:///no/such/image.png"); game.Do("wait 0.1"); });
		Assert.Contains("no/such/image.png", bad);
		Assert.Null(Host.Find("selfAd"));
		var png = Path.Combine(game.data, "ad.png");
		File.WriteAllBytes(png, Convert.FromHexString("89504E470D0A1A0A0000000D49484452000000400000002008060000"));
		// The bytes just written to ad.png are loaded by file URI, and the resulting texture must
		// be 64 pixels wide.
		game.gameMgr.setSelfAd(new Uri(png).AbsoluteUri);
		game.Do("wait 0.1");
		Assert.Equal(64, Host.Find("selfAd").GetComponent<Renderer>().material.mainTexture.width);
	}

	// Screen size
	[Fact]
	public void CameraIsLetterboxedForWiderAndTallerScreens()
	{
		Game.Returning();
		var cam = GameObject.Find("mainCam").GetComponent<Camera>();
		Screen.SetResolution(1080, 1280, true);
		Engine.Step();
		// The camera keeps a 9:16 view. At 1080x1280 the aspect is 0.84375, so width becomes
		// 0.5625/0.84375 = 0.6667 and x = 0.1667 centres it.
		Assert.Equal((0.1667, 0.0, 0.6667, 1.0), (Math.Round(cam.rect.x, 4), Math.Round(cam.rect.y, 4), Math.Round(cam.rect.width, 4), Math.Round(cam.rect.height, 4)));
		Screen.SetResolution(720, 1600, true);
		Engine.Step();
		// At 720x1600 the aspect is 0.45, narrower than 0.5625, so height becomes 0.45/0.5625 =
		// 0.8, with 0.1 bars above and below.
		Assert.Equal((0.0, 0.1, 1.0, 0.8), (Math.Round(cam.rect.x, 4), Math.Round(cam.rect.y, 4), Math.Round(cam.rect.width, 4), Math.Round(cam.rect.height, 4)));
	}

	[Fact]
	public void TextCsvRowsColumnsEscapesAndLanguages()
	{
		new Game();
		var tl = (textLoader)GameObject.Find("gameManager").GetComponent("textLoader");
		Assert.Equal((38, 2), (tl.loadCsv("Csvs/text").GetLength(0), tl.loadCsv("Csvs/text").GetLength(1)));
		// Awake is called by hand here so the tables are loaded before itemLineCount and getText
		// are read.
		tl.Awake();
		Assert.Equal(20, tl.itemLineCount);
		Assert.Equal("Swipe down\nto lay a straight tile!", tl.getText(csvTypes.text, 5));
		Assert.Equal("You got 2,500 coins!", tl.getText(csvTypes.text, 10));
		Assert.Equal("Banacat", tl.getText(csvTypes.item, 0));
		// setLang(1) switches both the text table and the item table to their second column.
		tl.setLang(1);
		Assert.Equal(("최고 기록", "바나캣"), (tl.getText(csvTypes.text, 4), tl.getText(csvTypes.item, 0)));
	}
}
