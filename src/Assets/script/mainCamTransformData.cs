/*
 * Holds one camera target transform per scene, filled by gameManager.Start.
 */
using UnityEngine;

[System.Serializable]
public class mainCamTransformData {
	public Transform intro;
	public Transform rankingBoard;
	public Transform selectCat;
	public Transform score;
	public Transform opening;
	public Transform setting;
}
