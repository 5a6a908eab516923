/*
 * Toggles the pause overlay for the play scene and shows the pause button only when pausing is
 * allowed. On pause, the main camera is rendered once into a texture, and stacked translucent
 * planes show it as a frozen, darkened frame. The play and pause icons swap, and gameManager is
 * told to pause sound. Main builds the texture and planes, and Start hides the overlay.
 */
using UnityEngine;
using System;

[Serializable]
public class uiScenePlay : MonoBehaviour {

	public gameManager gameMgr;
	public playManager playMgr;
	
	public bool prevTutorial;
	public bool prevMagnetDemo;
	public damageTypes prevDamage;

	public GameObject rttPlane;
	public Renderer rttPlaneRend;
	public GameObject textPause;
	public GameObject btnPause;
	public GameObject iconPause;
	public GameObject iconPlay;
	public Camera mainCam;
	public RenderTexture rt;
	int rtCount;
	public GameObject[] rtP;
	
	public uiScenePlay(){
		this.rtCount = 8;
		this.rtP = new GameObject[rtCount];
	}
	/// <summary>
	/// Renders one frame off-screen, then restores a null target so the camera goes back to drawing
	/// to the screen.
	/// </summary>
	public  virtual void rtt () {
		this.mainCam.targetTexture = rt;
		this.mainCam.Render();
		this.mainCam.targetTexture = null;
	}
	public  virtual void setPause() {
		// The call is ignored unless the scene is play with no damage and no tutorial; otherwise
		// the pause state and icons stay as they are.
		if( gameMgr.scene == sceneTypes.play && playMgr.damage == damageTypes.none && !gameMgr.tutorial) {
			if(playMgr.pause) {
				playMgr.pause = false;
				this.rttPlane.active = false;
				this.textPause.active = false;
				gameMgr.SendMessage("soundPause",false);
				this.iconPlay.active = false;
				this.iconPause.active = true;
			} else {
				playMgr.pause = true;
				this.rtt();
				this.rttPlane.active = true;
				this.textPause.active = true;
				gameMgr.SendMessage("soundPause",true);
				this.iconPlay.active = true;
				this.iconPause.active = false;
			}
		}
	}
	public  virtual void Start() {
		this.rttPlane.active = false;
		this.textPause.active = false;
		this.iconPlay.active = false;
	}
	public  virtual void Update() {
		// Acts only when a flag changed since the last frame; if damage changes in the same frame,
		// the damage check below runs last and decides the button.
		if( this.prevTutorial != gameMgr.tutorial || this.prevMagnetDemo != gameMgr.magnetDemo) {
			if( gameMgr.tutorial || gameMgr.magnetDemo) {
				this.btnPause.active = false;
			} else {
				this.btnPause.active = true;
			}
		}
		if( this.prevDamage != playMgr.damage) {
			if(playMgr.damage == damageTypes.none) {
				this.btnPause.active = true;
			} else {
				this.btnPause.active = false;
			}
		}
		this.prevTutorial = gameMgr.tutorial;
		this.prevMagnetDemo = gameMgr.magnetDemo;
		this.prevDamage = playMgr.damage;
	}
	public  virtual void Main() {
		this.gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		this.playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
		
		this.rttPlane = this.transform.FindChild("rttPlane").gameObject;
		this.rttPlaneRend = (Renderer)rttPlane.GetComponent(typeof(Renderer));
		this.textPause = this.transform.FindChild("textPause").gameObject;
		this.btnPause = this.transform.FindChild("btnPause").gameObject;
		this.iconPause = btnPause.transform.FindChild("icon13").gameObject;
		this.iconPlay = btnPause.transform.FindChild("icon1").gameObject;
		this.mainCam = (Camera)GameObject.Find("mainCam").GetComponent(typeof(Camera));
		// A 256x256 colour target with a 16-bit depth buffer, so the frozen frame is shown at this
		// resolution.
		this.rt = new RenderTexture(256, 256, 16, RenderTextureFormat.RGB565);
		this.rttPlaneRend.material.shader = Shader.Find("Custom/unlitColorTransparent");
		this.rttPlaneRend.material.color = new Color(0.250f, 0.250f, 0.250f, 1);
		this.rttPlaneRend.material.mainTexture = this.rt;
		// Makes 8 copies spaced 0.2 apart along local z, with alpha 1/(count+2): 0.5, then 0.33,
		// down to 0.11. Each reads .material and so gets its own colour, and as children they
		// follow rttPlane's active state.
		for(int count=0;count<this.rtCount;count++) {
			if(count == 0) {
				this.rtP[count] = (GameObject)GameObject.Instantiate(this.rttPlane);
			} else {
				this.rtP[count] = (GameObject)GameObject.Instantiate(this.rtP[count-1]);
			}
			this.rtP[count].transform.parent = this.rttPlane.transform;
			this.rtP[count].transform.localEulerAngles = new Vector3(0, 0, 0);
			this.rtP[count].transform.localPosition = new Vector3(0, 0, 0.2f * count);
			this.rtP[count].transform.localScale = new Vector3(1, 1, 1);
			((Renderer)this.rtP[count].GetComponent(typeof(Renderer))).material.color = new Color(0.250f, 0.250f, 0.250f, 1 / (float)(count+2));
		}
	}
}
