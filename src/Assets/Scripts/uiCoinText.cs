/*
 * Mirrors the saved coin balance in this object's text. It rewrites the text only on frames where
 * the balance differs from the cached value. The references it reads are found by Main.
 */
using UnityEngine;

[System.Serializable]
public class uiCoinText : MonoBehaviour
{
	public gameManager gameMgr;
	
	public userData ud;
	
	public int coin;
	
	public uiSprite us;
	
	public virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// coin starts at 0, so a balance of 0 never triggers a write.
		if(coin != ud.coin)
		{
			coin = ud.coin;
			
			us.uiText.tm.text = coin.ToString();
		}
	}
	
	public virtual void Main ()
	{
		gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		
		ud = (userData)gameMgr.gameObject.GetComponent("userData");
		
		us = (uiSprite)gameObject.GetComponent(typeof(uiSprite));
	}
}
