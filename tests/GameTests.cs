/*
 * Exercises gameplay end to end through the static helpers of Play. StartLevel opens a level for a
 * car index, game mode and level number. Run feeds named steps such as button presses, held keys,
 * waits, and trigger enter, exit or hit events. The asserts then read panel visibility, label text
 * and the shared state on game, GUIController, ParkingArea and the other singletons. Tests write
 * progress arrays, PlayerPrefs and store purchases directly before acting, so each scenario begins
 * from the values it checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
	[Fact]
	public void InGameBannerCounterPauseAndHelp()
	{
		// Level 1 of car 0 has two crates to collect, so the counter reads 00/02 while the level
		// banner is still up; after the wait the banner has gone.
		StartLevel(0, GameManager.GameModes.normal, 1);
		Assert.True(Shown("Banner"));
		Assert.Equal("LEVEL 01", Text("LevelBanner"));
		Assert.Equal("00/02", Text("Crates"));
		Run("wait 160");
		Assert.False(Shown("Banner"));

		Run("Pause");
		// Pause sets timeScale to 0, so the timer read here must not move during the wait; after
		// resuming it must pass this value.
		float played = GUIController.instance.timer.guiTime;
		Run("wait 30");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(played, GUIController.instance.timer.guiTime);
		// Help hides the pause panel, and the help pages wrap around: Previous on page 1 goes to
		// page 3, Next on page 3 returns to page 1, and closing brings the pause panel back.
		Run("Help");
		Assert.True(Shown("Help1") && !Shown("PausePanel"));
		Run("HelpPrevious1");
		Assert.True(Shown("Help3") && !Shown("Help1"));
		Run("HelpNext3");
		Assert.True(Shown("Help1"));
		Run("HelpClose1");
		Assert.True(Shown("PausePanel"));
		Run("Resume", "wait 30");
		Assert.True(Shown("GamePanel"));
		Assert.True(GUIController.instance.timer.guiTime > played);
	}

	[Fact]
	public void TruckDrivesAndTheCameraFollows()
	{
		StartLevel(0, GameManager.GameModes.normal, 1);
		CarControl truck = Get<CarControl>("Truck");
		// Gas pressed and released must leave the truck ahead of its start with positive speed.
		// Steering right while accelerating turns its heading between 5 and 180 degrees, and
		// holding DownArrow long enough makes the speed negative.
		Run("down Gas", "wait 60", "up Gas");
		Assert.True(truck.transform.position.z > 2 && truck.speed > 0);
		Run("down Right", "key UpArrow 60", "up Right");
		Assert.InRange(truck.transform.rotation.eulerAngles.y, 5, 180);
		Run("key DownArrow 200");
		Assert.True(truck.speed < 0);

		Run("wait 300");
		Transform view = At("MainCamera");
		// The dot product of the camera's offset with the truck's forward axis is positive when
		// the camera sits in front of the truck and negative when it sits behind.
		Func<float> ahead = () => Vector3.Dot(view.position - truck.transform.position, truck.transform.forward);
		Run("CameraFront", "wait 120");
		Assert.True(ahead() > 5);
		Run("CameraAuto", "wait 120");
		Assert.True(ahead() < -5);
		Run("CameraCenter", "wait 120");
		// The center camera sits more than 20 units above the truck.
		Assert.True(view.position.y > truck.transform.position.y + 20);
	}

	[Fact]
	public void CraneMovesGrabsAndReleases()
	{
		StartLevel(0, GameManager.GameModes.normal, 1);
		// After driving forward and waiting, crane mode swaps the camera buttons for the crane
		// controls and minimap and turns touch steering off; the final toggle at the end restores
		// both.
		Run("key UpArrow 90", "wait 100", "CraneMode");
		Assert.True(Shown("CraneControls") && Shown("CraneMinimap") && !Shown("CameraButtons"));
		Assert.False(TouchSteering.instance.enabled);
		Assert.Equal(2, At("CrateTargets").childCount);

		Run("down RotateLeft", "wait 30", "up RotateLeft");
		// A short RotateLeft press turns the crane joint's target between 20 and 30 degrees about
		// y.
		Assert.InRange(Get<ConfigurableJoint>("Crane").targetRotation.eulerAngles.y, 20, 30);
		Run("down LengthUp", "wait 90", "up LengthUp");
		// The sections extend in order. After a long LengthUp the first has reached -1.8 or below,
		// the second has started and the third has not moved. A short LengthDown then retracts the
		// second while the first stays at its limit.
		ConfigurableJoint[] sections = Get<CraneControl>("Crane").craneParts;
		Assert.True(sections[0].targetPosition.x <= -1.8f && sections[1].targetPosition.x < 0 && sections[2].targetPosition.x == 0);
		float second = sections[1].targetPosition.x;
		Run("down LengthDown", "wait 10", "up LengthDown");
		Assert.True(sections[1].targetPosition.x > second && sections[0].targetPosition.x <= -1.8f);

		ConfigurableJoint boom = Get<ConfigurableJoint>("Boom");
		// Long holds drive the boom to its two limits: z between -0.26 and -0.24 when raised, and
		// between -0.03 and -0.02 when lowered.
		Run("down HeightUp", "wait 600", "up HeightUp");
		Assert.InRange(boom.targetRotation.z, -0.26f, -0.24f);
		Run("down HeightDown", "wait 600", "up HeightDown");
		Assert.InRange(boom.targetRotation.z, -0.03f, -0.02f);

		Graber grabber = Get<Graber>("Hook");
		Assert.True(Shown("Grab") && !Shown("GrabOff"));
		// Grabbing connects Crate10's joint to the RealHook body and swaps the Grab button for
		// Release.
		Run("Grab");
		Assert.True(grabber.grabbed && Shown("Release"));
		Assert.Equal(Get<Rigidbody>("RealHook"), Get<ConfigurableJoint>("Crate10").connectedBody);
		// Holding a crate the boom is kept lower.
		Run("down HeightDown", "wait 200", "up HeightDown");
		Assert.InRange(boom.targetRotation.z, -0.11f, -0.095f);

		// Release clears the grabbed flag and the joint's connected body after a short wait.
		Run("Release", "wait 40");
		Assert.False(grabber.grabbed);
		Assert.Null(Get<ConfigurableJoint>("Crate10").connectedBody);
		Run("CraneMode");
		Assert.True(TouchSteering.instance.enabled && Shown("CameraButtons") && !Shown("CraneControls"));
	}

	[Fact]
	public void CratesCountOnceInTheCollector()
	{
		StartLevel(0, GameManager.GameModes.normal, 1);
		// A crate counts once: a second enter of the same crate leaves 01/02, and its exit takes
		// the counter back to 00/02.
		Run("enter Crate10 Collector1");
		Assert.Equal("01/02", Text("Crates"));
		Assert.True(Shown("CrateOnPlace"));
		Run("enter Crate10 Collector1");
		Assert.Equal("01/02", Text("Crates"));
		Run("exit Crate10 Collector1");
		Assert.Equal("00/02", Text("Crates"));

		// A carried crate hitting an obstacle offers the continue.
		GrabCrateInFront();
		Run("hit Crate10 Wall1");
		// The continue panel stops time, so timeScale reads 0.
		Assert.True(Shown("ContinuePanel"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void CrateCountingLeavesOutAdditionalCrates()
	{
		// Level 2 of car 0 counts no crates, so it shows 00/00 and the parking spot is open after
		// one step. Crate20 leaving Collector2 is not counted either.
		StartLevel(0, GameManager.GameModes.normal, 2);
		Assert.Equal("00/00", Text("Crates"));
		Run("wait 1");
		Assert.True(ParkingArea.instance.canPark && Shown("ParkingSpot2"));
		Run("exit Crate20 Collector2");
		Assert.Equal("00/00", Text("Crates"));
	}

	[Fact]
	public void ParkingNeedsAccuracyAStopAndNoGas()
	{
		StartLevel(0, GameManager.GameModes.normal, 2);
		ParkingArea parking = ParkingArea.instance;
		// Three units off and straight gives 54 percent, shown on the progress bar, without ending
		// the game.
		PlaceTruck("ParkingSpot2", 3, 0);
		Assert.Equal(54, parking.totalAcc);
		Assert.True(Shown("ProgressBar"));
		Assert.Equal("54%", Text("ParkingAccuracy"));
		Assert.False(game.gameEnded);

		// The scores' clamps: inside minPosition is full marks, past maxPosition none, and an angle
		// penalty past the distance score leaves nothing.
		PlaceTruck("ParkingSpot2", 0.2f, 9);
		// At 0.2 the distance score is full at 100, and 9 degrees lowers the total to 46. At 10
		// the distance score is 0 and the bar hides. At 30 degrees angleAcc reaches 100 and the
		// total clamps to 0.
		Assert.Equal(100, parking.distanceAcc);
		Assert.Equal(46, parking.totalAcc);
		PlaceTruck("ParkingSpot2", 10, 0);
		Assert.Equal(0, parking.distanceAcc);
		Assert.False(Shown("ProgressBar"));
		PlaceTruck("ParkingSpot2", 0, 30);
		Assert.Equal(100, parking.angleAcc);
		Assert.Equal(0, parking.totalAcc);

		// Parking with Gas held shows the engine warning and does not win, even after a wait. The
		// truck is then nudged half a unit back; only after Gas is released and time passes does
		// the level end in a win.
		Run("down Gas");
		PlaceTruck("ParkingSpot2", 0, 0);
		Assert.True(Get<UILabel>("EngineWarning").enabled);
		Run("wait 20");
		Assert.False(game.gameEnded);
		At("Truck").position = At("ParkingSpot2").position + new Vector3(0, 0, -0.5f);
		Run("up Gas");
		Assert.False(game.gameEnded);
		Run("wait 120");
		Assert.True(game.gameEnded && game.win);
	}

	[Fact]
	public void WinKeepsTheBestAndOpensTheNextLevel()
	{
		StartLevel(0, GameManager.GameModes.normal, 1);
		// Level 1's time and stars are cleared and level 2 is locked first, so the win itself must
		// store the time and stars and unlock level 2.
		game.levelsUnlocked[0][2] = 0;
		game.levelTimes[0][1] = 0;
		game.levelStars[0][1] = 0;
		Run("enter Crate10 Collector1", "enter Crate11 Collector1");
		PlaceTruck("ParkingSpot1", 0, 0);
		Assert.True(Shown("Summary"));
		// The saved best is the timer at the moment of the win. The summary strings expect a
		// single-digit seconds value and a target of 01:30.
		float best = GUIController.instance.timer.guiTime;
		Assert.Equal(best, game.levelTimes[0][1]);
		Assert.Equal("MISSION 1", Text("SummaryLevel"));
		Assert.Equal("01:30", Text("SummaryTargetTime"));
		Assert.Equal("00:0" + (int)best, Text("SummaryTime"));
		Assert.Equal(ParkingArea.instance.totalAcc.ToString(), Text("SummaryScore"));
		Assert.Equal(3, StarsLit("SummaryStars"));
		Assert.Equal(1, game.levelsUnlocked[0][2]);

		// A slower win keeps the best time and stars; the replayed crates count again.
		Run("SummaryRetry");
		Assert.True(game.inGame && !game.gameEnded);
		// The long wait makes the replay slower, so it lights two stars, while the saved time
		// stays the first run's and the saved stars stay 3.
		Run("wait 6000", "enter Crate10 Collector1", "enter Crate11 Collector1");
		Assert.Equal("02/02", Text("Crates"));
		PlaceTruck("ParkingSpot1", 0, 0);
		Assert.Equal(2, StarsLit("SummaryStars"));
		Assert.Equal(best, game.levelTimes[0][1]);
		Assert.Equal(3, game.levelStars[0][1]);
		Assert.Equal("00:0" + (int)best, Text("SummaryBestTime"));

		// NextLevel starts level 2 directly; leaving through the pause menu returns to the ride
		// choice with inGame cleared.
		Run("NextLevel");
		Assert.True(game.inGame && game.currentLevel == 2);
		Run("Pause", "PauseMenu");
		Assert.True(Shown("ChooseRide") && !game.inGame);
	}

	[Fact]
	public void LossShowsTheFailedSummaryAndRetries()
	{
		StartLevel(0, GameManager.GameModes.normal, 1);
		GrabCrateInFront();
		// Giving up at the continue prompt ends the game as a loss and shows the failed summary.
		Run("hit Crate10 Wall1", "GiveUp");
		Assert.True(Shown("SummaryFailed") && game.gameEnded && !game.win);
		Assert.Equal("MISSION 1", Text("FailedLevel"));
		Assert.Equal("01:30", Text("FailedTargetTime"));

		// The next level, still locked, is offered for sale.
		game.levelsUnlocked[0][2] = 0;
		// Without a purchase, yes on the unlock dialog leaves level 2 locked; once Billing marks
		// unlock_level paid, the same steps unlock it.
		Run("FailedNext");
		Assert.Contains("UNLOCK ALL LEVELS", NativeDevice.openDialog);
		Run("yes");
		Assert.Equal(0, game.levelsUnlocked[0][2]);
		Billing.MarkPaid("unlock_level");
		Run("FailedNext", "yes");
		Assert.Equal(1, game.levelsUnlocked[0][2]);

		Run("FailedRetry");
		Assert.True(game.inGame && !game.gameEnded && Shown("GamePanel"));
		Run("key UpArrow 60");
		Assert.True(At("Truck").position.z > 1);
		Run("Pause", "PauseMenu");
		Assert.True(Shown("ChooseRide"));
	}

	[Fact]
	public void ContinueUsesProtectionsFirst()
	{
		// Protections are seeded per mode in PlayerPrefs before the level starts. With 2 in fun
		// mode, Continue spends one and leaves 1, then resumes with the chopper shown and
		// timeScale at 1.
		PlayerPrefs.SetInt("ProtectionFromMode" + GameManager.GameModes.fun, 2);
		StartLevel(1, GameManager.GameModes.fun, 1);
		Run("hit Chopper Wall1", "wait 50");
		Assert.True(Shown("ContinuePanel"));
		Assert.Equal("2", Text("Protections"));
		Run("Continue");
		Assert.Equal(1, game.crashProtectionsFromMode);
		Assert.True(Shown("GamePanel") && Shown("Chopper") && Time.timeScale == 1);

		// In baby mode a crash brings no continue prompt, and the chopper stays shown.
		StartLevel(1, GameManager.GameModes.baby, 1);
		Run("hit Chopper Wall1", "wait 50");
		Assert.True(Shown("Chopper") && !Shown("ContinuePanel"));

		// With 0 protections, Continue opens a purchase dialog; no closes it and leaves the
		// continue panel up. No video is available, and closing that notice shows BuyContinue.
		PlayerPrefs.SetInt("ProtectionFromMode" + GameManager.GameModes.normal, 0);
		StartLevel(1, GameManager.GameModes.normal, 1);
		Run("hit Chopper Wall1", "wait 50", "Continue");
		Assert.Contains("Crash Protection", NativeDevice.openDialog);
		Run("no");
		Assert.Null(NativeDevice.openDialog);
		Assert.True(Shown("ContinuePanel") && !Shown("Chopper"));
		Run("ContinueVideo");
		Assert.True(Shown("AdNotAvailable"));
		Run("VideoClose");
		Assert.True(!Shown("AdNotAvailable") && Shown("BuyContinue"));

		// A paid protection is added and the continue offered again.
		Billing.MarkPaid("protection");
		// Starting from 0 protections, the paid purchase makes the label read 5.
		Run("BuyContinueClose", "Continue", "yes");
		Assert.Equal("5", Text("Protections"));
		Assert.True(Shown("ContinuePanel") && !Shown("BuyContinue"));
	}

	[Fact]
	public void ChopperFliesThroughCheckpoints()
	{
		PlayerPrefs.SetInt("ProtectionFromMode" + GameManager.GameModes.fun, 9);
		StartLevel(1, GameManager.GameModes.fun, 1);
		Transform chopper = At("Chopper");
		Run("key UpArrow 60");
		Assert.True(chopper.position.y > 1);
		float z = chopper.position.z;
		Run("key W 60");
		Assert.True(chopper.position.z > z + 1);

		ParkingArea parking = ParkingArea.instance;
		// Checkpoints count only in order. Entering Checkpoint2 first leaves the index at 0, while
		// Checkpoint1 moves it to 1, hides Checkpoint1 and shows Checkpoint2.
		Run("enter Chopper Checkpoint2");
		Assert.Equal(0, parking.checkpointIdx);
		Run("enter Chopper Checkpoint1");
		Assert.Equal(1, parking.checkpointIdx);
		Assert.True(!Shown("Checkpoint1") && Shown("Checkpoint2"));

		// A crash respawns one checkpoint back, behind it.
		Run("hit Chopper Wall1", "wait 50", "Continue");
		Assert.Equal(0, parking.checkpointIdx);
		Assert.True(Shown("Checkpoint1") && !Shown("Checkpoint2"));
		Assert.True(Vector3.Distance(chopper.position, new Vector3(0, 10, 30)) < 0.1f);

		// Near the edge a warning shows; past it the chopper explodes.
		chopper.position = new Vector3(0, 10, 460);
		Run("wait 1");
		Assert.True(Shown("ProgressBar"));
		chopper.position = new Vector3(0, 10, 510);
		Run("wait 1");
		Assert.False(Shown("Chopper"));
		// The explosion leaves ParticleDestroyer objects in the scene, and the continue panel
		// follows after the wait.
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<ParticleDestroyer>());
		Run("wait 50");
		Assert.True(Shown("ContinuePanel"));
	}

	[Fact]
	public void CheckpointsStepBackAtTheEndsAndPassThroughWins()
	{
		// Level 0 has a crate to collect, which a chopper cannot: its checkpoints alone open the spot.
		PlayerPrefs.SetInt("ProtectionFromMode" + GameManager.GameModes.fun, 9);
		StartLevel(1, GameManager.GameModes.fun, 0);
		ParkingArea parking = ParkingArea.instance;
		// A crash before any checkpoint keeps the index at 0 and shows Checkpoint1.
		Run("hit Chopper Wall0", "wait 50", "Continue");
		Assert.Equal(0, parking.checkpointIdx);
		Assert.True(Shown("Checkpoint1"));

		// The parking spot does nothing until the last checkpoint is passed; after Checkpoint3 the
		// index is 3, parking opens and the spot shows.
		Run("enter Chopper Checkpoint1", "enter Chopper Checkpoint2", "enter Chopper ParkingSpot0");
		Assert.False(game.gameEnded);
		Run("enter Chopper Checkpoint3");
		Assert.Equal(3, parking.checkpointIdx);
		Assert.True(parking.canPark && Shown("ParkingSpot0"));
		// A crash after the last checkpoint steps the index back to 2, shows Checkpoint3 again and
		// closes parking, so the spot cannot win until Checkpoint3 is passed again.
		Run("hit Chopper Wall0", "wait 50", "Continue");
		Assert.Equal(2, parking.checkpointIdx);
		Assert.True(Shown("Checkpoint3") && !parking.canPark);
		Run("enter Chopper ParkingSpot0");
		Assert.False(game.gameEnded);

		Run("enter Chopper Checkpoint3", "enter Chopper ParkingSpot0");
		Assert.True(game.gameEnded && game.win);
	}

	[Fact]
	public void TutorialRunsItsStepsToTheEnd()
	{
		FirstScreen();
		PlayerPrefsX.SetBool("FirstSteering", false);
		game.levelStars[0][0] = 0;
		// Steps are read from example/tutorial.txt, located relative to the test output folder.
		// Blank lines and lines starting with # are skipped, and any step whose name starts with
		// Tutorial must be visible before it is run.
		string sample = Path.Combine(AppContext.BaseDirectory, "../../../../example/tutorial.txt");
		foreach (string line in File.ReadAllLines(sample).Where(l => l != "" && !l.StartsWith("#")))
		{
			if (line.StartsWith("Tutorial")) Assert.True(Shown(line), line + " is not shown");
			Run(line);
		}
		Assert.True(Shown("ChooseRide"));
		// Finishing the tutorial gives level 0 of car 0 three stars.
		Assert.Equal(3, game.levelStars[0][0]);

		// The parking hint shows once a run.
		StartLevel(0, GameManager.GameModes.normal, 0);
		// A second ParkingHint after OK moves on to the next page instead of repeating the first.
		Run("ParkingHint");
		Assert.True(Shown("05tutorial - parking"));
		Run("TutorialParkingOk", "ParkingHint");
		Assert.True(!Shown("05tutorial - parking") && Shown("06tutorial - parking start"));

		// A tutorial destroyed with its scene no longer answers the next game's start.
		UnityEngine.Object.Destroy(new GameObject("UnloadedTutorial").AddComponent<TutorialController>().gameObject);
		// The wait lets Destroy take effect before the next start, which must still show the
		// welcome step.
		Run("wait 1");
		StartLevel(0, GameManager.GameModes.normal, 0);
		Assert.True(Shown("01tutorial - welcome"));
	}

	[Fact]
	public void DayAndNightSwapTheEnvironment()
	{
		StartLevel(0, GameManager.GameModes.normal, 1);
		EnviroChanger enviro = EnviroChanger.instance;
		// Night shows the night light and rain and sets fog, ambient light and the floor material.
		// Rain then follows the truck's x and z at height 20, and the ground drops stay at y 0.1.
		enviro.ChangeEnviro(EnviroChanger.EnviroType.night, true);
		Assert.True(Shown("NightLight") && !Shown("DayLight") && Shown("Rain"));
		Assert.Equal(enviro.fogNight, RenderSettings.fogColor);
		Assert.Equal(enviro.ambientNight, RenderSettings.ambientLight);
		Assert.Equal(enviro.floorNight, Get<MeshRenderer>("Floor").material);
		Run("key UpArrow 30");
		Assert.Equal(new Vector3(At("Truck").position.x, 20, At("Truck").position.z), At("Rain").position);
		Assert.Equal(0.1f, At("GroundDrops").position.y, 3);

		enviro.ChangeEnviro(EnviroChanger.EnviroType.day, false);
		Assert.True(!Shown("NightLight") && Shown("DayLight") && !Shown("Rain"));
		Assert.Equal(enviro.fogDay, RenderSettings.fogColor);
		Assert.Equal(enviro.floorDay, Get<MeshRenderer>("Floor").material);
	}

	[Fact]
	public void HudStaysInFrontOfTheCamera()
	{
		StartLevel(0, GameManager.GameModes.normal, 1);
		// After driving and turning, the HUD stays a child of the camera two units along its
		// forward axis, and HudElement keeps its local offset.
		Run("key UpArrow 60", "down Right", "key UpArrow 60", "up Right");
		Transform view = At("MainCamera");
		Assert.Equal(view, At("HUD").parent);
		Assert.True(Vector3.Distance(view.position + view.forward * 2, At("HUD").position) < 0.01f);
		Assert.Equal(new Vector3(-0.5f, 0.3f, 0), At("HudElement").localPosition);
	}
}
