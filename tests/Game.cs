using System;
using System.IO;
using UnityEngine;

// A start of the game as the example program makes it, on its own data folder.
public class Game
{
	public readonly string data;
	public gameManager gameMgr => (gameManager)GameObject.Find("gameManager").GetComponent("gameManager");
	public playManager playMgr => (playManager)GameObject.Find("playManager").GetComponent("playManager");
	public userData ud => (userData)GameObject.Find("gameManager").GetComponent("userData");

	public Game(string data = null, string lang = "en_US.UTF-8")
	{
		// Each game gets a fresh temporary folder unless one is passed in, so saved data never
		// carries from one test to another.
		this.data = data ?? Path.Combine(Path.GetTempPath(), "banacat-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(this.data);
		Environment.SetEnvironmentVariable("BANACAT_DATA", this.data);
		Environment.SetEnvironmentVariable("LANGUAGE", lang);
		Engine.Reset();
		// The fixed seed makes level generation repeat from run to run; it is set after Reset and
		// before the scene is built.
		UnityEngine.Random.InitState(1);
		Scene.Build();
	}

	// A player who has played before: saved once, started again, at the intro.
	public static Game Returning()
	{
		var first = new Game().Do("wait 8");
		first.gameMgr.SendMessage("savePlayerPrefs");
		return first.Restart().Do("wait 8");
	}

	// Runs frames until the condition holds, at most the given seconds of game time.
	public bool RunUntil(Func<bool> condition, float seconds)
	{
		// Assumes 60 frames per second of game time: 5 seconds is at most 300 steps.
		for (int n = 0; n < seconds * 60 && !condition(); n++) Engine.Step();
		return condition();
	}

	// What the game logs while the action runs.
	public static string Capture(Action action)
	{
		var log = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		// The console is restored even when the action throws, so later output is not lost.
		try { action(); } finally { Console.SetOut(stdout); }
		return log.ToString();
	}

	// A new start on the same data folder.
	public Game Restart() => new Game(data);

	public Game Do(params string[] commands)
	{
		foreach (var c in commands) Host.Do(c);
		return this;
	}

	public T Get<T>(string path) where T : Component => Host.Find(path).GetComponent<T>();
	public string Text(string path) => Get<TextMesh>(path + "/text").text;
}
