/*
 * Drives the score screen's extra widgets: an ad button, a two-second reward message, a coin
 * effect and a new-record plane. Awake finds gameManager and the ad button; Main finds the text
 * loader and the other children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class uiSceneScore : MonoBehaviour {
	public gameManager gameMgr;
	private textLoader tLoader;
	public GameObject btnAd;
	public uiSprite subBox;
	public GameObject coinEffectUI;
	public GameObject newRecordPlane;
	
	public  virtual void Awake () {
		this.gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		
		this.btnAd = this.transform.FindChild("btnAd").gameObject;
	}
	public  virtual void activeAdBtn(bool b) {
		this.btnAd.active = b;
	}
	/// <summary>
	/// Hides the button before requesting the ad, so it cannot be pressed again while inactive.
	/// </summary>
	public  virtual void pushBtnAd () {
		this.btnAd.active = false;
		
		gameMgr.SendMessage("showAd", true);
	}
	public  virtual IEnumerator rewardCoin () {
		coinEffectUI.SendMessage("active", true);
		string text = this.tLoader.getText(csvTypes.text, 10);
		// Both the caption and its text mesh get the string, and the box is hidden again after 2
		// seconds.
		this.subBox.uiText.text = text;
		this.subBox.uiText.tm.text = text;
		this.subBox.gameObject.active = true;
		yield return new WaitForSeconds(2);
		this.subBox.gameObject.active = false;
	}
	public  virtual void OnEnable () {
		// Hides any reward box left open, so the message is not shown when the score screen is
		// re-entered.
		if( gameMgr.scene == sceneTypes.score) {
			this.subBox.gameObject.active = false;
		}
	}
	public  virtual void showNewRecord(bool b) {
		this.newRecordPlane.active = b;
	}
	public  virtual void Main () {
		this.tLoader = (textLoader)this.gameMgr.gameObject.GetComponent("textLoader");
		
		this.subBox = (uiSprite)this.transform.FindChild("subBox0").GetComponent(typeof(uiSprite));
		this.coinEffectUI = this.transform.FindChild("coinEffectUI").gameObject;
		this.newRecordPlane = this.transform.FindChild("newRecordPlane").gameObject;
	}
}
