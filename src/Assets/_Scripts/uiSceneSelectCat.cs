/*
 * Runs the cat selection screen: it shows one cat's stats, unlock state and price, handles buying
 * the cat with coins or an unlock code, and toggles the magnet option. selectItem reads the cat's
 * row from textLoader.itemArr. It either applies an owned cat to userData and playManager or shows
 * the purchase controls. purchaseItem and sendCode both end by re-running selectItem, so the
 * screen reflects the new state. Awake finds the managers, and Main finds the child objects.
 */
using UnityEngine;
using System;

[Serializable]
public class uiSceneSelectCat : MonoBehaviour {
	public gameManager gameMgr;
	private textLoader tLoader;
	public playManager playMgr;
	public userData ud;
	
	public int selectCat;
	public Material catMat;
	public Material catFaceMat;
	public GameObject catScrollList;
	public uiSprite itemText;
	public GameObject lockIcon;
	public GameObject playBtn;
	public GameObject purchaseBtn;
	public GameObject btnCode;
	public GameObject codeInputWindowBgPlane;
	public GameObject codeInputWindow;
	public GameObject magnetCheck;
	
	public int catPrice;
	public float catDistance;
	public int catGetCoin;
	public int catTheme;
	public string catGetCode;
	public string catReciveCode;
	
