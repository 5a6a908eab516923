/*
 * Tints a mesh by giving every vertex the same vertex color. Main detects a MeshFilter, takes its
 * per-instance mesh and sizes the color buffer, and setColor needs all of that first. Start
 * applies the inspector color, white by default.
 */
using UnityEngine;

[System.Serializable]
public class uiColor : MonoBehaviour
{
	public Color color;
	
	Mesh mesh;
	Vector3[] vertices;
	Color[] colors;
	public bool isMesh;
	
	public uiColor()
	{
		color = new Color(1, 1, 1, 1);
	}
	
	public virtual void setColor (Color sColor)
	{
		// The whole buffer is filled, then assigned back, because Mesh.colors takes a full array
		// rather than single elements.
		for(var i = 0; i < vertices.Length; i++)
		{
			colors[i] = sColor;
		}
		
		mesh.colors = colors;
	}
	
	public virtual void Start ()
	{
		if(isMesh)
		{
			setColor(color);
		}
	}
	
	public virtual void Main ()
	{
		if(gameObject.GetComponent(typeof(MeshFilter)))
		{
			isMesh = true;
			
			mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
			vertices = mesh.vertices;
			colors = new Color[vertices.Length];
		}
		
	}
}
