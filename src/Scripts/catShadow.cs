/*
 * Shows the cat's shadow only over a tile whose type is not none. Main finds or adds the renderer
 * that setShadow toggles.
 */
using UnityEngine;

[System.Serializable]
public class catShadow : MonoBehaviour
{
	public Renderer rend;
	
	//타일 위에서만 그림자 표시
	public virtual void setShadow (tileData t)
	{
		rend.enabled = t.type != tileTypes.none;
	}
	
	public virtual void Main ()
	{
		if (!rend) rend = (Renderer)GetComponent(typeof(Renderer));
		if (!rend) rend = (Renderer)gameObject.AddComponent(typeof(MeshRenderer));
	}
}
