/*
 * Spins the object each frame by rotationValue degrees per second, scaled by frame time.
 */
using UnityEngine;

[System.Serializable]
public class rotateObject : MonoBehaviour
{
	public Vector3 rotationValue;
	
	public virtual void Update ()
	{
		transform.Rotate(rotationValue * Time.deltaTime);
	}
}
