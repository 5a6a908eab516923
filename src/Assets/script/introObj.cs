/*
 * Plays the title intro once as a coroutine. It runs the "intro" animation, then after 2.8 s
 * shifts objMat's texture and hides the title. After 3 s more it sends the camera pivot to a fixed
 * opening pose over 1 s and starts the cat's run animation. It then sets gameMgr.scene to intro
 * and disables its own GameObject 0.8 s later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class introObj : MonoBehaviour {
	public gameManager gameMgr;
	public playManager playMgr;
	public Material objMat;
	public Renderer titleRend;
	public targetAni targetAniScript;
	
	public IEnumerator Start () {
		//title
		((Animation)GetComponent(typeof(Animation))).Play("intro");
		yield return new WaitForSeconds(2.8f);
		objMat.mainTextureOffset=new Vector2(0,-0.5f);
		titleRend.enabled=false;
		yield return new WaitForSeconds(3.0f);
		//opening scene
		targetAniScript.ani(new Vector3(0.7f,-6.0f,-5.16f),new Vector3(-20,0,0),new Vector3(1,1,1),1f);
		playMgr.catMgr.aniPlay("openingLoop");
		playMgr.catMgr.aniCrossFade("run",0.1f);
		yield return new WaitForSeconds(0.2f);
		gameMgr.scene=sceneTypes.intro;
		yield return new WaitForSeconds(0.8f);
		gameObject.SetActive(false);
	}//fun Start()
	public void Update () {}
	public void Main () {
		gameMgr=(gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		playMgr=(playManager)GameObject.Find("playManager").GetComponent("playManager");
		objMat=((Renderer)GameObject.Find("Cylinder007").GetComponent(typeof(Renderer))).material;
		titleRend=(Renderer)GameObject.Find("Plane009").GetComponent(typeof(Renderer));
		targetAniScript=(targetAni)GetComponent(typeof(targetAni));
	}
}