	public  virtual void Awake () {
		this.gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		this.tLoader = (textLoader)this.gameMgr.gameObject.GetComponent("textLoader");
		
		this.playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
		this.ud = (userData)this.gameMgr.gameObject.GetComponent("userData");
	}
	public  virtual void selectItem (int i)  {
		this.selectCat = i;
		string text = this.tLoader.getText(csvTypes.item, i);
		// itemArr columns are price, distance, coin rate, theme and unlock code, in that order.
		this.catPrice = int.Parse(this.tLoader.itemArr[i, 0]);
		this.catDistance = int.Parse(this.tLoader.itemArr[i, 1]);
		this.catGetCoin = int.Parse(this.tLoader.itemArr[i, 2]);
		this.catTheme = int.Parse(this.tLoader.itemArr[i, 3]);
		this.catGetCode = this.tLoader.itemArr[i, 4];
		// Cleared on each selection, so a code entered for another cat does not unlock this one.
		this.catReciveCode = string.Empty;
		// Distance is displayed times 10, so 3 is shown as 30; a distance of 0 adds no line.
		if(this.catDistance != 0) text += "\n" + this.tLoader.getText(csvTypes.text, 18) + (this.catDistance * 10) + this.tLoader.getText(csvTypes.text, 19);
		// Coin rate is a percentage: 100 is skipped, and 150 is shown as 1.5.
		if(this.catGetCoin != 100) text += "\n" + this.tLoader.getText(csvTypes.text, 20) + (this.catGetCoin * 0.01f) + this.tLoader.getText(csvTypes.text, 21);
		if(this.catTheme != 0) text += "\n" + this.tLoader.getText(csvTypes.text, 22);
		// Textures and lock state update only for indexes below itemLineCount; the text is set
		// either way.
		if(i < this.tLoader.itemLineCount) {
			this.catMat.mainTexture = (Texture)Resources.Load("Textures/catTexture" + i, typeof(Texture));
			this.catFaceMat.mainTexture = (Texture)Resources.Load("Textures/catFace" + i, typeof(Texture));
			Color catColor = new Color(0, 0, 0);
			// Owned cats are tinted white and become the selected cat at once, pushing their
			// distance, coin rate and theme into playManager.
			if(this.ud.item[i]) {
				catColor = new Color(1, 1, 1);
				this.lockIcon.SetActive(false);
				this.playBtn.SetActive(true);
				this.purchaseBtn.SetActive(false);
				this.ud.selectCat = this.selectCat;
				this.playMgr.catDistance = this.catDistance;
				this.playMgr.catGetCoin = this.catGetCoin;
				this.playMgr.setCatTheme(this.catTheme);
				this.magnetCheck.SetActive(true);
				
				this.btnCode.active = false;
			} else {
				// A price of 0 in the table is replaced by 1500*i + 1000*i*i; e.g. i = 3 costs
				// 4500 + 9000 = 13500.
				if(this.catPrice == 0) this.catPrice = 1500 * i + 1000 * i * i;
				this.lockIcon.SetActive(true);
				this.playBtn.SetActive(false);
				this.purchaseBtn.SetActive(true);
				this.purchaseBtn.SendMessage("setText", "<color='#5e4040'>         " + this.catPrice + "</color>");
				this.magnetCheck.SetActive(false);
				// The code button appears only when the table gives a code other than "0".
				if(this.catGetCode != "0")
					this.btnCode.active = true;
				else
					this.btnCode.active = false;
			}
			catMat.SetColor("_Color", catColor);
			catFaceMat.SetColor("_Color", catColor);
		}
		this.itemText.uiText.tm.text = text;
	}
	public  virtual void purchaseItem () {
		bool purchase = false;
		// A matching code set by sendCode makes the cat free; otherwise it costs catPrice,
		// provided enough coins are held.
		if(this.catGetCode == this.catReciveCode)
		{
			purchase = true;
		}
		else
		{
			if(this.ud.coin >= this.catPrice)
			{
				this.ud.coin = this.ud.coin - this.catPrice;
				if(this.ud.coin < 0) this.ud.coin = 0;
				purchase = true;
			}
		}
		if(purchase) {
			this.ud.item[this.selectCat] = true;
			this.gameMgr.gameObject.SendMessage("savePlayerPrefs");
			GameObject effectObj = GameObject.Find("itemEffectUI(Clone)");
			effectObj.SendMessage("active", true);
			effectObj.transform.position = this.lockIcon.transform.position;
			// Refreshes the list and re-selects the cat, so the owned branch of selectItem applies
			// its stats and buttons.
			this.catScrollList.SendMessage("applyAllTex");
			this.selectItem(this.selectCat);
			int result = 0;
			for(int i = 0; i < this.ud.item.Length; i++) if(this.ud.item[i]) result++;
			// Achievements fire only when the owned count is exactly 10 or 20 right after a
			// purchase.
			if(result == 10) {
				this.gameMgr.SendMessage("unlockAchievement", "ACHIEVEMENT_ID_10_CATS");
			} else if(result == 20) {
				this.gameMgr.SendMessage("unlockAchievement", "ACHIEVEMENT_ID_20_CATS");
			}
		}
	}
	public  virtual  void alignSelectCat(){
		this.selectItem(this.ud.selectCat);
		this.catScrollList.SendMessage("setSelectItem", this.ud.selectCat);
		this.catScrollList.SendMessage("applyAllTex");
	}
	public  virtual void showCodeInputWindow () {
		this.codeInputWindowBgPlane.active = true;
	}
	public  virtual void sendCode (string reciveCode)  {
		// An empty entry is ignored, and a wrong one only signals errorLcd and leaves the window
		// open.
		if(reciveCode != string.Empty) {
			if(this.catGetCode == reciveCode) {
				Debug.Log("코드일치");
				this.codeInputWindow.SendMessage("resetLcd");
				this.codeInputWindowBgPlane.active = false;
				this.catReciveCode = reciveCode;
				this.purchaseItem();
			} else {
				this.codeInputWindow.SendMessage("errorLcd");
			}
		}
	}
	public  virtual void checkMagnet () {
		// With a nonzero hasMagnet this is a plain toggle; with 0 it turns the magnet on for a
		// demo and switches the scene to play.
		if(this.ud.hasMagnet != 0) {
			if(!this.ud.magnet) {
				this.ud.magnet = true;
				this.magnetCheck.SendMessage("setCheck", true);
			} else {
				this.ud.magnet = false;
				this.magnetCheck.SendMessage("setCheck", false);
			}
		} else {
			this.ud.magnet = true;
			this.gameMgr.magnetDemo = true;
			this.gameMgr.scene = sceneTypes.play;
		}
	}
	public  virtual void OnEnable () {
		if( this.gameMgr.scene == sceneTypes.selectCat) {
			if(this.ud.hasMagnet != 0) {
				this.ud.magnet = true;
				this.magnetCheck.SendMessage("setCheck", true);
				// The label suffix depends on hasMagnet being -1 or 1; any other nonzero value
				// keeps the previous label.
				if(this.ud.hasMagnet == -1) this.magnetCheck.SendMessage("setText", this.tLoader.getText(csvTypes.text, 23) + this.tLoader.getText(csvTypes.text, 28));
				else if(this.ud.hasMagnet == 1) this.magnetCheck.SendMessage("setText", this.tLoader.getText(csvTypes.text, 23) + this.tLoader.getText(csvTypes.text, 29));
			} else {
				this.ud.magnet = false;
				this.magnetCheck.SendMessage("setCheck", false);
				this.magnetCheck.SendMessage("setText", this.tLoader.getText(csvTypes.text, 23));
			}
		}
	}
	public  virtual void Start () {
		this.codeInputWindowBgPlane.active = false;
	}
	public  virtual void Update () {
	}
	public  virtual void Main () {
		this.lockIcon = this.transform.FindChild("lockIcon").gameObject;
		this.playBtn = this.transform.FindChild("playBtn").gameObject;
		this.purchaseBtn = this.transform.FindChild("purchaseBtn").gameObject;
		this.btnCode = this.transform.FindChild("btnCode").gameObject;
		this.codeInputWindowBgPlane = this.transform.FindChild("codeInputWindowBgPlane").gameObject;
		this.codeInputWindow = this.codeInputWindowBgPlane.transform.FindChild("codeInputWindow").gameObject;
		this.magnetCheck = this.transform.FindChild("magnetCheck").gameObject;
		this.catScrollList = this.transform.FindChild("catScrollList").gameObject;
		this.itemText = (uiSprite)this.transform.FindChild("itemText").GetComponent(typeof(uiSprite));
	}
}
