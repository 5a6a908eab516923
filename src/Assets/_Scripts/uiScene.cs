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
		float num;
		Vector3 localEulerAngles;
		localEulerAngles = transform.localEulerAngles;
		localEulerAngles.y = 180;
		transform.localEulerAngles = localEulerAngles;
		localEulerAngles = transform.localPosition;
		localEulerAngles.z = this.depth;
		transform.localPosition = localEulerAngles;
		num = ((this.uiScale.y / this.uiMgr.baseResolusion.y) * 100.0f);
		this.transform.localScale = new Vector3(num, num, num);
		if (!this.visible)
		{
			if (!this.yAni)
			{
				localEulerAngles = transform.localPosition;
				localEulerAngles.x = (this.uiMgr.baseResolusion.x * this.transform.localScale.x) / 100;
				transform.localPosition = localEulerAngles;
			}
			else
			{
				localEulerAngles = transform.localPosition;
				localEulerAngles.y = -(this.uiMgr.baseResolusion.y * this.transform.localScale.y) / 100;
				transform.localPosition = localEulerAngles;
			}
		}
		return;
	}
	
	public  virtual void show() {
		if( !visible ) {
			visible = true;
			targetAniScript.ani(new Vector3(0, 0,  transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
		};
	}
	public  virtual void hide() {
		if( true == visible ) {
			visible = false;
			if( !yAni)
				targetAniScript.ani(new Vector3(-uiMgr.baseResolusion.x * transform.localScale.x / 100, transform.localPosition.y, transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
			else
				targetAniScript.ani(new Vector3(transform.localPosition.x, -uiMgr.baseResolusion.y * transform.localScale.y / 100, transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
		};
	}
	public  virtual void Start() {
	}
	public  virtual void Update() {
		if(!visible && targetAniScript.aniEnd) {
			float num;
			Vector3 localPosition;
			if(!yAni) {
				num = uiMgr.baseResolusion.x * transform.localScale.x / 100;
				localPosition = transform.localPosition;
				localPosition.x = num;
				transform.localPosition = localPosition;
			} else {
				num = -uiMgr.baseResolusion.y * transform.localScale.y / 100;
				localPosition = transform.localPosition;
				localPosition.y = num;
				transform.localPosition = localPosition;
			}
			transform.gameObject.active = false;
		}
	}
	public  virtual void Main() {
		this.uiMgr = (uiManager)GameObject.Find("uiManager").GetComponent("uiManager");
		this.mainCam = (Camera)GameObject.Find("mainCam").GetComponent(typeof(Camera));
		this.targetAniScript = (targetAni)this.gameObject.GetComponent(typeof(targetAni));
		alignCalc();
	}
}
