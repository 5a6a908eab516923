/*
 * Checks that player progress survives a restart. Values saved to PlayerPrefs come back, and they
 * are stored encoded rather than as plain text. Legacy .dat files are imported only while no prefs
 * exist. A tampered pref reads back as -1 while the other values still load.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	// Progress kept
	[Fact]
	public void SavedProgressComesBackAtNextStart()
	{
		var game = Game.Returning();
		var ud = game.ud;
		ud.coin = 4321; ud.score = 777; ud.item[3] = true; ud.selectCat = 3; ud.lang = 1; ud.sound = 0; ud.bgm = 0;
		game.gameMgr.SendMessage("savePlayerPrefs");
		// The stored coin string differs from the plain number, so saving encodes values rather
		// than writing them as text.
		Assert.NotEqual("4321", PlayerPrefs.GetString("coin"));

		ud = game.Restart().Do("wait 8").ud;
		Assert.Equal((4321, 777, 3, 1, 0, 0), (ud.coin, ud.score, ud.selectCat, ud.lang, ud.sound, ud.bgm));
		Assert.True(ud.item[3]);
		Assert.False(ud.item[4]);
		Assert.False(game.gameMgr.firstPlay);
		Assert.Equal("게임 시작", game.Text("uiSceneIntro/btnStart"));
		game.Do("click uiSceneIntro/btnStart", "wait 1");
		Assert.Equal("행운냥\n코인 1.5배", game.Text("uiSceneSelectCat/itemText"));
	}

	// Progress kept (old .dat files taken over once)
	[Fact]
	public void OldDataFilesAreTakenOverOnce()
	{
		var game = new Game();
		var io = (fileIO)GameObject.Find("gameManager").GetComponent("fileIO");
		// E encodes a number the way the legacy files hold it, using the same fileIO routine the
		// game reads them with.
		string E(int v) => io.inputStr(v, 9);
		// Each legacy file gets three plain leading lines before its encoded values.
		File.WriteAllLines(Path.Combine(game.data, "playerData.dat"), new[] { "1", "9", "2014", E(1500), E(800), E(2) });
		File.WriteAllLines(Path.Combine(game.data, "itemData.dat"), new[] { "1", "9", "2014", E(8), E(0), E(24) });
		File.WriteAllLines(Path.Combine(game.data, "settingData.dat"), new[] { "0", "100", "0" });
		var ud = game.Do("wait 8").ud;
		// The player file's values land in score, coin and selectCat in that order, and the
		// settings file leaves bgm at 0.
		Assert.Equal((1500, 800, 2, 0), (ud.score, ud.coin, ud.selectCat, ud.bgm));
		Assert.Equal(new[] { true, false, true, false }, ud.item[..4]);
		Assert.False(game.gameMgr.firstPlay);

		// Prefs exist since the first import, so this rewritten file must be ignored and coin
		// stays at 800.
		File.WriteAllLines(Path.Combine(game.data, "playerData.dat"), new[] { "1", "9", "2014", E(1), E(1), E(1) });
		ud = game.Restart().Do("wait 8").ud;
		Assert.Equal(800, ud.coin);
	}

	// fileIO: item flags round trip, a tampered value reads -1, old files only without prefs
	[Fact]
	public void PrefsRoundTripAndTamperedValue()
	{
		var game = Game.Returning();
		var io = (fileIO)GameObject.Find("gameManager").GetComponent("fileIO");
		game.ud.item[5] = true;
		game.ud.coin = 99;
		io.savePlayerPrefs();
		game.ud.item[5] = false;
		// Appending a character corrupts only the score entry. Loading then yields -1 for score,
		// while item[5] and coin still restore.
		PlayerPrefs.SetString("score", PlayerPrefs.GetString("score") + "H");
		io.loadPlayerPrefs();
		Assert.True(game.ud.item[5]);
		Assert.Equal(99, game.ud.coin);
		Assert.Equal(-1, game.ud.score);

		// With prefs present, loading the legacy file must leave coin at 99 even though the file
		// holds 5.
		File.WriteAllLines(Path.Combine(game.data, "playerData.dat"), new[] { "1", "9", "2014", io.inputStr(5, 9), io.inputStr(5, 9), io.inputStr(5, 9) });
		io.loadOldVerFile();
		Assert.Equal(99, game.ud.coin);
	}
}
