/*
 * Turns a swipe on a screen-filling plane into a tile command for the play manager. alignCalc
 * sizes the plane to the camera's view at depth 3. OnMouseDown stores the press point, and
 * OnMouseUp takes the drag vector, picks its dominant direction and calls playerCreateTile. In the
 * tutorial it accepts only the tile the tutorial asks for, then advances the tutorial.
 */
using UnityEngine;
using System;

[Serializable]
public class uiScenePlayFullScreenControlPlane : MonoBehaviour {
	public gameManager gameMgr;
	
	public uiManager uiMgr;
	public Camera mainCam;
	public float depth;
	
	public Vector3 mainCamLT;
	public Vector3 mainCamRT;
	public Vector3 mainCamRB;
	public Vector3 uiScale;
	
	public playManager playMgr;
	public Vector2 startPos;
	public Vector2 endPos;
	public Vector2 resultPos;
	public float sensitivity;
	
	public float[] directionPowers;
	
	public uiScenePlayFullScreenControlPlane(){
		this.depth = 3;
		this.sensitivity = 0.1f;
		this.directionPowers = new float[4];
	}
	public  virtual void alignCalc()
	{
		Vector3 localEulerAngles;
		Vector3 localPosition;
		this.mainCamLT = this.mainCam.ScreenToWorldPoint(new Vector3(0, 0, this.depth));
		this.mainCamRT = this.mainCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, this.depth));
		this.mainCamRB = this.mainCam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, this.depth));
		this.uiScale = new Vector3(Vector3.Distance(this.mainCamLT, this.mainCamRT), Vector3.Distance(this.mainCamRT, this.mainCamRB), 1);
		localEulerAngles = transform.localEulerAngles;
		localEulerAngles.y = 180;
		transform.localEulerAngles = localEulerAngles;
		localPosition = transform.localPosition;
		localPosition.z = this.depth;
		transform.localPosition = localPosition;
		this.transform.localScale = this.uiScale;
	}
	public  virtual void OnMouseDown () {
		this.startPos.x = Input.mousePosition.x;
		this.startPos.y = Input.mousePosition.y;
	}
	public  virtual void OnMouseUp () {
		this.endPos.x = Input.mousePosition.x;
		this.endPos.y = Input.mousePosition.y;
		this.resultPos = this.endPos - this.startPos;
		for(int index=0; index<this.directionPowers.Length; index++) this.directionPowers[index] = 0;
		// Each axis needs a drag longer than Screen.width * sensitivity, on y as well as x; with a
		// width of 1000 that is 100 pixels.
		if(this.resultPos.x > Screen.width * sensitivity) this.directionPowers[0] = this.resultPos.x;
		if(this.resultPos.x < -Screen.width * sensitivity) this.directionPowers[1] = Mathf.Abs(this.resultPos.x);
		if(this.resultPos.y > Screen.width * sensitivity) this.directionPowers[2] = this.resultPos.y;
		if(this.resultPos.y < -Screen.width * sensitivity) this.directionPowers[3] = Mathf.Abs(this.resultPos.y);
		// Later checks overwrite earlier ones, so ties go to the later index: a drag of (+300,
		// -150) gives left, while (+200, +200) gives jump. With no qualifying drag all powers are
		// 0, and the threshold test below rejects it.
		float maxPowers = Mathf.Max(this.directionPowers);
		tileTypes player_tileType = tileTypes.none;
		if(this.directionPowers[0] == maxPowers) player_tileType = tileTypes.left;
		if(this.directionPowers[1] == maxPowers) player_tileType = tileTypes.right;
		if(this.directionPowers[2] == maxPowers) player_tileType = tileTypes.jump;
		if(this.directionPowers[3] == maxPowers) player_tileType = tileTypes.center;
		if(player_tileType != tileTypes.none && maxPowers > Screen.width * sensitivity)
		{
			if(!this.gameMgr.tutorial)
			{
				this.playMgr.playerCreateTile((int)player_tileType);
			}
			else
			{
				// Any other tile is dropped. The right one clears the request, restores speed and
				// resets tutorialPlayerTurn, and a jump also ends the tutorial.
				if(this.playMgr.tutorialPlayerNeedTile == player_tileType) {
					this.playMgr.playerCreateTile((int)player_tileType);
					this.playMgr.uiSceneTutorial.SendMessage("playerTurnHide", false);
					this.playMgr.uiSceneTutorial.SendMessage("subBoxText", 0);
					this.playMgr.tutorialPlayerNeedTile = tileTypes.none;
					this.playMgr.speed = this.playMgr.resetSpeed;
					this.playMgr.tutorialPlayerTurn = 0;
					if(player_tileType == tileTypes.jump)
						this.playMgr.uiSceneTutorial.SendMessage("tutorialEnd");
				}
			}
		}
	}
	public  virtual void Main () {
		this.gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		this.uiMgr = (uiManager)GameObject.Find("uiManager").GetComponent("uiManager");
		this.mainCam = (Camera)GameObject.Find("mainCam").GetComponent(typeof(Camera));
		alignCalc();
		// playMgr is fetched after alignCalc, but it is needed only once OnMouseUp runs.
		this.playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
	}
}
