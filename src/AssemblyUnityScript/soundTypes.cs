using System;
//soundManager.sounds 의 인덱스. 0 배경음(loop), 5 버튼음.
[Serializable]
public enum soundTypes
{
	banana1 = 1,
	banana2,
	bananaMax,
	flyModeStart,
	coin = 6,
	catDown1,
	playerCreateTile
}
