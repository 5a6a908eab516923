/*
 * Moves the coin panel between two positions through the targetAni on the same object, keeping its
 * angle and scale. Each move takes 0.5 seconds.
 */
using UnityEngine;

[System.Serializable]
public class uiCoin : MonoBehaviour
{
	public uiManager uiMgr;
	
	public targetAni targetAniScript;
	
	public virtual void coinTop ()
	{
		targetAniScript.ani (new Vector3(0, 0, transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
	}
	
	public virtual void coinBottom ()
	{
		// With a base height of 1280 and y scale 1, the target y is -12.8 + 0.22 = -12.58.
		targetAniScript.ani (new Vector3(0, - uiMgr.baseResolusion.y * transform.localScale.y / 100 + 0.22f, transform.localPosition.z), transform.localEulerAngles, transform.localScale, 0.5f);
	}
	
	public virtual void Main ()
	{
		uiMgr = (uiManager)GameObject.Find("uiManager").GetComponent("uiManager");
		
		targetAniScript = (targetAni)gameObject.GetComponent(typeof(targetAni));
	}
}
