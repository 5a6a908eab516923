/*
 * Drives the game's scene flow. Each frame Update compares scene with prevScene. On a change it
 * calls sceneEvent, which moves the camera pivot to that scene's stored transform through
 * targetAni and resets or scores the run via playManager. sceneEvent also saves, loads and toggles
 * banners through SendMessage, then tells uiManager. Other code switches scenes only by writing
 * scene (directly or via setScene), and the Escape key works the same way, so every switch takes
 * effect on the next frame.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class gameManager : MonoBehaviour {
	public gameManager gameMgr;
	public playManager playMgr;
	public uiManager uiMgr;
	public userData ud;
	public targetAni mainCamTargetAniScript;
	public targetFov mainCamTargetFovScript;
	public sceneTypes scene;
	public sceneTypes prevScene;
	Transform tempTransform;
	public Transform mainCamTransform;
	public mainCamTransformData mainCamTransforms;
	public bool tutorial;
	public bool magnetDemo;
	public TextMesh debugTm;
	public bool firstPlay;
	public int interstitialADCount;
	
	/// <summary>
	/// Finds the managers and camera scripts by GameObject name, so those objects must exist when
	/// this runs.
	/// </summary>
	public void Awake () {
		gameMgr=(gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		playMgr=(playManager)GameObject.Find("playManager").GetComponent("playManager");
		uiMgr=(uiManager)GameObject.Find("uiManager").GetComponent("uiManager");
		ud=(userData)gameObject.GetComponent("userData");
		mainCamTargetAniScript=(targetAni)GameObject.Find("mainCamPivot").GetComponent(typeof(targetAni));
		mainCamTargetFovScript=(targetFov)GameObject.Find("mainCam").GetComponent(typeof(targetFov));
	}//fun Awake()
//보상 지급=========================================================================
	public void rewardCoin() {
		ud.coin+=2500;
		uiMgr.SendMessage("rewardCoin");
	}//fun rewardCoin()
	public void rewardMagnet() {
		// hasMagnet 1 is a single-use magnet consumed in the score scene; -1 from
		// activeInfinityMagnet is never consumed there, and 0 means none.
		ud.hasMagnet=1;
		ud.magnetAdWatched=true;
		uiMgr.SendMessage("closeMagnetWindow");
	}//fun rewardMagnet()
	public void activeInfinityMagnet() {
		debugTm.text=debugTm.text+"\n무제한 자석 활성.";
		ud.hasMagnet=-1;
	}//fun activeInfinityMagnet()
	public void newVersion() {
		uiMgr.SendMessage("newVersion");
	}//fun newVersion()
	public void setSelfAd(string imgUrl) {
		uiMgr.SendMessage("setSelfAd",imgUrl);
	}
	public void goPlayStore() {Application.OpenURL("https://play.google.com/store/apps/details?id=com.SolbeVel.TheLastBanacat");}
	public void goFacebook() {Application.OpenURL("https://social.example/gamepage");}
//씬 이벤트=========================================================================
	public void sceneEvent() {
		switch (scene) {
		case sceneTypes.opening:
			tempTransform=mainCamTransforms.opening;
			// A 0.01 duration makes the opening camera move almost instant, and saved data is
			// loaded before login.
			mainCamTargetAniScript.ani(tempTransform.localPosition,tempTransform.localEulerAngles,transform.localScale,0.01f);
			//
			gameObject.SendMessage("loadPlayerPrefs");
			gameObject.SendMessage("login");
			break;
		case sceneTypes.intro:
			tempTransform=mainCamTransforms.intro;
			mainCamTargetAniScript.ani(tempTransform.localPosition,tempTransform.localEulerAngles,transform.localScale,1);
			playMgr.currentDistance=0;
			playMgr.resetMap(0);
			playMgr.setStage(0);
			if(prevScene==sceneTypes.selectCat) uiMgr.uiSceneSelectCat.SendMessage("alignSelectCat");//베너광고때문에 추가된 코드
			gameObject.SendMessage("bannerHide");
			break;
		case sceneTypes.rankingBoard:
			tempTransform=mainCamTransforms.rankingBoard;
			mainCamTargetAniScript.ani(tempTransform.localPosition,tempTransform.localEulerAngles,transform.localScale,1);
			break;
		case sceneTypes.selectCat:
			tempTransform=mainCamTransforms.selectCat;
			mainCamTargetAniScript.ani(tempTransform.localPosition,tempTransform.localEulerAngles,transform.localScale,1);
			playMgr.currentDistance=0;
			gameObject.SendMessage("bannerShow");
			break;
		case sceneTypes.play:
			// Tutorial and magnet demo start at distance 0 on one map offset, while normal play
			// keeps catDistance and uses another. debugTm is cleared and progress saved at each
			// run start.
			playMgr.currentDistance=playMgr.catDistance;
			if(tutorial) {
				playMgr.resetMap(-65);
				playMgr.tutorialPlayerTurn=0;
				playMgr.currentDistance=0;
			} else if (magnetDemo) {
				playMgr.resetMap(-65);
				playMgr.currentDistance=0;
			} else playMgr.resetMap(-45);
			playMgr.setStage(0);
			debugTm.text=string.Empty;
			gameObject.SendMessage("savePlayerPrefs");
			gameObject.SendMessage("bannerHide");
			break;
		case sceneTypes.score:
			tempTransform=mainCamTransforms.score;
			mainCamTargetAniScript.ani(tempTransform.localPosition,tempTransform.localEulerAngles,transform.localScale,1);
			// Score is distance*10: distance 150 against a best of 1200 gives 1500, which is
			// stored, posted and shown as a new record.
			if(playMgr.currentDistance*10>ud.score) {
				ud.score=UnityBuiltins.parseInt(playMgr.currentDistance*10);
				debugTm.text=debugTm.text+"\nGPG 점수전송.";
				gameObject.SendMessage("postScore",ud.score);				
				uiMgr.SendMessage("showNewRecord",true);
			} else uiMgr.SendMessage("showNewRecord",false);
			
			// Only a used single-use magnet is removed; an unlimited one (-1) stays.
			if(ud.magnet && ud.hasMagnet==1) {
				ud.hasMagnet=0;
				ud.magnet=false;
			}
			
			gameObject.SendMessage("savePlayerPrefs");
			gameObject.SendMessage("bannerShow");
			break;
		case sceneTypes.setting:
			tempTransform=mainCamTransforms.setting;
			mainCamTargetAniScript.ani(tempTransform.localPosition,tempTransform.localEulerAngles,transform.localScale,1);
			break;
		}//switch
		// Runs for every scene, including ones with no case above.
		uiMgr.sceneChangeEvent(scene,prevScene);
	}//fun sceneEvent()
	public void setScene(sceneTypes s) {
		scene=s;
		// On a first play, choosing selectCat goes straight into the tutorial run.
		if(scene==sceneTypes.selectCat && firstPlay) setSceneTutorial();
	}
	public void setSceneTutorial() {
		tutorial=true;
		scene=sceneTypes.play;
	}
	public void Start () {
		debugTm.text=debugTm.text+"\n\nApplication.version : "+Application.version;
		// Seeding prevScene with play makes the first Update run sceneEvent for the starting
		// scene, unless that scene is play.
		prevScene=sceneTypes.play;
		mainCamTransform=GameObject.Find("mainCamTransformObj").transform;
		mainCamTransforms=new mainCamTransformData();
		mainCamTransforms.opening=mainCamTransform.Find("openingCamTransform");
		mainCamTransforms.intro=mainCamTransform.Find("introCamTransform");
		mainCamTransforms.rankingBoard=mainCamTransform.Find("rankingBoardCamTransform");
		mainCamTransforms.selectCat=mainCamTransform.Find("selectCatCamTransform");
		mainCamTransforms.score=mainCamTransform.Find("scoreCamTransform");
		mainCamTransforms.setting=mainCamTransform.Find("settingCamTransform");
	}//fun Start()
	
	public void Update () {
		// prevScene is updated only after sceneEvent, so uiMgr receives both the new and the
		// previous scene.
		if(prevScene!=scene) sceneEvent();
		prevScene=scene;
		
		if(Input.GetKeyUp(KeyCode.Escape)) {
			switch (scene) {
			case sceneTypes.intro:
				Application.Quit();
				break;
			case sceneTypes.selectCat:
				scene=sceneTypes.intro;
				break;
			case sceneTypes.play:
				// Escape leaves a run only in a tutorial replayed after the first play; normal
				// runs ignore it.
				if(tutorial && !firstPlay) scene=sceneTypes.intro;
				break;
			case sceneTypes.score:	
				scene=sceneTypes.intro;
				break;
			case sceneTypes.setting:
				// Settings are saved before leaving the setting scene.
				gameObject.SendMessage("savePlayerPrefs");
				scene=sceneTypes.intro;
				break;
			}//switch
		}
	}//fun Update() 

	public void Main () {}
}
