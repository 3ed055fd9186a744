/*
 * Keeps each car's progress on each level: unlock flag, best score, stars and best time. Awake
 * loads it from PlayerPrefs, reading the vehicle count from VehicleManager.instance, so that
 * manager's vehicles must be set first. StartGame activates only the chosen level, places the
 * vehicle at its start point and loads the mode's crash protections, then raises OnGameStart.
 * GameOver records a win, opens the next level and saves the protections on win or loss before
 * raising OnGameEnd.
 */
using System;
using UnityEngine;

public class GameManager : SingletonBehaviour<GameManager>
{
	[Serializable]
	public class Settings
	{
		public bool muteFX;
		public bool muteMusic;
		[Range(0, 10)]
		public int sensitivity = 5;
		public bool wheelSteering;
		public bool buttonSteering = true;
		public bool tiltSteering;
		public bool rightHanded = true;
	}

	public enum GameModes
	{
		normal,
		fun,
		kids,
		baby
	}

	public static event Action OnGameStart;
	public static event Action<bool> OnGameEnd;
	public static event Action OnShowContinue;
	public static event Action OnResumeFromContinue;

	public Settings settings = new Settings();
	public AudioSource music;
	public GameObject[] gameLevels; // Each with a LevelSetup
	public int[] targetTimes;       // Seconds, per level

	[HideInInspector] public GameModes selectedMode;
	[HideInInspector] public int selectedCar;
	[HideInInspector] public int currentLevel;
	[HideInInspector] public bool inGame;
	[HideInInspector] public bool gameEnded;
	[HideInInspector] public bool win;
	[HideInInspector] public bool everythingSet;
	[HideInInspector] public int crashProtectionsFromMode; // -1 is unlimited
	[HideInInspector] public bool crashProtectionBought;

	// Per car, then per level
	[HideInInspector] public int[][] levelsUnlocked; // 1 is open
	[HideInInspector] public int[][] levelScores;
	[HideInInspector] public int[][] levelStars;
	[HideInInspector] public float[][] levelTimes;  // Best time in seconds, 0 when not yet won

	// Protections each mode gives when none are saved: normal, fun, kids, baby (unlimited)
	static readonly int[] modeProtections = { 0, 15, 20, -1 };

	public int levels { get { return gameLevels.Length; } }

	public bool removeAds
	{
		get { return PlayerPrefsX.GetBool("RemoveAds"); }
		set { PlayerPrefsX.SetBool("RemoveAds", value); }
	}

	void Awake()
	{
		int cars = VehicleManager.instance.vehicles.Length;
		levelsUnlocked = new int[cars][];
		levelScores = new int[cars][];
		levelStars = new int[cars][];
		levelTimes = new float[cars][];
		for (int car = 0; car < cars; car++)
		{
			levelsUnlocked[car] = new int[levels];
			levelScores[car] = new int[levels];
			levelStars[car] = new int[levels];
			levelTimes[car] = new float[levels];
			for (int level = 0; level < levels; level++)
			{
				// Keys are car and level joined by an underscore, so car 1 on level 2 reads
				// "Unlocked1_2". Level 0 defaults to unlocked and every other level to locked.
				string key = car + "_" + level;
				levelsUnlocked[car][level] = PlayerPrefs.GetInt("Unlocked" + key, level == 0 ? 1 : 0);
				levelScores[car][level] = PlayerPrefs.GetInt("Score" + key);
				levelStars[car][level] = PlayerPrefs.GetInt("Stars" + key);
				levelTimes[car][level] = PlayerPrefs.GetFloat("Time" + key);
			}
		}
		everythingSet = true;
	}

	void SaveLevel(int car, int level)
	{
		string key = car + "_" + level;
		PlayerPrefs.SetInt("Unlocked" + key, levelsUnlocked[car][level]);
		PlayerPrefs.SetInt("Score" + key, levelScores[car][level]);
		PlayerPrefs.SetInt("Stars" + key, levelStars[car][level]);
		PlayerPrefs.SetFloat("Time" + key, levelTimes[car][level]);
	}

	/// <summary>
	/// The car is placed before OnGameStart is raised, since its handlers read the current vehicle.
	/// </summary>
	public void StartGame()
	{
		inGame = true;
		gameEnded = false;
		win = false;
		Time.timeScale = 1;

		for (int i = 0; i < gameLevels.Length; i++)
			gameLevels[i].SetActive(i == currentLevel);
		VehicleManager.instance.PlaceVehicle(gameLevels[currentLevel].GetComponent<LevelSetup>().startPoint);

		// A count saved for the mode wins over the default, so fun with nothing saved gives 15.
		// The key uses the enum name, as in "ProtectionFromModefun".
		crashProtectionsFromMode = PlayerPrefs.GetInt("ProtectionFromMode" + selectedMode, modeProtections[(int)selectedMode]);

		if (OnGameStart != null) OnGameStart();
	}

	/// <summary>
	/// A win keeps the car's best time, stars and score for the level and opens the next level.
	/// </summary>
	public void GameOver(bool win)
	{
		gameEnded = true;
		this.win = win;

		if (win)
		{
			Timer timer = GetComponent<Timer>();
			int car = selectedCar;
			// A stored time of 0 means the level was never won, so the first win always stores its
			// time; after that only a faster time replaces it.
			if (levelTimes[car][currentLevel] == 0 || timer.guiTime < levelTimes[car][currentLevel])
				levelTimes[car][currentLevel] = timer.guiTime;
			// Stars and score keep the larger value, so a weaker win never lowers them.
			levelStars[car][currentLevel] = Math.Max(levelStars[car][currentLevel], timer.score);
			levelScores[car][currentLevel] = Math.Max(levelScores[car][currentLevel], ParkingArea.instance.totalAcc);
			SaveLevel(car, currentLevel);

			// Winning the last level opens nothing further.
			if (currentLevel + 1 < levels)
			{
				levelsUnlocked[car][currentLevel + 1] = 1;
				SaveLevel(car, currentLevel + 1);
			}
		}
		// Saved after a loss as well as a win, so protections used in a lost game stay spent.
		PlayerPrefs.SetInt("ProtectionFromMode" + selectedMode, crashProtectionsFromMode);

		if (OnGameEnd != null) OnGameEnd(win);
	}

	public void Pause()
	{
		Time.timeScale = 0;
	}

	public void Resume()
	{
		Time.timeScale = 1;
	}

	public void ShowContinue(bool gameOver)
	{
		if (OnShowContinue != null) OnShowContinue();
	}

	public void ResumeFromContinue()
	{
		if (OnResumeFromContinue != null) OnResumeFromContinue();
	}

	public bool IsModeUnlocked(GameModes mode)
	{
		// Normal mode is always open; the other modes need their saved flag.
		return mode == GameModes.normal || PlayerPrefsX.GetBool("Mode" + mode);
	}

	public void UnlockMode(GameModes mode)
	{
		PlayerPrefsX.SetBool("Mode" + mode, true);
	}

	/// <summary>
	/// Opens and saves every level for every car.
	/// </summary>
	public void UnlockAllLevels()
	{
		for (int car = 0; car < levelsUnlocked.Length; car++)
			for (int level = 0; level < levels; level++)
			{
				levelsUnlocked[car][level] = 1;
				SaveLevel(car, level);
			}
	}

	public void MusicToggle()
	{
		music.mute = settings.muteMusic;
	}
}
