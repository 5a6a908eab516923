/*
 * Before each render, copies the rendering camera's rotation onto this object so it faces the
 * camera.
 */
using System;
using UnityEngine;

[Serializable]
public class litePartcleLookAtCam : MonoBehaviour
{
	private Transform mainCamTransform;

	public virtual void OnWillRenderObject()
	{
		mainCamTransform = Camera.current.transform;
		this.transform.eulerAngles = mainCamTransform.eulerAngles;
	}

	public virtual void Main()
	{
	}
}
