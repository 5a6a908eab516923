/*
 * Serializable per-tile record holding position, model, type, rotation angles, fade amounts and an
 * optional item with its magnet start time and position.
 */
using System;
using UnityEngine;

[Serializable]
public class tileData
{
	public Vector2 pos;

	public GameObject model;

	public tileTypes type;

	public bool connect;

	public Renderer rend;

	public float currentAngle;

	public float prevFrameAngle;

	public bool catOn;

	public float matFadeActive;

	public float matFadeArrow;

	public int itemType;

	public GameObject itemModel;

	public float magnetItemStartTime;

	public Vector3 magnetItemStartPos;
}
