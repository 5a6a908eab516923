/*
 * Chooses the text table to read; with none, uiSprite does no CSV lookup.
 */
using System;
[Serializable]
public enum csvTypes
{
	none,
	text,
	item
}
