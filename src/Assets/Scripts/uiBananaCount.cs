/*
 * Shows the player's banana count as a row of five icons and plays an effect at the newest filled
 * icon each time the count changes to a nonzero value. Start builds the icons from a prefab under
 * this object. Update compares playManager.bananaCount with the count from the previous frame and
 * redraws only on a change. playMgr is found by Main.
 */
using UnityEngine;

[System.Serializable]
public class bananaPlaneData 
{
	public GameObject model;
	public Material mat;
}

[System.Serializable]
public class uiBananaCount : MonoBehaviour
{
	public playManager playMgr;
	public bananaPlaneData[] bananaPlanes;
	
	GameObject itemEffect;
	
	int prevBananaCount;
	
	public uiBananaCount()
	{
		bananaPlanes = new bananaPlaneData[5];
	}
	
	// Use this for initialization
	public virtual void Start ()
	{
		for(var i = 0; i < bananaPlanes.Length; i++)
		{
			bananaPlanes[i].model = (GameObject)Instantiate(Resources.Load("Prefabs/uiBananaPlane"));
			bananaPlanes[i].model.transform.parent = transform;
			bananaPlanes[i].model.transform.localScale = new Vector3(1, 1, 1);
			bananaPlanes[i].model.transform.localEulerAngles = new Vector3(0, 0, 0);
			// Icons step left from x = 3 by 0.8 each: index 0 sits at 3 and index 4 at -0.2.
			bananaPlanes[i].model.transform.localPosition = new Vector3(-(i * 0.8f) + 3, 5.75f, 0);
			
			bananaPlanes[i].mat = bananaPlanes[i].model.GetComponent<Renderer>().material;
			// Offset 0.102 is the unfilled frame and offset 0 is the filled frame. Every icon
			// starts unfilled.
			bananaPlanes[i].mat.mainTextureOffset = new Vector2(0.102f, 0);
		}
		
		itemEffect = (GameObject)Instantiate(Resources.Load("Prefabs/itemEffectUI"));
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if(prevBananaCount != playMgr.bananaCount)
		{
			for(var i = 0; i < bananaPlanes.Length; i++)
			{
				// Icons with an index below the count are filled. A count of 2 fills indices 0 and
				// 1.
				if(i < playMgr.bananaCount)
				{
					bananaPlanes[i].mat.mainTextureOffset = new Vector2(0, 0);
				}
				else
				{
					bananaPlanes[i].mat.mainTextureOffset = new Vector2(0.102f, 0);
				}
			}
			
			if(playMgr.bananaCount != 0)
			{
				// The effect moves to icon count-1, the one just filled. A count above 5 would
				// index past the array.
				itemEffect.transform.position = bananaPlanes[playMgr.bananaCount - 1].model.transform.position;
				itemEffect.transform.SendMessage("active", true);
			}
		}
		
		prevBananaCount = playMgr.bananaCount;
	}
	
	public virtual void Main ()
	{
		playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
	}
}
