/*
 * Drives the game from text. Main builds the scene once and passes each input line to Do, which
 * parses a command and advances the engine through Engine.Step or Engine.Run. Click and Swipe find
 * their target and press and release the mouse on it, stepping one frame after the press and one
 * after the release. This lets the game see the down and the up in separate frames. Words reads
 * the game manager, the main camera and the TextMeshes to list what is on screen. The tests call
 * Do and Find directly instead of going through standard input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Plays Unity's part: builds the scene, then runs frames and takes one command a line from standard input.
public static class Host
{
	public static void Main()
	{
		Scene.Build();
		string line;
		// Reading stops at end of input or once the quit command sets Engine.quitRequested. A bad
		// command line prints the help instead of ending the loop: a missing argument, an
		// unparsable number or an unknown key name each throws one of the caught exceptions.
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
			try { Do(line); }
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is OverflowException || e is ArgumentException) { Do("help"); }
	}

	public static void Do(string line)
	{
		// The count of 2 keeps everything after the command word as one argument, so "screen 800
		// 600" gives ["screen", "800 600"]. RemoveEmptyEntries turns a blank line into an empty
		// array, which reaches the empty case.
		var p = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		switch (p.Length == 0 ? "" : p[0])
		{
		case "": break;
		// The invariant culture makes "0.1" parse the same on every locale.
		case "wait": Engine.Run(float.Parse(p[1], CultureInfo.InvariantCulture)); break;
		// Enum.Parse throws ArgumentException for a name that is not a KeyCode, and Main catches
		// it.
		case "key": Engine.KeyUp(Enum.Parse<KeyCode>(p[1])); Engine.Step(); Engine.Step(); break;
		case "click": Click(p[1]); break;
		case "swipe": Swipe(p[1]); break;
		// With only one number, wh[1] throws IndexOutOfRangeException, and Main answers it with
		// the help.
		case "screen": var wh = p[1].Split(' '); Screen.SetResolution(int.Parse(wh[0]), int.Parse(wh[1]), true); Engine.Step(); break;
		case "show": foreach (var l in Words()) Console.WriteLine(l); break;
		case "quit": Engine.quitRequested = true; break;
		default: Console.WriteLine("commands: wait S | key NAME | screen W H | click PATH | swipe up|down|left|right | show | quit"); break;
		}
	}

	// The active object at a path such as uiSceneSelectCat/playBtn.
	public static GameObject Find(string path)
	{
		// The first segment is looked up with GameObject.Find. Any remainder is resolved as a
		// child path under that object.
		var p = path.Split('/', 2);
		var go = GameObject.Find(p[0]);
		if (go && p.Length > 1) go = go.transform.Find(p[1])?.gameObject;
		// Inactive objects count as absent. The tests rely on this when they wait for a button
		// with Find(...) != null.
		return go && go.activeInHierarchy ? go : null;
	}

	static void Click(string path)
	{
		var go = Find(path);
		if (!go) { Console.WriteLine("no active object " + path); return; }
		Engine.MouseDown(go);
		Engine.Step();
		Engine.MouseUp(go);
		Engine.Step();
	}

	static void Swipe(string direction)
	{
		var plane = GameObject.Find("uiScenePlayFullScreenControlPlane");
		var d = new Dictionary<string, Vector3> { ["up"] = new Vector3(0, 300, 0), ["down"] = new Vector3(0, -300, 0), ["left"] = new Vector3(-300, 0, 0), ["right"] = new Vector3(300, 0, 0) };
		if (!plane || !d.ContainsKey(direction)) { Console.WriteLine("nothing to swipe " + direction); return; }
		// The press starts at the screen centre, using integer division of the resolution.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Engine.MouseDown(plane);
		Engine.Step();
		// The pointer moves 300 pixels before the release, so the game sees a drag between the
		// down and the up.
		Input.mousePosition += d[direction];
		Engine.MouseUp(plane);
		Engine.Step();
	}

	/// <summary>
	/// The path is built from the root down: a TextMesh named text under distance under uiScenePlay
	/// gives "uiScenePlay/distance/text".
	/// </summary>
	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	// The scene, the camera's viewport, the self-promotion image's size while shown, then the text of every active TextMesh with its path: the screen's words.
	public static List<string> Words()
	{
		var gameMgr = (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
		var r = GameObject.Find("mainCam").GetComponent<Camera>().rect;
		// A full-screen viewport prints as "view: 0 0 1 1".
		var words = new List<string> { "scene: " + gameMgr.scene, "view: " + string.Join(" ", new[] { r.x, r.y, r.width, r.height }.Select(v => Math.Round(v, 2).ToString(CultureInfo.InvariantCulture))) };
		var selfAd = Find("selfAd");
		// Find returns null while selfAd is inactive, so the image size is listed only while it is
		// shown.
		if (selfAd) { var t = selfAd.GetComponent<Renderer>().material.mainTexture; words.Add("selfAd: " + t.width + " x " + t.height); }
		// Blank texts are skipped, and line breaks become " / " so that each text stays on one
		// output line.
		foreach (TextMesh tm in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (!string.IsNullOrWhiteSpace(tm.text)) words.Add(PathOf(tm.transform) + ": " + tm.text.Replace("\n", " / "));
		return words;
	}
}
