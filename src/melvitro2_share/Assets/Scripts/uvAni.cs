/*
 * Scrolls a texture offset by uvDirection per second, either on the shared material or on this
 * renderer's own material.
 */
using UnityEngine;
using System;
[Serializable]
public class uvAni : MonoBehaviour
{
	public Vector2 currentUV;

	public Vector2 uvDirection;

	public string texName = "_MainTex";

	public bool shared = true;

	public Material mat;

	public virtual void Start()
	{
		if (shared)
		{
			mat = ((Renderer)GetComponent(typeof(Renderer))).sharedMaterial;
		}
		else
		{
			mat = ((Renderer)GetComponent(typeof(Renderer))).material;
		}
		currentUV = mat.GetTextureOffset(texName);
	}

	public virtual void Update()
	{
		currentUV += uvDirection * Time.deltaTime;
		// Keeps each part in [0, 1): 1.3 becomes 0.3 and -0.2 becomes 0.8.
		currentUV.x -= Mathf.Floor(currentUV.x);
		currentUV.y -= Mathf.Floor(currentUV.y);
		mat.SetTextureOffset(texName, currentUV);
	}

	public virtual void Main()
	{
	}
}
