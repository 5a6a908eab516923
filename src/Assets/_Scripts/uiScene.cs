/*
 * Places a full-screen UI panel at a fixed distance in front of the main camera and slides it on
 * and off screen through a targetAni component. Main fetches the managers and calls alignCalc.
 * show and hide only start animations. Update completes a hide by snapping the panel to its parked
 * spot and deactivating it.
 */
using UnityEngine;
using System;

[Serializable]
public class uiScene : MonoBehaviour {
	public uiManager uiMgr;
	public Camera mainCam;
	
	public targetAni targetAniScript;
	
	public float depth;
	
	public Vector3 mainCamLT;
	public Vector3 mainCamRT;
	public Vector3 mainCamRB;
	public Vector3 uiScale;
	
	public bool visible;
	public bool yAni;
	
	public uiScene(){
		this.depth = 2;
	}
	public  virtual void alignCalc()
	{
		this.mainCamLT = this.mainCam.ScreenToWorldPoint(new Vector3(0, 0, this.depth));
		this.mainCamRT = this.mainCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, this.depth));
		this.mainCamRB = this.mainCam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, this.depth));
		this.uiScale = new Vector3(Vector3.Distance(this.mainCamLT, this.mainCamRT), Vector3.Distance(this.mainCamRT, this.mainCamRB), 1);
		float scale;
		Vector3 localEulerAngles;
		Vector3 localPosition;
		localEulerAngles = transform.localEulerAngles;
		localEulerAngles.y = 180;
		transform.localEulerAngles = localEulerAngles;
		localPosition = transform.localPosition;
		localPosition.z = this.depth;
		transform.localPosition = localPosition;
		// At scale 1, 100 design pixels make one world unit, so the design height fills the
		// visible height; e.g. a visible height of 2 and a baseResolusion.y of 800 give scale
		// 0.25.
		scale = this.uiScale.y / this.uiMgr.baseResolusion.y * 100.0f;
		this.transform.localScale = new Vector3(scale, scale, scale);
		// A hidden panel is parked one panel width to the right, or one height below if yAni is
		// set; a baseResolusion.x of 480 at scale 0.25 gives x = 1.2.
		if (!this.visible)
		{
			if (!this.yAni)
			{
				localPosition = transform.localPosition;
				localPosition.x = this.uiMgr.baseResolusion.x * this.transform.localScale.x / 100;
				transform.localPosition = localPosition;
			}
			else
			{
				localPosition = transform.localPosition;
				localPosition.y = -(this.uiMgr.baseResolusion.y * this.transform.localScale.y) / 100;
				transform.localPosition = localPosition;
			}
		}
	}
	
	public  virtual void show() {
		if( !visible ) {
			visible = true;
			targetAniScript.ani(new Vector3(0, 0,  transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
		}
	}
	public  virtual void hide() {
		if( visible ) {
			visible = false;
			// The panel leaves to the left, opposite its parking spot, so Update can later snap it
			// to the right and the next show slides it in from there.
			if( !yAni)
				targetAniScript.ani(new Vector3(-uiMgr.baseResolusion.x * transform.localScale.x / 100, transform.localPosition.y, transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
			else
				targetAniScript.ani(new Vector3(transform.localPosition.x, -uiMgr.baseResolusion.y * transform.localScale.y / 100, transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
		}
	}
	public  virtual void Start() {
	}
	public  virtual void Update() {
		if(!visible && targetAniScript.aniEnd) {
			Vector3 localPosition;
			if(!yAni) {
				localPosition = transform.localPosition;
				localPosition.x = uiMgr.baseResolusion.x * transform.localScale.x / 100;
				transform.localPosition = localPosition;
			} else {
				localPosition = transform.localPosition;
				localPosition.y = -uiMgr.baseResolusion.y * transform.localScale.y / 100;
				transform.localPosition = localPosition;
			}
			transform.gameObject.active = false;
		}
	}
	/// <summary>
	/// Must run before the other methods, which all use uiMgr, mainCam or targetAniScript.
	/// </summary>
	public  virtual void Main() {
		this.uiMgr = (uiManager)GameObject.Find("uiManager").GetComponent("uiManager");
		this.mainCam = (Camera)GameObject.Find("mainCam").GetComponent(typeof(Camera));
		this.targetAniScript = (targetAni)this.gameObject.GetComponent(typeof(targetAni));
		alignCalc();
	}
}
