/*
 * Per-particle state: its object and mesh, two vertex arrays, start time, lifetime, angle and
 * speed.
 */
using UnityEngine;

[System.Serializable]
public class particleData {
	public GameObject obj;
	public Mesh mesh;
	public Vector3[] orgMeshVertices;
	public Vector3[] meshVertices;
	public float startTime;
	public float lifeDuration;
	public Vector3 currentAngle;
	public float speed;
}
