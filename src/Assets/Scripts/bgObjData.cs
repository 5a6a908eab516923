/*
 * Serializable holder for a background object's model, renderer, 2D position and vertical values.
 */
using System;
using UnityEngine;

[Serializable]
public class bgObjData
{
	public int type;

	public GameObject model;

	public Renderer rend;

	public Vector2 pos;

	public float y;

	public float prevY;

	public int subType;

	public int lr;
}
