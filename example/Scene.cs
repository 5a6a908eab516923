/*
 * Builds in code the scene objects, screens and prefabs that the game's scripts find by name, and
 * gives them the values the game expects. The helpers build on each other. Obj makes a named
 * object with components under a parent. Model adds a renderer with its own material. Label adds a
 * uiSprite with the shared font and an optional text-db id, and Button adds a collider plus the
 * receiver, method name and int value that the uiSprite stores. Prefab registers an object with
 * Resources under "Prefabs/", which takes it out of the scene, and Build runs its steps in an
 * order that later steps depend on.
 */
using System;
using UnityEngine;

// The host's part of Unity: the scene and the prefabs that the game's scripts find by name, with
// the values the editor gave them. Models, textures and sounds are blank placeholders.
public static class Scene
{
	/// <summary>
	/// Set at the start of Build. Every Label reads it, and the lcd, distance and debug texts use
	/// its material.
	/// </summary>
	static Font font;

	static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		var go = new GameObject(name);
		// The parent setter keeps the world position. A child made under mainCam, which sits at
		// 0,6,-10, gets local position 0,-6,10 and stays at the world origin.
		if (parent != null) go.transform.parent = parent.transform;
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Model(string name, GameObject parent, params Type[] components)
	{
		var go = Obj(name, parent, components);
		// Every call makes a new material named after the object, so no two models share one; the
		// cat's two materials are taken from here.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
		return go;
	}

	static GameObject Prefab(string path, GameObject go)
	{
		// Registering takes the object and its children out of the scene, so Find skips them and
		// their scripts never update; only copies made by Instantiate join the scene.
		Resources.Register("Prefabs/" + path, go);
		return go;
	}

	static uiSprite Label(string name, GameObject parent, int csvId, string text = "")
	{
		var s = Model(name, parent, typeof(targetAni)).AddComponent<uiSprite>();
		s.uiText.font = font;
		s.uiText.text = text;
		// A negative csvId keeps the given text; otherwise the label is tied to that id of the
		// text db, as with btnStart (0) and btnSetting (1).
		if (csvId >= 0) { s.uiText.csvText.db = csvTypes.text; s.uiText.csvText.id = csvId; }
		return s;
	}

	static uiSprite Button(string name, GameObject parent, GameObject target, string message, int value, int csvId)
	{
		var s = Label(name, parent, csvId);
		s.gameObject.AddComponent<BoxCollider>();
		s.targetObj = target;
		// The uiSprite holds the receiver, the method name and its int value; btnStart, for one,
		// holds gameManager, setScene and (int)sceneTypes.selectCat.
		s.sendMassage = message;
		s.sendMassageValue = value;
		return s;
	}

