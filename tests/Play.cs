using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts afresh and plays the host's scenes through the host's own commands.</summary>
public abstract class Play
{
	protected Play() { Scenes.Register(); }

	protected static void Load(string scene) { Player.LoadScene(scene); Player.Frame(); }
	protected static string Do(string command) { return Program.Run(command); }
	protected static void Wait(float seconds) { Player.Run(seconds); }
	protected static GameObject Obj(string name) { return Program.Object(name); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static string Label(string name) { return Obj(name).GetComponentInChildren<Text>().text; }
	protected static bool Shown(string name) { return Obj(name).activeInHierarchy; }
	protected static int Int(string key) { return PlayerPrefs.GetInt(key); }
	protected static GameManager Game { get { return Get<GameManager>("GameManagers"); } }
	protected static GameObject Car { get { return GameObject.FindGameObjectWithTag("Player"); } }

	/// <summary>A level as the menus leave it: the level saved, the scene loaded, its Start run and the car's.</summary>
	protected static void Level(string level = "Level 1", string scene = "GameSceneSP_Speed", System.Action before = null)
	{
		PlayerPrefs.SetString("SelectedLevelGameObjectName", level);
		PlayerPrefs.SetString("SceneIndex", level);
		Player.LoadScene(scene);
		if (before != null) before();
		Player.Frame();
		Player.Frame();
	}

	/// <summary>The player presses ready and the countdown runs out.</summary>
	protected static void Ready() { Do("send GameManagers SetPlayerReady"); Wait(4.2f); }

	protected static void NoErrors() { Assert.Empty(Debug.errors); }

	/// <summary>What the scripts printed to the console while the action ran.</summary>
	protected static string Log(System.Action action)
	{
		var log = new System.IO.StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(log);
		try { action(); }
		finally { System.Console.SetOut(console); }
		return log.ToString();
	}
}
