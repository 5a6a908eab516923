/*
 * Drives the tutorial overlay. Main finds the managers and child objects, then calls alignCalc to
 * fit the overlay to the camera view. subBoxText shows localized hint text. show, hide and
 * playerTurnHide animate the camera field of view through targetFov. After hide clears visible,
 * Update deactivates the object once that animation reports aniEnd. tutorialEnd is a coroutine
 * that shows the closing hint, clears it, picks the next scene from gameMgr.firstPlay and resets
 * the play map to stage 0. closePurchaseMagnetWindow does the same reset without the delay.
 */
using System;
using UnityEngine;

[Serializable]
public class uiSceneTutorial : MonoBehaviour
{
    public gameManager gameMgr;

    public playManager playMgr;

    private textLoader tLoader;

    public uiManager uiMgr;

    public Camera mainCam;

    public targetFov targetFovScript;

    public float depth = 2;

    public Vector3 mainCamLT;

    public Vector3 mainCamRT;

    public Vector3 mainCamRB;

    public Vector3 uiScale;

    public bool visible;

    public uiSprite subBox;

    public GameObject purchaseMagnetWindow;

    public GameObject adTab;

    public virtual void showPurchaseMagnetWindow(bool b)
    {
        purchaseMagnetWindow.active = b;
    }

    public virtual void closePurchaseMagnetWindow()
    {
        purchaseMagnetWindow.active = false;
        // Leaving the purchase window goes straight to cat selection and restarts the run from
        // distance 0 and stage 0.
        gameMgr.scene = sceneTypes.selectCat;
        playMgr.currentDistance = 0;
        playMgr.resetMap(0f);
        playMgr.setStage(0);
    }

    public virtual void activeMagnetAdBtn(bool b)
    {
        adTab.active = b;
    }

    public virtual void subBoxText(int i)
    {
        // Hint index i reads text row i + 4, so subBoxText(5) reads row 9. Index 0 still writes
        // row 4 into the box but then hides it.
        string s = tLoader.getText(csvTypes.text, i + 4);
        subBox.uiText.text = s;
        subBox.uiText.tm.text = s;
        if (i != 0)
        {
            subBox.gameObject.active = true;
            // Index 5 is the closing hint shown by tutorialEnd, so showing it also sends
            // unlockAchievement to the game manager object.
            if (i == 5)
            {
                gameMgr.gameObject.SendMessage("unlockAchievement", "ACHIEVEMENT_ID_PLACEHOLDER");
            }
        }
        else
        {
            subBox.gameObject.active = false;
        }
    }

    public virtual System.Collections.IEnumerator tutorialEnd()
    {
        // The waits give the player 3 seconds before the closing hint and 3.5 seconds to read it.
        yield return new WaitForSeconds(3);
        subBoxText(5);
        yield return new WaitForSeconds(3.5f);
        subBoxText(0);
        // When firstPlay is set, the game goes to cat selection and the flag is cleared so later
        // runs return to the intro instead.
        if (!gameMgr.firstPlay)
        {
            gameMgr.scene = sceneTypes.intro;
        }
        else
        {
            gameMgr.scene = sceneTypes.selectCat;
            gameMgr.firstPlay = false;
        }
        playMgr.currentDistance = 0;
        playMgr.resetMap(0f);
        playMgr.setStage(0);
    }

    public virtual void alignCalc()
    {
        // Projects the screen points (0,0), (width,0) and (width,height) at distance depth into
        // world space. The distances between them give the width and height of the view at that
        // depth.
        mainCamLT = mainCam.ScreenToWorldPoint(new Vector3(0, 0, depth));
        mainCamRT = mainCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, depth));
        mainCamRB = mainCam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, depth));
        uiScale = new Vector3(Vector3.Distance(mainCamLT, mainCamRT), Vector3.Distance(mainCamRT, mainCamRB), 1);
        float scale;
        Vector3 angles = transform.localEulerAngles;
        angles.y = 180;
        transform.localEulerAngles = angles;
        Vector3 pos = transform.localPosition;
        pos.z = depth;
        transform.localPosition = pos;
        // Scale follows the visible world height over the UI base resolution height, times 100.
        // For example, a visible height of 2 with a base height of 1280 gives 0.15625.
        scale = uiScale.y / uiMgr.baseResolusion.y * 100;
        transform.localScale = new Vector3(scale, scale, scale);
        visible = false;
    }

    public virtual void show()
    {
        // The guard stops a repeated call from restarting the field of view animation.
        if (visible) return;
        visible = true;
        targetFovScript.fovAni(68f, 1f);
    }

    public virtual void hide()
    {
        if (!visible) return;
        visible = false;
        targetFovScript.fovAni(55f, 1f);
    }

    public virtual void playerTurnHide(bool b)
    {
        if (b)
        {
            targetFovScript.fovAni(55f, 0.25f);
            uiMgr.uiScenePlayFullScreenControlPlane.active = true;
        }
        else
        {
            // Leaving the turn state restores the 68 degree view over 0.5 seconds and turns off
            // the full-screen control plane.
            targetFovScript.fovAni(68f, 0.5f);
            uiMgr.uiScenePlayFullScreenControlPlane.active = false;
        }
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Deactivation waits for the hide animation to finish, so hide lets the 55 degree zoom
        // play out before the object disappears.
        if (!visible) if (targetFovScript.aniEnd) gameObject.active = false;
    }

    public virtual void Main()
    {
        // Objects named gameManager, playManager, uiManager and mainCam, and children subBox0,
        // purchaseMagnetWindow and adTab, must exist for these lookups.
        gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
        playMgr = (playManager)GameObject.Find("playManager").GetComponent("playManager");
        tLoader = (textLoader)gameMgr.gameObject.GetComponent("textLoader");
        uiMgr = (uiManager)GameObject.Find("uiManager").GetComponent("uiManager");
        mainCam = (Camera)GameObject.Find("mainCam").GetComponent(typeof(Camera));
        targetFovScript = (targetFov)gameObject.GetComponent(typeof(targetFov));
        subBox = (uiSprite)transform.FindChild("subBox0").GetComponent(typeof(uiSprite));
        purchaseMagnetWindow = transform.FindChild("purchaseMagnetWindow").gameObject;
        adTab = purchaseMagnetWindow.transform.FindChild("adTab").gameObject;
        // alignCalc runs last because it reads mainCam, uiMgr and transform, which are set above.
        alignCalc();
    }
}
