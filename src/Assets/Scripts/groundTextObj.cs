/*
 * Serializable holder tying a TextMesh object and its renderer to an integer value.
 */
using System;
using UnityEngine;

[Serializable]
public class groundTextObj
{
	public GameObject obj;

	public TextMesh tm;

	public Renderer rend;

	public int textValue;
}
