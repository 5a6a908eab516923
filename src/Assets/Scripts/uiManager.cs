/*
 * Fits the main camera to a 720×1280 portrait layout and switches scene UI panels. When the screen
 * size changes, resolusionAlign shrinks the camera viewport to keep the base aspect and centres it
 * with bars on the sides or top and bottom. On a scene change, sceneChangeEvent shows the new
 * scene's panels and then hides the old ones. Each panel is driven by SendMessage calls such as
 * "show" and "hide", so the panel scripts do the actual animation. The tutorial and magnet-demo
 * flags on gameManager pick which play overlay appears, and uiOff clears them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class uiManager : MonoBehaviour
{
	public gameManager gameMgr;
	
	public userData ud;
	
	public Vector2 baseResolusion;
	
	public Vector2 realResolusion;
	
	public Camera mainCam;
	
	public Vector2 setViewPos;
	public Vector2 setViewRect;
	
	public GameObject uiSceneIntro;
	public GameObject uiSceneRankingBoard;
	public GameObject uiSceneSelectCat;
	public GameObject uiScenePlay;
	public GameObject uiScenePlayFullScreenControlPlane;
	public GameObject uiSceneTutorial;
	public GameObject uiSceneScore;
	public GameObject uiSceneCoin;
	public GameObject uiSceneSetting;
	
	public GameObject uiNewVersion;
	
	public GameObject uiContinue;
	
	public GameObject uiSelfAd;
	
	public GameObject uiScoreNumber;
	
	public Vector2 prevResolusion;
	
	public uiManager()
	{
		baseResolusion = new Vector2(720, 1280);
		
		setViewPos = new Vector2(0, 0);
		setViewRect = new Vector2(1, 1);
	}
	
	public virtual void resolusionAlign ()
	{
		realResolusion = new Vector2(Screen.width, Screen.height);
		
		// Wider screen: at 1440×1920 (aspect 0.75 against 0.5625) the width is 0.5625/0.75 = 0.75
		// and x is 0.125, so bars appear on both sides.
		if(realResolusion.x / realResolusion.y > baseResolusion.x / baseResolusion.y)
		{
			setViewRect = new Vector2(realResolusion.x * (baseResolusion.x / baseResolusion.y) / (realResolusion.x * (realResolusion.x / realResolusion.y)), 1);
			setViewPos = new Vector2((1 - setViewRect.x) / 2, 0);
		}
		
		// Taller screen: at 1080×2400 (aspect 0.45) the height is 0.45/0.5625 = 0.8 and y is 0.1.
		// At the exact base aspect neither branch runs, and the rect keeps its last values, which
		// start as the full screen.
		if(realResolusion.x / realResolusion.y < baseResolusion.x / baseResolusion.y)
		{
			setViewRect = new Vector2(1, realResolusion.y * (realResolusion.x / realResolusion.y) / (realResolusion.y * (baseResolusion.x / baseResolusion.y)));
			setViewPos = new Vector2(0, (1 - setViewRect.y) / 2);
		}
		
		var rect = mainCam.rect;
		rect.x = setViewPos.x;
		rect.y = setViewPos.y;
		rect.width = setViewRect.x;
		rect.height = setViewRect.y;
		mainCam.rect = rect;
	}
	
	public virtual void Start ()
	{
		// Each panel's hide routine runs at start. Coin has no branch in uiOff.
		uiOff(sceneTypes.intro);
		uiOff(sceneTypes.rankingBoard);
		uiOff(sceneTypes.selectCat);
		uiOff(sceneTypes.play);
		uiOff(sceneTypes.score);
		uiOff(sceneTypes.coin);
		uiOff(sceneTypes.setting);
	}
	
	public virtual void sceneChangeEvent (sceneTypes scene, sceneTypes prevScene)
	{
		// The new scene is shown before the old one is hidden, so both run their transitions in
		// the same frame.
		uiOn(scene);
		uiOff(prevScene);
	}
	
	public virtual void uiOn (sceneTypes scene)
	{
		if(scene == sceneTypes.intro)
		{
			// Panels are activated before being messaged, and the coin panel is kept active even
			// where it is told to hide.
			uiSceneIntro.active = true;
			uiSceneIntro.SendMessage("show");
			uiSceneCoin.active = true;
			uiSceneCoin.SendMessage("hide");
		}
		else if(scene == sceneTypes.selectCat)
		{
			uiSceneSelectCat.active = true;
			uiSceneSelectCat.SendMessage("show");
			uiSceneCoin.active = true;
			uiSceneCoin.SendMessage("show");
			uiSceneCoin.SendMessage("coinTop");
			uiSceneSelectCat.SendMessage("alignSelectCat");
		}
		else if(scene == sceneTypes.play)
		{
			uiScenePlay.active = true;
			uiScenePlay.SendMessage("show");
			
			// The tutorial takes precedence over the magnet demo. The full-screen control plane
			// appears only when neither is pending.
			if(gameMgr.tutorial)
			{
				uiSceneTutorial.active = true;
				uiSceneTutorial.SendMessage("showPurchaseMagnetWindow", false);
				uiSceneTutorial.SendMessage("show");
				uiSceneTutorial.SendMessage("subBoxText", 0);
			}
			else
			{
				if(gameMgr.magnetDemo)
				{
					uiSceneTutorial.active = true;
					uiSceneTutorial.SendMessage("showPurchaseMagnetWindow", true);
					uiSceneTutorial.SendMessage("show");
					uiSceneTutorial.SendMessage("subBoxText", 0);
					gameMgr.SendMessage("magnetAdIsReady");
				}
				else
				{
					uiScenePlayFullScreenControlPlane.active = true;
				}
			}
			
			uiSceneCoin.active = true;
			uiSceneCoin.SendMessage("show");
			uiSceneCoin.SendMessage("coinBottom");
		}
		else if(scene == sceneTypes.score)
		{
			uiSceneScore.active = true;
			uiSceneScore.SendMessage("show");
			uiSceneCoin.active = true;
			uiSceneCoin.SendMessage("show");
			uiSceneCoin.SendMessage("coinTop");
			gameMgr.SendMessage("adIsReady");
			// Uses the flag stored by showNewRecord, so that must be called before switching to
			// the score scene.
			uiSceneScore.SendMessage("showNewRecord", newRecord);
		}
		else if(scene == sceneTypes.setting)
		{
			uiSceneSetting.active = true;
			uiSceneSetting.SendMessage("show");
		}
		
		// Every scene, including ones without a branch above, is passed to the score number for
		// alignment.
		uiScoreNumber.SendMessage("alignScene", scene);
	}
	
	public virtual void uiOff (sceneTypes scene)
	{
		if(scene == sceneTypes.intro)
		{
			uiSceneIntro.active = true;
			uiSceneIntro.SendMessage("hide");
		}
		else if(scene == sceneTypes.selectCat)
		{
			uiSceneSelectCat.active = true;
			uiSceneSelectCat.SendMessage("hide");
		}
		else if(scene == sceneTypes.play)
		{
			uiScenePlay.active = true;
			uiScenePlay.SendMessage("hide");
			
			// The flags are checked in the same order as in uiOn, so the panel that was shown is
			// the one hidden. Clearing the flag makes the tutorial or demo appear for only one
			// play.
			if(gameMgr.tutorial)
			{
				uiSceneTutorial.active = true;
				uiSceneTutorial.SendMessage("hide");
				gameMgr.tutorial = false;
			}
			else
			{
				if(gameMgr.magnetDemo)
				{
					uiSceneTutorial.active = true;
					uiSceneTutorial.SendMessage("hide");
					gameMgr.magnetDemo = false;
				}
				else
				{
					// Unlike the other panels, the control plane is switched off directly instead
					// of messaged.
					uiScenePlayFullScreenControlPlane.active = false;
				}
			}
		}
		else if(scene == sceneTypes.score)
		{
			uiSceneScore.active = true;
			uiSceneScore.SendMessage("hide");
		}
		else if(scene == sceneTypes.setting)
		{
			uiSceneSetting.active = true;
			uiSceneSetting.SendMessage("hide");
		}
	}
	
	bool newRecord;
	
	public virtual void showNewRecord (bool b)
	{
		newRecord = b;
	}
	
	public virtual void activeAdBtn (bool b)
	{
		uiSceneScore.SendMessage("activeAdBtn", b);
	}
	
	public virtual void activeMagnetAdBtn (bool b)
	{
		if(b)
		{
			// A request to show the button is turned into a hide once the user has already watched
			// the magnet ad.
			if(ud.magnetAdWatched)
			{
				b = false;
			}
			
			Debug.Log("이미 광고봄");
		}
		
		uiSceneTutorial.SendMessage("activeMagnetAdBtn", b);
	}
	
	public virtual void rewardCoin ()
	{
		uiSceneScore.SendMessage("rewardCoin");
	}
	
	public virtual void closeMagnetWindow ()
	{
		uiSceneTutorial.active = true;
		uiSceneTutorial.SendMessage("closePurchaseMagnetWindow");
	}
	
	public virtual void newVersion ()
	{
		uiNewVersion.active = true;
		uiNewVersion.SendMessage("show");
	}
	
	public virtual void newVersionHide ()
	{
		uiNewVersion.active = true;
		uiNewVersion.SendMessage("hide");
	}
	
	public virtual void uiContinueShow ()
	{
		uiContinue.active = true;
		uiContinue.SendMessage("show");
	}
	
	public virtual void uiContinueHide ()
	{
		uiContinue.active = true;
		uiContinue.SendMessage("hide");
	}
	
	/// <summary>
	/// A coroutine, so it runs only when started with StartCoroutine. It downloads an image and, on
	/// success, shows it on the selfAd object. The request is disposed of on both the error and the
	/// success path.
	/// </summary>
	public virtual IEnumerator setSelfAd (string imgUrl)
	{
		var www = new WWW(imgUrl);
		
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		else
		{
			uiSelfAd.active = true;
			((Renderer)uiSelfAd.GetComponent(typeof(Renderer))).material.mainTexture = www.texture;
		}
		www.Dispose();
	}
	
	public virtual void Update ()
	{
		// prevResolusion starts at (0,0), so the first frame always aligns the camera.
		if(prevResolusion != new Vector2(Screen.width, Screen.height))
		{
			resolusionAlign();
		}
		
		prevResolusion = new Vector2(Screen.width, Screen.height);
	}
	
	public virtual void Main ()
	{
		gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		ud = (userData)gameMgr.gameObject.GetComponent("userData");
		mainCam = GameObject.Find("mainCam").GetComponent<Camera>();
		uiSceneIntro = GameObject.Find("uiSceneIntro");
		uiScenePlay = GameObject.Find("uiScenePlay");
		uiScenePlayFullScreenControlPlane = GameObject.Find("uiScenePlayFullScreenControlPlane");
		uiSceneTutorial = GameObject.Find("uiSceneTutorial");
		uiSceneScore = GameObject.Find("uiSceneScore");
		uiScoreNumber = GameObject.Find("uiScoreNumber");
		uiSceneSelectCat = GameObject.Find("uiSceneSelectCat");
		uiSceneSetting = GameObject.Find("uiSceneSetting");
		uiSceneCoin = GameObject.Find("uiSceneCoin");
		uiNewVersion = GameObject.Find("uiNewVersion");
		uiContinue = GameObject.Find("uiContinue");
		// selfAd stays hidden until setSelfAd has loaded an image into it.
		uiSelfAd = GameObject.Find("selfAd");
		uiSelfAd.active = false;
	}
}
