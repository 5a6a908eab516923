/*
 * Shows a checked or unchecked state by shifting the texture offset on the child named "checkBox".
 * Main finds that renderer.
 */
using UnityEngine;

[System.Serializable]
public class uiCheckBox : MonoBehaviour
{
	public Renderer checkBoxRend;

	public virtual void setCheck (bool b)
	{
		if(b)
		{
			// Offset 0.065 selects the checked frame and offset 0 the unchecked frame.
			checkBoxRend.material.mainTextureOffset = new Vector2(0.065f, 0);
		}
		else
		{
			checkBoxRend.material.mainTextureOffset = new Vector2(0, 0);
		}
	}
	
	public virtual void Main ()
	{
		checkBoxRend = (Renderer)transform.FindChild("checkBox").gameObject.GetComponent(typeof(Renderer));
	}
}
