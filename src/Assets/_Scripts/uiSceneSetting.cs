/*
 * Handles the settings screen: language cycling, sound and music toggles, and saving. When the
 * scene is setting, OnEnable loads the stored userData values into the checkboxes and the language
 * label. saveSetting writes prefs and then asks gameManager for scene 0.
 */
using UnityEngine;
using System;

[Serializable]
public class uiSceneSetting : MonoBehaviour {
	public gameManager gameMgr;
	private textLoader tLoader;
	private userData ud;
	
	public GameObject soundCheckBox;
	public GameObject bgmCheckBox;
	public uiSprite langText;
	
	public  virtual void Awake () {
		this.gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		this.tLoader = (textLoader)this.gameMgr.gameObject.GetComponent("textLoader");
	}
	public  virtual void setLang (int l)  {
		// l is a step added to the current language and wrapped over 2 languages: from 1, +1 gives
		// 0, and from 0, -1 gives 1.
		int langIndex = this.tLoader.lang + l;
		int langMaxIndex = 2;
		if(langIndex < 0)
			langIndex = langMaxIndex - 1;
		else if(langIndex > langMaxIndex - 1)
			langIndex = 0;
		this.tLoader.lang = langIndex;
		this.ud.lang = langIndex;
		// The label comes from row 14 of textArr, in the column of the chosen language.
		this.langText.uiText.tm.text = this.tLoader.textArr[14, this.tLoader.lang];
	}
	public  virtual void checkSound () {
		// Any nonzero volume counts as on and is switched off; off switches back on at 100, and
		// the new volume is sent to gameManager.
		if(this.ud.sound != 0) {
			this.soundCheckBox.SendMessage("setCheck", false);
			this.ud.sound = 0;
		} else {
			this.soundCheckBox.SendMessage("setCheck", true);
			this.ud.sound = 100;
		}
		this.gameMgr.SendMessage("setSoundVol", this.ud.sound);
	}
	public  virtual void checkBgm () {
		if(this.ud.bgm != 0) {
			this.bgmCheckBox.SendMessage("setCheck", false);
			this.ud.bgm = 0;
		} else {
			this.bgmCheckBox.SendMessage("setCheck", true);
			this.ud.bgm = 100;
		}
		this.gameMgr.SendMessage("setBgmVol", this.ud.bgm);
	}
	public  virtual void loadSetting (){
		this.langText.uiText.tm.text = this.tLoader.textArr[14, this.ud.lang];
		if(this.ud.sound != 0) this.soundCheckBox.SendMessage("setCheck", true);
		else this.soundCheckBox.SendMessage("setCheck", false);
		this.gameMgr.SendMessage("setSoundVol", this.ud.sound);
		if(this.ud.bgm != 0) this.bgmCheckBox.SendMessage("setCheck", true);
		else this.bgmCheckBox.SendMessage("setCheck", false);
		this.gameMgr.SendMessage("setBgmVol", this.ud.bgm);
	}
	public  virtual void saveSetting () {
		this.gameMgr.SendMessage("savePlayerPrefs");
		this.gameMgr.SendMessage("setScene", 0);
	}
	public  virtual void Start () {
	}
	public  virtual void OnEnable () {
		if( gameMgr.scene == sceneTypes.setting) {
			this.loadSetting();
		}
	}
	public  virtual void Update () {
	}
	public  virtual void Main () {
		// ud is set only here, so setLang, the toggles and loadSetting all rely on Main having
		// run.
		this.ud = (userData)this.gameMgr.gameObject.GetComponent("userData");
		this.soundCheckBox = this.transform.FindChild("soundCheck").gameObject;
		this.bgmCheckBox = this.transform.FindChild("bgmCheck").gameObject;
		this.langText = (uiSprite)this.transform.FindChild("langText").GetComponent(typeof(uiSprite));
	}
}
