/*
 * Serializable enum naming nine scenes, numbered from intro (0) to setting (8).
 */
using System;
[Serializable]
public enum sceneTypes
{
	intro,
	rankingBoard,
	selectCat,
	play,
	score,
	tutorial,
	coin,
	opening,
	setting
}
