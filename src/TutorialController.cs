/*
 * Walks the first level's tutorial through a fixed chain of panels. The static game-start event
 * resets it to only the welcome panel. The public step methods each hide the previous panel and
 * show the next. The last step returns to the main menu.
 */
using UnityEngine;

public class TutorialController: MonoBehaviour {
	public GameObject tutorialWelcome, tutorialCrate, tutorialCollector, tutorialCrateStart, tutorialParking, tutorialParkingStart, tutorialEnd; 

	/// <summary>
	/// Set by the first ShowParking call so that later calls don't show the parking panel again;
	/// cleared on each tutorial start.
	/// </summary>
	bool parkingStartShown;

	void Awake() {
		GameManager.OnGameStart += StartTutorial;
	}

	// The event is static and outlives this object.
	void OnDestroy() {
		GameManager.OnGameStart -= StartTutorial;
	}

	void StartTutorial() {
		// Only level 0 runs the tutorial, and other levels leave the panels as they are.
		if (SingletonBehaviour<GameManager>.instance.currentLevel != 0) {
			return;
		}
		parkingStartShown = false;
		tutorialWelcome.SetActive(true);
		tutorialCrate.SetActive(false);
		tutorialCollector.SetActive(false);
		tutorialCrateStart.SetActive(false);
		tutorialParking.SetActive(false);
		tutorialParkingStart.SetActive(false);
		tutorialEnd.SetActive(false);
	}

	public void ShowCrateInfo() {
		tutorialWelcome.SetActive(false);
		tutorialCrate.SetActive(true);
	}

	public void ShowCollectorInfo() {
		tutorialCrate.SetActive(false);
		tutorialCollector.SetActive(true);
	}

	public void ShowCrateStart() {
		tutorialCollector.SetActive(false);
		tutorialCrateStart.SetActive(true);
	}

	public void CloseCrateStart() {
		tutorialCrateStart.SetActive(false);
	}

	public void ShowParking() {
		if (!parkingStartShown) {
			parkingStartShown = true;
			tutorialParking.SetActive(true);
		}
	}
	public void ShowParkingStart() {
		tutorialParking.SetActive(false);
		tutorialParkingStart.SetActive(true);
	}

	public void CloseParkingStart() {
		tutorialParkingStart.SetActive(false);
	}

	/// <summary>
	/// Unlike the other steps, this one hides no panel.
	/// </summary>
	public void ShowTutorialEnd() {
		tutorialEnd.SetActive(true);
	}

	public void EndTutorial() {
		tutorialEnd.SetActive(false);
		SingletonBehaviour<GUIController>.instance.LoadMainMenu();
	}
}