	static GameObject UiScene(string name, GameObject parent, params Type[] components)
	{
		var go = Obj(name, parent, typeof(uiScene), typeof(targetAni));
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	static void CheckBox(uiSprite s)
	{
		// Adds a checkBox model under a button made by Button, and a uiCheckBox beside its
		// uiSprite.
		Model("checkBox", s.gameObject);
		s.gameObject.AddComponent<uiCheckBox>();
	}

	static GameObject Particles(string name)
	{
		var go = Obj(name, null);
		var emitter = go.AddComponent<litePartcleEmitter>();
		emitter.createType = createTypes.once;
		emitter.createParticleCount = 5;
		var particle = Model("particle", go, typeof(MeshFilter));
		// A flat quad with its four corners at plus or minus 1, kept in orgObj as an inactive
		// template for an emitter set to create five particles once.
		particle.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) } };
		particle.SetActive(false);
		emitter.orgObj = particle;
		return go;
	}

	public static void Build()
	{
		font = new Font { name = "NanumBarunGothicBold", material = new Material(Shader.Find("GUI/Text Shader")) };
		Resources.Register("fonts/NanumBarunGothicBold", font);
		// Prefabs come before the screens, so the cat's body and face materials exist when
		// uiSceneSelectCat gets them.
		BuildPrefabs(out Material catMat, out Material catFaceMat);

		var camPivot = Obj("mainCamPivot", null, typeof(targetAni));
		var cam = Obj("mainCam", camPivot, typeof(Camera), typeof(targetFov));
		cam.transform.localPosition = new Vector3(0, 6, -10);
		cam.GetComponent<Camera>().fieldOfView = 55;
		var camTransforms = Obj("mainCamTransformObj", null);
		// Six rotation-only markers under mainCamTransformObj, each named with a CamTransform
		// suffix, such as openingCamTransform at 30,180,0.
		foreach (var (name, angles) in new[] { ("opening", new Vector3(30, 180, 0)), ("intro", new Vector3(20, 160, 0)), ("rankingBoard", new Vector3(20, 160, 0)),
			("selectCat", new Vector3(30, 200, 0)), ("score", new Vector3(40, 180, 0)), ("setting", new Vector3(10, 180, 0)) })
			Obj(name + "CamTransform", camTransforms).transform.localEulerAngles = angles;

		// Made bare here so buttons can name it as a target; its scripts are added near the end of
		// Build.
		var gm = new GameObject("gameManager");
		var playMgr = Obj("playManager", null, typeof(playManager));

		// Screens, children of the camera. The cat list updates before gameManager, so the saved cat is chosen at the start.
		var intro = UiScene("uiSceneIntro", cam);
		Button("btnStart", intro, gm, "setScene", (int)sceneTypes.selectCat, 0);
		Button("btnSetting", intro, gm, "setScene", (int)sceneTypes.setting, 1);
		Button("btnTutorial", intro, gm, "setSceneTutorial", 0, 2);
		Button("btnFacebook", intro, gm, "goFacebook", 0, 3);

		var selectCat = UiScene("uiSceneSelectCat", cam, typeof(uiSceneSelectCat));
		var selectCatScript = selectCat.GetComponent<uiSceneSelectCat>();
		selectCatScript.catMat = catMat;
		selectCatScript.catFaceMat = catFaceMat;
		var list = Model("catScrollList", selectCat);
		list.AddComponent<BoxCollider>().size = new Vector3(600, 250, 1);
		// The collider's 600 by 250 is in local units; the 0.01 scale makes it 6 by 2.5 in the
		// world.
		list.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		var scroll = list.AddComponent<uiScrollList>();
		scroll.sendObj = selectCat;
		scroll.alignCenter = true;
		scroll.scrollDirection = new Vector2(1, 0);
		// The arrows message the scroll list itself, with -1 for left and 1 for right.
		Button("arrowLeft", selectCat, list, "selectFromItem", -1, -1);
		Button("arrowRight", selectCat, list, "selectFromItem", 1, -1);
		Label("itemText", selectCat, -1, " ");
		Model("lockIcon", selectCat);
		Button("playBtn", selectCat, gm, "setScene", (int)sceneTypes.play, 11);
		Button("purchaseBtn", selectCat, selectCat, "purchaseItem", 0, -1).uiText.text = "price";
		Button("btnCode", selectCat, selectCat, "showCodeInputWindow", 0, 24);
		CheckBox(Button("magnetCheck", selectCat, selectCat, "checkMagnet", 0, 23));
		var codeWindow = Model("codeInputWindow", Model("codeInputWindowBgPlane", selectCat));
		var lcd = Obj("lcd", codeWindow, typeof(TextMesh));
		lcd.GetComponent<Renderer>().sharedMaterial = font.material;
		lcd.GetComponent<TextMesh>().font = font;
		codeWindow.AddComponent<uiCodeInputWindow>();
		// Ten keys, key0 to key9, each showing its digit and sending inputKey with that digit to
		// the window.
		for (int i = 0; i < 10; i++) Button("key" + i, codeWindow, codeWindow, "inputKey", i, -1).uiText.text = i.ToString();
		Button("btnOk", codeWindow, codeWindow, "sendCode", 0, 25);
		Button("btnClose", codeWindow, codeWindow, "close", 0, 33);

		var play = UiScene("uiScenePlay", cam, typeof(uiScenePlay));
		Model("rttPlane", play);
		Label("textPause", play, 36);
		var pause = Button("btnPause", play, play, "setPause", 0, -1).gameObject;
		Model("icon13", pause);
		Model("icon1", pause);
		Obj("bananaCount", play, typeof(uiBananaCount));
		var distance = Obj("distance", play, typeof(TextMesh));
		distance.GetComponent<Renderer>().sharedMaterial = font.material;
		distance.GetComponent<TextMesh>().font = font;
		distance.AddComponent<uiTextDistance>();
		// Hangs from the camera, not from uiScenePlay, so that screen's activation does not reach
		// it.
		Obj("uiScenePlayFullScreenControlPlane", cam, typeof(uiScenePlayFullScreenControlPlane), typeof(BoxCollider));

		// Built without UiScene: it has targetFov and Animation in place of uiScene and targetAni.
		var tutorial = Obj("uiSceneTutorial", cam, typeof(targetFov), typeof(Animation), typeof(uiSceneTutorial));
		Label("subBox0", tutorial, -1, " ");
		var magnetWindow = Model("purchaseMagnetWindow", tutorial);
		Button("adTab", magnetWindow, gm, "showMagnetAd", 0, 32);
		Button("btnClose", magnetWindow, tutorial, "closePurchaseMagnetWindow", 0, 33);

		var score = UiScene("uiSceneScore", cam, typeof(uiSceneScore));
		Button("btnAd", score, score, "pushBtnAd", 0, 26);
		Button("btnAgain", score, gm, "setScene", (int)sceneTypes.play, 12);
		Button("btnCats", score, gm, "setScene", (int)sceneTypes.selectCat, 13);
		Label("subBox0", score, -1, " ");
		Particles("coinEffectUI").transform.parent = score.transform;
		Label("newRecordPlane", score, 37);

		var coin = UiScene("uiSceneCoin", cam, typeof(uiCoin));
		Label("coinText", coin, -1, "0").gameObject.AddComponent<uiCoinText>();

		var setting = UiScene("uiSceneSetting", cam, typeof(uiSceneSetting));
		CheckBox(Button("soundCheck", setting, setting, "checkSound", 0, 16));
		CheckBox(Button("bgmCheck", setting, setting, "checkBgm", 0, 17));
		Label("langText", setting, 14);
		Button("langLeft", setting, setting, "setLang", -1, -1);
		Button("langRight", setting, setting, "setLang", 1, -1);
		Button("btnSave", setting, setting, "saveSetting", 0, 15);

		var uiMgr = Obj("uiManager", null, typeof(uiManager));
		var newVersion = UiScene("uiNewVersion", cam);
		Label("text", newVersion, 34);
		Button("btnUpdate", newVersion, gm, "goPlayStore", 0, 35);
		Button("btnClose", newVersion, uiMgr, "newVersionHide", 0, 33);
		var uiContinue = UiScene("uiContinue", cam);
		Button("btnContinue", uiContinue, gm, "showLifeAd", 0, 27);
		Button("btnGiveUp", uiContinue, playMgr, "lifeAdWatched", 0, 31);
		Model("selfAd", cam);
		Obj("uiScoreNumber", null, typeof(targetAni), typeof(uiScoreNumber));

		// The game's managers, on the object the scripts find as gameManager.
		var gameMgr = gm.AddComponent<gameManager>();
		gameMgr.scene = sceneTypes.opening;
		var debug = Obj("debugText", gm, typeof(TextMesh));
		gameMgr.debugTm = debug.GetComponent<TextMesh>();
		debug.GetComponent<Renderer>().sharedMaterial = font.material;
		debug.SetActive(false);
		gm.AddComponent<textLoader>();
		var sounds = gm.AddComponent<soundManager>();
		// Nine slots cover the soundTypes indices up to playerCreateTile (8); only slot 0 loops.
		sounds.sounds = new sound[9];
		for (int i = 0; i < sounds.sounds.Length; i++)
			sounds.sounds[i] = new sound { clip = new AudioClip { name = "sound" + i }, loop = i == 0 };
		gm.AddComponent<fileIO>();
		gm.AddComponent<platformPlugin>();
		gm.AddComponent<userData>();

		var introObject = Obj("intro", null, typeof(targetAni), typeof(Animation), typeof(introObj));
		Model("Cylinder007", introObject);
		Model("Plane009", introObject, typeof(titleUv));
	}

	static void BuildPrefabs(out Material catMat, out Material catFaceMat)
	{
		foreach (var tile in new[] { "tileJump", "tileCenter", "tileLeft", "tileRight", "tileThorn", "bg", "ground", "bgObj0", "bgObj1", "controlPoint", "uiBananaPlane" })
			Prefab(tile, Model(tile, null));
		foreach (var item in new[] { "banana", "coin" })
			Prefab(item, Model(item, null, typeof(rotateObject))).GetComponent<rotateObject>().rotationValue = new Vector3(0, 180, 0);
		var cat = Prefab("cat", Model("cat", null, typeof(Animation)));
		catMat = cat.GetComponent<Renderer>().sharedMaterial;
		catFaceMat = Model("face", cat).GetComponent<Renderer>().sharedMaterial;
		// Starts hidden; its name is the one catManager.activeMagnetEffect looks up.
		Model("magnetEffect", cat).SetActive(false);
		Prefab("birdRoot", Obj("birdRoot", null, typeof(birdRoot)));
		Prefab("bird", Model("bird", null, typeof(Animation)));
		Prefab("itemEffect", Particles("itemEffect"));
		Prefab("itemEffectUI", Particles("itemEffectUI"));
		var number = Prefab("scoreNumber", Obj("scoreNumber", null, typeof(Animation)));
		// Thirteen children: the ten digits, rest, period and m.
		foreach (var part in new[] { "n0", "n1", "n2", "n3", "n4", "n5", "n6", "n7", "n8", "n9", "rest", "period", "m" }) Model(part, number);
		var itemPlane = Prefab("uiItemPlane", Model("uiItemPlane", null, typeof(BoxCollider)));
		itemPlane.transform.localScale = new Vector3(200, 200, 1);
	}
}
