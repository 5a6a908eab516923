/*
 * Serializable enum of six tile kinds; jump is the default and none is last.
 */
using System;
[Serializable]
public enum tileTypes
{
	jump,
	center,
	left,
	right,
	thorn,
	none
}
