/*
 * Sets this object's material render queue once at start, either relative to another object's
 * queue or as an absolute value.
 */
using UnityEngine;

[System.Serializable]
public class setRenderQueue : MonoBehaviour
{
	public GameObject baseObject;
	public int renderQueue;
	
	
	public virtual void Start ()
	{
		if (baseObject)
		{
			if (baseObject.GetComponent(typeof(Renderer)))
			{
				// Offset mode: a base queue of 3000 and renderQueue 1 gives 3001, which draws this
				// object after the base object.
				GetComponent<Renderer>().material.renderQueue = baseObject.GetComponent<Renderer>().material.renderQueue + renderQueue;
			}
			else
			{
				// Without a usable base renderer, renderQueue is taken as an absolute queue value.
				GetComponent<Renderer>().material.renderQueue = renderQueue;
			}
		}
		else
		{
			GetComponent<Renderer>().material.renderQueue = renderQueue;
		}
	}
}
