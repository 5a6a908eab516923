/*
 * Keeps the code typed on a keypad window. inputKey appends a digit and mirrors the code to the
 * lcd, sendCode passes it to uiSceneSelectCat, and resetLcd and errorLcd clear it. Main must run
 * first, because it fills the references those methods read.
 */
using UnityEngine;
using System;

[Serializable]
public class uiCodeInputWindow : MonoBehaviour {
	private textLoader tLoader;
	public uiSceneSelectCat selectCat;
	public TextMesh lcd;
	public string code;
	
	public  virtual void inputKey (int n) {
		// The int is appended as text, so "12" followed by 3 becomes "123".
		this.code += n;
		this.lcd.text = this.code;
	}
	public  virtual void sendCode () {
		this.selectCat.sendCode(this.code);
	}
	public  virtual void resetLcd () {
		this.code = string.Empty;
		this.lcd.text = this.code;
	}
	public  virtual void errorLcd () {
		this.code = string.Empty;
		this.lcd.text = this.tLoader.getText(csvTypes.text, 30);
	}
	public  virtual void close () {
		// This hides the parent object, not this one.
		this.transform.parent.gameObject.active = false;
	}
	public  virtual void Main () {
		this.tLoader = (textLoader)GameObject.Find("gameManager").GetComponent("textLoader");
		this.selectCat = (uiSceneSelectCat)GameObject.Find("uiSceneSelectCat").GetComponent("uiSceneSelectCat");
		this.lcd = (TextMesh)this.transform.FindChild("lcd").GetComponent(typeof(TextMesh));
	}
}
