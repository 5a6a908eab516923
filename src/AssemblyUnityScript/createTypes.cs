/*
 * Serializable enum with two creation modes: continuous and once.
 */
using System;
[Serializable]
public enum createTypes
{
	continuous,
	once
}
