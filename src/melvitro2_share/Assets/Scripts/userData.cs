/*
 * Holds the player's score, coins, selected cat, item flags, language, volume levels and magnet
 * state. Main finds the game manager, the text loader and the playManager object, and reads the
 * language code. Start sizes the item array from the loader's item count, marks the first item as
 * owned, and sends loadOldVerFile.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
[Serializable]
public class userData : MonoBehaviour
{
	private gameManager gameMgr;

	private textLoader tLoader;

	public int score;

	public int coin;

	public int selectCat;

	public bool[] item;

	public int prevCoin;

	public int lang;

	public int sound = 100;

	public int bgm = 100;

	public bool magnet;

	public int hasMagnet;

	public bool magnetAdWatched;

	private bool prevMagnet;

	private GameObject playMgrObj;

	public virtual void Start()
	{
		item = new bool[tLoader.itemLineCount];
		item[0] = true;
		gameObject.SendMessage("loadOldVerFile");
	}

	public virtual void Update()
	{
		// The achievement is sent in the frame when coins first reach 500000, because prevCoin is
		// updated at the end of every Update.
		if (prevCoin < 500000 && 500000 <= coin)
		{
			gameMgr.SendMessage("unlockAchievement", "ACHIEVEMENT_ID_PLACEHOLDER");
		}
		// Any change to the magnet flag is passed on to the play manager as a true or false effect
		// toggle.
		if (magnet != prevMagnet)
		{
			playMgrObj.SendMessage("activeMagnetEffect", magnet);
		}
		prevCoin = coin;
		prevMagnet = magnet;
	}

	public virtual void Main()
	{
		gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		tLoader = (textLoader)gameMgr.gameObject.GetComponent("textLoader");
		lang = tLoader.getLangCode();
		playMgrObj = GameObject.Find("playManager");
	}
}
