/*
 * Swaps the title texture between two vertical halves whenever the language in the shared text
 * loader changes. Update reads tLoader, which only Main assigns. Setting prevLang to -1 there
 * forces the first Update to apply an offset.
 */
using UnityEngine;

[System.Serializable]
public class titleUv : MonoBehaviour
{
	textLoader tLoader;
	int prevLang;
	public Renderer rend;
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
		if(prevLang != tLoader.lang)
		{
			if(tLoader.lang == 1)
			{
				// Changes sharedMaterial, so every renderer using this material shifts too.
				rend.sharedMaterial.mainTextureOffset = new Vector2(0, 0);
			}
			else
			{
				rend.sharedMaterial.mainTextureOffset = new Vector2(0, 0.5f);
			}
		}
		
		prevLang = tLoader.lang;
	}
	
	public virtual void Main ()
	{
		tLoader = (textLoader)GameObject.Find("gameManager").GetComponent("textLoader");
		prevLang = -1;
		rend = (Renderer)GetComponent(typeof(Renderer));
	}
}
