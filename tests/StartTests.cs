/*
 * Boots with an empty data folder and checks that the intro appears with firstPlay set and no
 * engine errors. The start label must follow the system locale.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	// Start
	[Fact]
	public void EmptyDataFolderReachesIntroWithFirstPlay()
	{
		var game = new Game().Do("wait 8");
		Assert.Equal(sceneTypes.intro, game.gameMgr.scene);
		Assert.True(game.gameMgr.firstPlay);
		Assert.Contains("mainCamPivot/mainCam/uiSceneIntro/btnStart/text: Play", Host.Words());
		Assert.Empty(Engine.errors);

		new Game(lang: "ko_KR.UTF-8").Do("wait 8");
		Assert.Contains("mainCamPivot/mainCam/uiSceneIntro/btnStart/text: 게임 시작", Host.Words());
	}
}
