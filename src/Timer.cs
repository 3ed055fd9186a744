using UnityEngine;

public class Timer : MonoBehaviour
{
	[HideInInspector]
	public float guiTime; // Seconds played in this game

	/// <summary>
	/// Stars for the time so far: 3 within the level's target time, 2 within twice it, else 1.
	/// </summary>
	public int score
	{
		get
		{
			float target = GameManager.instance.targetTimes[GameManager.instance.currentLevel];
			if (guiTime <= target) return 3;
			return guiTime <= target * 2 ? 2 : 1;
		}
	}

	void Awake()
	{
		GameManager.OnGameStart += OnGameStart;
	}

	void OnDestroy()
	{
		GameManager.OnGameStart -= OnGameStart;
	}

	void Start()
	{
		GUIController.instance.timer = this;
	}

	void OnGameStart()
	{
		guiTime = 0;
	}

	void Update()
	{
		if (GameManager.instance.inGame && !GameManager.instance.gameEnded)
			guiTime += Time.deltaTime;
	}
}
