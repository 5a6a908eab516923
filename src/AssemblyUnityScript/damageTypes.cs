/*
 * Serializable enum of five damage kinds, with none as its zero default.
 */
using System;
[Serializable]
public enum damageTypes
{
	none,
	down,
	thorn,
	tick,
	wait
}
