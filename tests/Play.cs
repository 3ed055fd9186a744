using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one scene of the run, built by the start's own builder; GUIController keeps one menu per
/// process, as the game does. Each test starts from the first screen and sets what it needs.
/// </summary>
static class Play
{
	public static readonly Scene scene;
	public static GameManager game { get { return GameManager.instance; } }

	static Play()
	{
		scene = Scene.Build();
		Host.RunFrames(1);
	}

	public static void FirstScreen()
	{
		Time.timeScale = 1;
		game.settings = new GameManager.Settings();
		Host.Log.Clear();
		GUIController.instance.LoadMainMenu();
		Host.RunFrames(1);
		Host.QuitRequested = false;
	}

	public static void StartLevel(int car, GameManager.GameModes mode, int level)
	{
		FirstScreen();
		game.selectedMode = mode;
		game.levelsUnlocked[car][level] = 1;
		Run(car == 0 ? "SelectTruck" : "SelectChopper", "Level" + level.ToString("00"));
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands) scene.Run(command);
	}

	public static bool Shown(string name) { return scene.named[name].activeInHierarchy; }
	public static string Text(string name) { return scene.named[name].GetComponent<UILabel>().text; }
	public static T Get<T>(string name) where T : class { return scene.named[name].GetComponent<T>(); }
	public static Transform At(string name) { return scene.named[name].transform; }

	/// <summary>Stars lit in a level entry or a summary.</summary>
	public static int StarsLit(string name)
	{
		Transform stars = At(name).FindChild("Info/Stars") ?? At(name);
		return stars.GetComponentsInChildren<UISprite>().Count(s => s.enabled);
	}

	/// <summary>Puts the truck at an offset from the parking spot, turned by an angle, and lets a frame run.</summary>
	public static void PlaceTruck(string spot, float offset, float angle)
	{
		At("Truck").position = At(spot).position + new Vector3(offset, 0, 0);
		At("Truck").rotation = Quaternion.Euler(0, angle, 0);
		Run("wait 1");
	}

	/// <summary>Drives up to the crate that stands in front of the start, and grabs it with the crane.</summary>
	public static void GrabCrateInFront()
	{
		Run("key UpArrow 90", "wait 100", "CraneMode", "Grab");
	}
}
