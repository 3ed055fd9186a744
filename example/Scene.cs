// The host's part, as Unity would do it: builds the scene's objects in code (every object starts
// inactive under its root, gets its components and inspector values, then the roots are activated),
// and turns a player's input lines into presses, keys, physics reports and dialog answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Indexes every object it builds by name, so that Run can turn a command's words into objects and
/// Describe can report which of them are active.
/// </summary>
public class Scene
{
	/// <summary>The scene's objects by name, as the player's commands name them.</summary>
	public readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	/// <summary>What the scene binds each button's click to (NGUI's button events).</summary>
	public readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();
	/// <summary>
	/// Every object created through Button, in creation order. Describe lists those active in the
	/// hierarchy as the buttons on screen, whether or not a click is bound.
	/// </summary>
	readonly List<GameObject> buttons = new List<GameObject>();
	/// <summary>
	/// Set by BuildMenu. Describe reads labels, stars and sprites only beneath this object, so it
	/// must exist before Describe runs.
	/// </summary>
	public GameObject uiRoot;
	/// <summary>
	/// The parentless objects, each deactivated as it is made. Build activates them together only
	/// after every component and field is set, so nothing under them is active while the tree is
	/// still being wired.
	/// </summary>
	List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// A later object with the same name replaces the earlier one in named, so only the last is
	/// reachable by name. Each Panel adds a "Content", so that name ends up pointing at the last
	/// panel's one. The level objects carry their index to stay distinct: "Crate" + 1 + 0 gives
	/// "Crate10".
	/// </summary>
	GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// Only roots are deactivated here. A child is left active itself and is inactive only
		// through its root, until Build activates the root.
		if (parent == null)
		{
			go.SetActive(false);
			roots.Add(go);
		}
		else
			go.transform.parent = parent.transform;
		// Set after parenting, so the coordinates are relative to the parent: MainCamera at (0, 6,
		// -12) sits that far from VehicleManager.
		go.transform.localPosition = new Vector3(x, y, z);
		named[name] = go;
		return go;
	}

	T Make<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// A click action is stored only when one is given. Buttons made without one, such as the car,
	/// mode and settings buttons, get only the OnPress messages that Press sends.
	/// </summary>
	GameObject Button(string name, GameObject parent, Action click = null)
	{
		GameObject button = Make(name, parent);
		buttons.Add(button);
		if (click != null) clicks[button] = click;
		return button;
	}

	UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Make<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Deactivates the object itself, so it stays inactive even once its root is activated. It
	/// returns the object so calls can be chained.
	/// </summary>
	GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>A menu panel with its slide direction; its widgets go under the returned "Content".</summary>
	GameObject Panel(string name, GameObject parent, out GameObject content)
	{
		// The panel carries a PanelAnimation, which is how Describe tells panels from other
		// objects.
		GameObject panel = Make<PanelAnimation>(name, parent).gameObject;
		content = Make("Content", panel);
		return panel;
	}

	/// <summary>
	/// Three sprites under one "Stars" object; Describe counts how many of them are enabled.
	/// </summary>
	UISprite[] Stars(GameObject parent)
	{
		GameObject stars = Make("Stars", parent);
		return new[] { "Star1", "Star2", "Star3" }.Select(n => Make<UISprite>(n, stars)).ToArray();
	}

	/// <summary>
	/// Sets the layer and, when given, the tag before the collider is added. It returns the
	/// collider so a caller can make it a trigger.
	/// </summary>
	T Collide<T>(GameObject go, int layer, string tag = null) where T : Collider
	{
		go.layer = layer;
		if (tag != null) go.tag = tag;
		return go.AddComponent<T>();
	}

	/// <summary>Builds the whole scene and activates it, as Unity loads it.</summary>
	public static Scene Build()
	{
		Scene scene = new Scene();
		scene.BuildGame();
		// Roots are activated last, once BuildGame has set every inspector value, as a scene load
		// does.
		foreach (GameObject root in scene.roots) root.SetActive(true);
		return scene;
	}

	/// <summary>
	/// Order matters here. The levels exist before BuildMenu, whose level grid has one entry per
	/// gameLevels element, and the crate marker and parking area exist before BuildMenu passes them
	/// on to BuildGameHud.
	/// </summary>
	void BuildGame()
	{
		// Managers
		GameObject gameRoot = Make("GameManager", null);
		GameManager game = gameRoot.AddComponent<GameManager>();
		MaxRangeBlocker range = gameRoot.AddComponent<MaxRangeBlocker>();
		range.maxRange = 500;
		gameRoot.AddComponent<Timer>();
		game.music = gameRoot.AddComponent<AudioSource>();
		game.targetTimes = new[] { 60, 90, 120 };
		Make<AdsManager>("AdsManager", gameRoot);
		Make<ShopController>("ShopController", gameRoot);

		VehicleManager vehicles = Make<VehicleManager>("VehicleManager", gameRoot);
		GameObject cameraObject = Make("MainCamera", vehicles.gameObject, 0, 6, -12);
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		vehicles.playerCamera = cameraObject.AddComponent<CamSmoothFollow>();
		CarControl truck = BuildTruck(vehicles.gameObject);
		ChopperControl chopper = BuildChopper(vehicles.gameObject);
		// These two arrays pair by index: 0 is the truck with the cars type and 1 the chopper with
		// the choppers type. The car buttons' carIndex uses the same indices.
		vehicles.vehicles = new BaseVehicle[] { truck, chopper };
		vehicles.vehicleTypes = new[] { VehicleManager.VehicleTypes.cars, VehicleManager.VehicleTypes.choppers };

		// Prefabs, kept apart from the play area
		GameObject prefabs = Make("Prefabs", null, 0, -1000, 0);
		GameObject explosion = Make("Explosion", prefabs);
		explosion.AddComponent<AudioSource>();
		chopper.explosionPrefab = explosion;
		GameObject crateMarker = Make("CrateMarker", prefabs);

		// Levels: 0 is the tutorial
		GameObject levelsRoot = Make("GameLevels", null);
		// One level object per element, each with its own crate positions; only level 2 asks for
		// additional crates (2).
		game.gameLevels = new[] {
			BuildLevel(levelsRoot, 0, 0, new[] { new Vector3(0, 0.5f, 16) }),
			BuildLevel(levelsRoot, 1, 0, new[] { new Vector3(0, 0.5f, 16), new Vector3(8, 0.5f, 16) }),
			BuildLevel(levelsRoot, 2, 2, new[] { new Vector3(0, 0.5f, 16), new Vector3(-8, 0.5f, 16) })
		};

		ParkingArea parking = Make<ParkingArea>("ParkingArea", null);
		parking.parkingAreaType = ParkingArea.ParkingAreaTypes.passThrough;
		for (int i = 1; i <= 3; i++)
		{
			// Checkpoints stand 10 units up at z 50, 100 and 150 and are added to the checkpoints
			// list in that order; only Checkpoint1 starts active.
			GameObject checkpoint = Make("Checkpoint" + i, parking.gameObject, 0, 10, 50 * i);
			Collide<BoxCollider>(checkpoint, 0, TagManager.checkpoint).isTrigger = true;
			checkpoint.SetActive(i == 1);
			parking.checkpoints.Add(checkpoint.transform);
		}

		BuildEnviro();
		BuildMenu(game, crateMarker, parking);

		// The HUD placed in front of the camera
		GUIPositionController hud = Make<GUIPositionController>("HUD", null);
		hud.PositionOffset = new Vector3(0, 0, 1);
		Make<HudElementController>("HudElement", hud.gameObject).PositionOffset = new Vector3(-0.5f, 0.3f, 0);
	}

	CarControl BuildTruck(GameObject parent)
	{
		// Made hidden, so the truck stays inactive when the VehicleManager's root is activated;
		// the chopper below is built the same way.
		CarControl truck = Hidden(Make("Truck", parent)).AddComponent<CarControl>();
		truck.gameObject.AddComponent<Rigidbody>().mass = 8000;
		truck.engineSound = truck.gameObject.AddComponent<AudioSource>();
		truck.crashSound = truck.gameObject.AddComponent<AudioSource>();
		Collide<BoxCollider>(truck.gameObject, 0);

		CraneControl crane = Make<CraneControl>("Crane", truck.gameObject, 0, 2, 0);
		crane.gameObject.AddComponent<ConfigurableJoint>();
		crane.upDownBase = Make("BoomBase", crane.gameObject).transform;
		crane.upDownPart = Make<ConfigurableJoint>("Boom", crane.gameObject);
		// The boom starts with a target rotation of -3 degrees about z.
		crane.upDownPart.targetRotation = Quaternion.Euler(0, 0, -3);
		// Three sections under the boom at x 2, 4 and 6, named Section1 to Section3.
		crane.craneParts = new[] { 1, 2, 3 }.Select(i => Make<ConfigurableJoint>("Section" + i, crane.upDownPart.gameObject, 2 * i, 0, 0)).ToArray();
		crane.hook = Make("Hook", crane.gameObject, 0, -1.5f, 6).transform;
		// RealHook hangs from the truck rather than from the crane, and is kinematic.
		crane.realHook = Make<Rigidbody>("RealHook", truck.gameObject, 0, 0.5f, 6);
		crane.realHook.isKinematic = true;
		truck.crane = crane;
		truck.grabber = crane.hook.gameObject.AddComponent<Graber>();
		truck.grabber.crane = crane;

		CraneCollider craneCollider = Make<CraneCollider>("CraneColliderHolder", crane.gameObject);
		craneCollider.craneBody = crane.transform;
		craneCollider.crane = crane.transform;
		craneCollider.hook = crane.hook;
		craneCollider.myCollider = Make("CraneColliderBox", craneCollider.gameObject).transform;
		craneCollider.myCollider.gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 1, 1);
		return truck;
	}

	ChopperControl BuildChopper(GameObject parent)
	{
		ChopperControl chopper = Hidden(Make("Chopper", parent)).AddComponent<ChopperControl>();
		chopper.gameObject.AddComponent<Rigidbody>().mass = 2000;
		chopper.gameObject.AddComponent<ChopperCamera>();
		chopper.engineSound = chopper.gameObject.AddComponent<AudioSource>();
		chopper.crashSound = chopper.gameObject.AddComponent<AudioSource>();
		chopper.minParkingSpeed = 1;
		chopper.climbingMultiplier = 5;
		// Both curves halve from key 0 to key 1: strafing goes from 20 to 10, turning from 30 to
		// 15.
		chopper.strafeMultiplier = new AnimationCurve(new Keyframe(0, 20), new Keyframe(1, 10));
		chopper.turnMultiplier = new AnimationCurve(new Keyframe(0, 30), new Keyframe(1, 15));
		chopper.mainRotor = Make("MainRotor", chopper.gameObject, 0, 2, 0);
		chopper.tailRotor = Make("TailRotor", chopper.gameObject, 0, 1, -6);
		Collide<BoxCollider>(chopper.gameObject, 0);
		return chopper;
	}

	/// <summary>
	/// Builds one level hidden; GameManager.StartGame later activates only the chosen one. Every
	/// object name carries the level index, so the three levels' objects stay apart in named.
	/// </summary>
	GameObject BuildLevel(GameObject parent, int index, int additionalCrates, Vector3[] crates)
	{
		GameObject level = Hidden(Make("Level" + index, parent));
		LevelSetup setup = level.AddComponent<LevelSetup>();
		setup.additionalCrates = additionalCrates;
		setup.startPoint = Make("Start" + index, level).transform;

		for (int i = 0; i < crates.Length; i++)
		{
			// Crate names append the level index and then the crate index, so level 1's second
			// crate is "Crate11".
			GameObject crate = Make("Crate" + index + i, level, crates[i].x, crates[i].y, crates[i].z);
			Collide<BoxCollider>(crate, 28);
			crate.AddComponent<Rigidbody>().drag = 1;
			crate.AddComponent<ConfigurableJoint>();
			PaletaBehaviour paleta = crate.AddComponent<PaletaBehaviour>();
			paleta.crateRenderer = Make<MeshRenderer>("CrateMesh" + index + i, crate);
			paleta.crateRenderer.material = new Material();
			paleta.pointerParticle = Make("CratePointer" + index + i, crate);
			paleta.startColor = new Color(1, 1, 1, 0.2f);
			paleta.endColor = new Color(1, 1, 1, 0.8f);
		}

		// The collector is a trigger on layer 27 tagged "CrateCollector"; the wall uses
		// TagManager's obstacle layer.
		Collide<BoxCollider>(Make("Collector" + index, level, 6, 0, 20), 27, "CrateCollector").isTrigger = true;
		Collide<BoxCollider>(Make("Wall" + index, level, -12, 0, 20), TagManager.obstacleLayer);

		// The parking spot is a trigger tagged as a parking area, with one ghost child per
		// vehicle.
		GameObject spot = Make("ParkingSpot" + index, level, 0, 0, 30);
		Collide<BoxCollider>(spot, 0, TagManager.parkingArea).isTrigger = true;
		Make("Ghost0Truck" + index, spot);
		Make("Ghost1Chopper" + index, spot);
		return level;
	}

	/// <summary>
	/// Day objects start shown and night ones hidden. The floor starts with the day material, and
	/// the night light and rain are made inactive.
	/// </summary>
	void BuildEnviro()
	{
		EnviroChanger enviro = Make<EnviroChanger>("Enviro", null);
		enviro.dayLight = Make("DayLight", enviro.gameObject);
		enviro.nightLight = Hidden(Make("NightLight", enviro.gameObject));
		enviro.ambientDay = new Color(0.8f, 0.8f, 0.8f);
		enviro.ambientNight = new Color(0.1f, 0.1f, 0.3f);
		enviro.fogDay = new Color(0.7f, 0.8f, 0.9f);
		enviro.fogNight = new Color(0.05f, 0.05f, 0.1f);
		enviro.daySkyBox = new Material { name = "DaySky" };
		enviro.nightSkyBox = new Material { name = "NightSky" };
		enviro.floorDay = new Material { name = "FloorDay" };
		enviro.floorNight = new Material { name = "FloorNight" };
		enviro.floor = Make("Floor", enviro.gameObject);
		enviro.floor.AddComponent<MeshRenderer>().material = enviro.floorDay;
		RainBehaviour rain = Make<RainBehaviour>("Rain", enviro.gameObject);
		rain.distance = 20;
		rain.groundDrops = Make("GroundDrops", rain.gameObject);
		// Hidden only after the drops are made under it, so the rain and its drops start inactive
		// together.
		enviro.rain = Hidden(rain.gameObject);
	}

	void BuildMenu(GameManager game, GameObject crateMarker, ParkingArea parking)
	{
		uiRoot = Make("UIRoot", null);
		uiRoot.AddComponent<UIRoot>();
		GUIController gui = uiRoot.AddComponent<GUIController>();
		// The out target of every Panel call. After each call it holds that panel's Content, which
		// the following widgets go under until the next Panel call.
		GameObject c;

		// First screen: the cars
		gui.panelChooseRide = Panel("ChooseRide", uiRoot, out c);
		// Car 0 is the truck and car 1 the chopper, matching the order of VehicleManager's
		// vehicles array.
		for (int car = 0; car < 2; car++)
		{
			SelectCarButton select = Button(car == 0 ? "SelectTruck" : "SelectChopper", c).AddComponent<SelectCarButton>();
			select.gameObject.AddComponent<UIPlaySound>();
			select.carIndex = car;
			// The stars label is named from its button, as in "SelectTruckStars".
			select.stars = Label(select.name + "Stars", select.gameObject);
		}
		Button("Shop", c, gui.EnterShop);
		Button("Settings", c, gui.EnterSettings);
		Button("MoreGames", c, gui.ShowMoreGames);

		gui.panelFirstSteering = Panel("FirstSteering", uiRoot, out c);
		Label("SteeringIntro", c, "Steer with buttons, a wheel or by tilting; change it in Settings");
		Button("SteeringOk", c, gui.EnterChooseMode);

		gui.panelChooseMode = Panel("ChooseMode", uiRoot, out c);
		// One button per GameModes value, named by that value, such as "kids".
		foreach (GameManager.GameModes mode in Enum.GetValues(typeof(GameManager.GameModes)))
		{
			SelectModeButton select = Button(mode.ToString(), c).AddComponent<SelectModeButton>();
			select.gameObject.AddComponent<UIPlaySound>();
			select.mode = mode;
		}

		gui.panelLevels = Panel("Levels", uiRoot, out c);
		gui.levelGrid = Make("LevelGrid", c).transform;
		for (int i = 0; i < game.gameLevels.Length; i++)
		{
			// The "00" format gives "Level00", "Level01" and so on, which differ from the "Level0"
			// objects BuildLevel makes. Every entry shares its child names, and Describe resolves
			// them through the entry's name.
			GameObject entry = Button("Level" + i.ToString("00"), gui.levelGrid.gameObject, gui.SelectLevel);
			Make<UISprite>("Frame", entry);
			GameObject info = Make("Info", entry);
			Label("Label - score", info);
			Make("Lock", info);
			Stars(info);
		}
		Button("Modes", c, gui.BackFromLevels);
		Button("WatchVideo", c).AddComponent<WatchVideo>();

		gui.panelSettings = Panel("SettingsPanel", uiRoot, out c);
		Dictionary<SettingsButtons.SettingsButtonTypes, SettingsButtons> settings = new Dictionary<SettingsButtons.SettingsButtonTypes, SettingsButtons>();
		foreach (SettingsButtons.SettingsButtonTypes type in Enum.GetValues(typeof(SettingsButtons.SettingsButtonTypes)))
		{
			string name = Title(type);
			// Each settings button is named by its capitalised type, and its sprite by that name
			// plus "Lit"; Describe's Lit line looks for that ending.
			settings[type] = Button(name, c).AddComponent<SettingsButtons>();
			settings[type].button = type;
			settings[type].buttonSprite = Make<UISprite>(name + "Lit", settings[type].gameObject);
		}
		// Groups of buttons that exclude each other: wheel, buttons and tilt steering, then right
		// and left hand.
		Twins(settings, SettingsButtons.SettingsButtonTypes.wheel, SettingsButtons.SettingsButtonTypes.buttons, SettingsButtons.SettingsButtonTypes.tilt);
		Twins(settings, SettingsButtons.SettingsButtonTypes.rightHanded, SettingsButtons.SettingsButtonTypes.leftHanded);
		Button("SensitivityUp", c, gui.SensitivityUp);
		Button("SensitivityDown", c, gui.SensitivityDown);
		Button("SettingsBack", c, gui.LeaveSettings);

		gui.panelShop = Panel("ShopPanel", uiRoot, out c);
		foreach (PluginsConfiguration.ShopItems product in Enum.GetValues(typeof(PluginsConfiguration.ShopItems)))
			Button("Buy" + Title(product), c).AddComponent<ShopButtons>().product = product;
		Button("Restore", c, gui.RestorePruchases);
		Button("ShopBack", c, gui.LeaveShop);

		// Made hidden here, as the help pages are.
		gui.panelMoreGames = Hidden(Panel("MoreGamesPanel", uiRoot, out c));
		Button("MoreGamesClose", c, gui.CloseMoreGames);

		gui.panelUnlockLevel = Panel("UnlockLevel", uiRoot, out c);
		Label("UnlockInfo", c, "Finish the level before to unlock this one");
		Button("UnlockClose", c, gui.CloseUnlockLevel);
		gui.panelAdNotAvailable = Panel("AdNotAvailable", uiRoot, out c);
		Label("NoVideo", c, "No video available");
		Button("VideoClose", c, gui.CloseVideoNotAvailable);

		gui.panelPause = Panel("PausePanel", uiRoot, out c);
		Button("Resume", c, gui.Resume);
		Button("Help", c, gui.OpenHelp);
		Button("PauseLevels", c, gui.EnterLevels);
		Button("PauseSettings", c, gui.EnterSettings);
		Button("PauseRetry", c, gui.Retry);
		Button("PauseMenu", c, gui.LoadMainMenu);
		// Three help pages, Help1 to Help3, each made hidden with its own next, previous and close
		// buttons.
		gui.panelsHelp = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			gui.panelsHelp[i] = Hidden(Panel("Help" + (i + 1), uiRoot, out c));
			Button("HelpNext" + (i + 1), c, gui.HelpNextPage);
			Button("HelpPrevious" + (i + 1), c, gui.HelpPreviousPage);
			Button("HelpClose" + (i + 1), c, gui.CloseHelp);
		}

		gui.panelSummary = Panel("Summary", uiRoot, out c);
		gui.summaryLevel = Label("SummaryLevel", c);
		gui.summaryTime = Label("SummaryTime", c);
		gui.summaryBestTime = Label("SummaryBestTime", c);
		gui.summaryTargetTime = Label("SummaryTargetTime", c);
		gui.summaryScore = Label("SummaryScore", c);
		gui.summaryStars = Stars(Make("SummaryStars", c));
		gui.worldRanks = new[] { Label("WorldRank", c) };
		Button("NextLevel", c, gui.NextLevel);
		Button("SummaryRetry", c, gui.Retry);
		Button("SummaryMenu", c, gui.LoadMainMenu);

		gui.panelSummaryFailed = Panel("SummaryFailed", uiRoot, out c);
		gui.summaryFailedLevel = Label("FailedLevel", c);
		gui.summaryFailedBestTime = Label("FailedBestTime", c);
		gui.summaryFailedTargetTime = Label("FailedTargetTime", c);
		Button("FailedNext", c, gui.NextLevel);
		Button("FailedRetry", c, gui.Retry);
		Button("FailedMenu", c, gui.LoadMainMenu);

		gui.panelContinue = Panel("ContinuePanel", uiRoot, out c);
		gui.protectionsFromGameModeLabel = Label("Protections", c);
		Button("Continue", c, gui.UseContinue);
		Button("ContinueVideo", c, gui.ShowAdForContinue);
		Button("GiveUp", c, gui.CancelContinue);
		gui.panelBuyContinue = Panel("BuyContinue", uiRoot, out c);
		Button("BuyContinueClose", c, gui.CloseBuyProtections);

		BuildGameHud(gui, crateMarker, parking);
		BuildTutorial(gui);
	}

	/// <summary>
	/// Capitalises the first character of the value's text, so wheel gives "Wheel". An empty text
	/// would throw at the index.
	/// </summary>
	static string Title(object name)
	{
		return char.ToUpper(name.ToString()[0]) + name.ToString().Substring(1);
	}

	/// <summary>
	/// Gives each button in the group the lit sprites of the others, so wheel gets those of buttons
	/// and tilt. Every type in the group must already be in settings.
	/// </summary>
	void Twins(Dictionary<SettingsButtons.SettingsButtonTypes, SettingsButtons> settings, params SettingsButtons.SettingsButtonTypes[] group)
	{
		foreach (SettingsButtons.SettingsButtonTypes type in group)
			settings[type].twinButtonsSprites = group.Where(t => t != type).Select(t => settings[t].buttonSprite).ToArray();
	}

	void BuildGameHud(GUIController gui, GameObject crateMarker, ParkingArea parking)
	{
		GameObject c;
		gui.panelGame = Panel("GamePanel", uiRoot, out c);
		Button("Pause", c, gui.Pause);
		Button("CraneMode", c, gui.ToggleCraneMode);
		gui.smallLevel = Label("LevelName", c);
		gui.bigLevel = Label("LevelBanner", Make("Banner", c));
		gui.crateCounter = Label("Crates", c);
		gui.crateOnPlace = Make("CrateOnPlace", c);
		Label("CrateOnPlaceText", gui.crateOnPlace, "Crate on place!");

		TouchSteering steering = Make<TouchSteering>("Controls", c);
		// Pedals and steering sit mirrored at x 500 and -500, both at y -300.
		steering.pedals = Make("Pedals", steering.gameObject, 500, -300, 0).transform;
		steering.gasPedal = Button("Gas", steering.pedals.gameObject);
		steering.breakPedal = Button("Brake", steering.pedals.gameObject);
		steering.steeringControls = Make("Steering", steering.gameObject, -500, -300, 0).transform;
		steering.wheel = Button("SteeringWheel", steering.steeringControls.gameObject);
		steering.turnButtons = Make("TurnButtons", steering.steeringControls.gameObject);
		Button("Left", steering.turnButtons).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.left;
		Button("Right", steering.turnButtons).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.right;

		// Camera buttons go under this object, each named "Camera" plus its capitalised type.
		gui.obroty = Make("CameraButtons", c);
		foreach (CameraButtons.CameraButtonTypes type in Enum.GetValues(typeof(CameraButtons.CameraButtonTypes)))
			Button("Camera" + Title(type), gui.obroty).AddComponent<CameraButtons>().button = type;

		gui.minimapa = Make("Minimap", c);
		// The parking area's minimap component sits on the HUD minimap object, and its marker sits
		// beneath it.
		parking.minimap = gui.minimapa.AddComponent<Map>();
		parking.minimap.parkingAreaMarker = Make("ParkingMarker", gui.minimapa).transform;

		// Made hidden, as are the crane controls below.
		CraneMiminapController craneMap = Hidden(Make("CraneMinimap", c)).AddComponent<CraneMiminapController>();
		gui.craneMinimapa = craneMap.gameObject;
		craneMap.crane = Make("CraneIcon", craneMap.gameObject);
		craneMap.craneArm = Make("CraneArmIcon", craneMap.crane);
		craneMap.targetsParent = Make("CrateTargets", craneMap.gameObject);
		craneMap.cranbodyreal = Make("CraneBodyIcon", craneMap.gameObject).transform;
		// The crate marker from Prefabs serves as the template for crate targets.
		craneMap.targetCratePrefab = crateMarker;

		// Describe prints its Crane line only while this object is active.
		CraneControlGUI craneGui = Hidden(Make("CraneControls", c)).AddComponent<CraneControlGUI>();
		gui.craneControl = craneGui.gameObject;
		craneGui.rotateLeft = Button("RotateLeft", gui.craneControl);
		craneGui.rotateRight = Button("RotateRight", gui.craneControl);
		craneGui.heightUp = Button("HeightUp", gui.craneControl);
		craneGui.heightDown = Button("HeightDown", gui.craneControl);
		craneGui.lengthUp = Button("LengthUp", gui.craneControl);
		craneGui.lengthDown = Button("LengthDown", gui.craneControl);
		craneGui.grabButtonOn = Button("Grab", gui.craneControl);
		craneGui.grabButtonOff = Button("GrabOff", gui.craneControl);
		craneGui.grabButtonRelease = Button("Release", gui.craneControl);

		gui.progressBar = Make("ProgressBar", c);
		gui.progressBarValue = Make<UISprite>("ProgressValue", gui.progressBar);
		gui.parkingAcc = Label("ParkingAccuracy", gui.progressBar);
		gui.parkingEngineWarning = Label("EngineWarning", gui.progressBar, "Release the gas!");
		gui.parkingSpeedLabel = Label("ParkingSpeed", gui.progressBar);
	}

	void BuildTutorial(GUIController gui)
	{
		// The tutorial object itself is not hidden, but each step under it is; it is tagged "tut".
		gui.panelTutorial = Make("Tutorial", uiRoot);
		gui.panelTutorial.tag = "tut";
		TutorialController tutorial = gui.panelTutorial.AddComponent<TutorialController>();
		// Each step's ok button calls the controller method that leads to the next step, ending
		// with EndTutorial.
		tutorial.tutorialWelcome = Step("01tutorial - welcome", "Welcome! Drive up to the crate", "TutorialWelcomeOk", tutorial.ShowCrateInfo);
		tutorial.tutorialCrate = Step("02tutorial - crate", "Switch to crane mode and grab the crate", "TutorialCrateOk", tutorial.ShowCollectorInfo);
		tutorial.tutorialCollector = Step("03tutorial - collector", "Put the crate into the collector", "TutorialCollectorOk", tutorial.ShowCrateStart);
		tutorial.tutorialCrateStart = Step("04tutorial - crate start", "Go!", "TutorialCrateStartOk", tutorial.CloseCrateStart);
		tutorial.tutorialParking = Step("05tutorial - parking", "Park on the marked spot, stopped and off the gas", "TutorialParkingOk", tutorial.ShowParkingStart);
		tutorial.tutorialParkingStart = Step("06tutorial - parking start", "Now drive to the parking spot", "TutorialParkingStartOk", tutorial.CloseParkingStart);
		tutorial.tutorialEnd = Step("07tutorial - end", "Tutorial complete!", "TutorialEndOk", tutorial.EndTutorial);
		Button("ParkingHint", gui.panelTutorial, tutorial.ShowParking);
	}

	/// <summary>
	/// Needs named["Tutorial"], so it only works after BuildTutorial has made that object. The
	/// step's label is named after the step plus " text".
	/// </summary>
	GameObject Step(string name, string text, string okButton, Action ok)
	{
		GameObject step = Hidden(Make(name, named["Tutorial"]));
		Label(name + " text", step, text);
		Button(okButton, step, ok);
		return step;
	}

	// The player's input

	/// <summary>Runs one command line of the player's (see README) and then one frame.</summary>
	public void Run(string command)
	{
		// Words are split on single spaces. rest is everything after the first space, or the whole
		// line when there is none, since IndexOf then gives -1. For "down 01tutorial - welcome",
		// rest is "01tutorial - welcome", spaces kept.
		string[] words = command.Split(' ');
		string rest = command.Substring(command.IndexOf(' ') + 1);
		switch (words[0])
		{
			case "wait":
				// Runs that many frames and returns, skipping the single frame at the end.
				Host.RunFrames(int.Parse(words[1]));
				return;
			case "key":
				// The key's name is parsed as a KeyCode, held for the given number of frames, then
				// released; no extra frame follows.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
				Host.HoldKey(key);
				Host.RunFrames(int.Parse(words[2]));
				Host.ReleaseKey(key);
				return;
			case "drag":
				// A finger dragging across the object, as NGUI reports it
				if (Press(words[1], null)) named[words[1]].SendMessage("OnDrag", new Vector2(Number(words[2]), 0));
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0);
				break;
			case "down":
				// Down and up take the rest of the line, so names with spaces can be pressed.
				Press(rest, true);
				break;
			case "up":
				Press(rest, false);
				break;
			case "enter":
			case "exit":
				// Both objects get the trigger message, each with the other's collider.
				string message = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
				named[words[1]].SendMessage(message, named[words[2]].GetComponent<Collider>());
				named[words[2]].SendMessage(message, named[words[1]].GetComponent<Collider>());
				break;
			case "hit":
				// Each object gets a collision built from the other one.
				named[words[1]].SendMessage("OnCollisionEnter", new Collision(named[words[2]]));
				named[words[2]].SendMessage("OnCollisionEnter", new Collision(named[words[1]]));
				break;
			case "yes":
			case "no":
				NativeDevice.Answer(words[0] == "yes");
				break;
			default:
				// A tap: press, release, then the button's click.
				if (Press(command, true))
				{
					Press(command, false);
					if (clicks.ContainsKey(named[command])) clicks[named[command]]();
				}
				break;
		}
		// Every command except wait and key is followed by one frame.
		Host.RunFrames(1);
	}

	/// <summary>Presses or releases an object on screen, as NGUI does (null: neither); false when it is not shown.</summary>
	bool Press(string name, bool? pressed)
	{
		GameObject target;
		// An unknown name, or an object that is inactive in the hierarchy, fails. Releasing such
		// an object prints nothing, while a press or a null check prints that it is not on screen.
		if (!named.TryGetValue(name, out target) || !target.activeInHierarchy)
		{
			if (pressed != false) Console.WriteLine(name + " is not on screen");
			return false;
		}
		// A press makes the object the selected one.
		if (pressed == true) UICamera.selectedObject = target;
		// With null no message is sent, so the call is only the visibility check.
		if (pressed != null) target.SendMessage("OnPress", pressed.Value);
		return true;
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads the same in every locale; text that is not
	/// a number throws.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>What the player sees: panels, shown labels, lit stars and sprites, locks, an open dialog, the buttons
	/// shown, and in a game the vehicle, the camera and the crane.</summary>
	public string Describe()
	{
		StringBuilder text = new StringBuilder();
		GameObject[] shown = named.Values.Where(g => g.activeInHierarchy).ToArray();
		Line(text, "Panels", string.Join(", ", shown.Where(g => g.GetComponent<PanelAnimation>() != null).Select(g => g.name)));
		// Only enabled labels with text count. GetComponentsInChildren without includeInactive
		// also leaves out inactive objects.
		IEnumerable<UILabel> labels = uiRoot.GetComponentsInChildren<UILabel>().Where(l => l.enabled && l.text != "");
		// Every level entry's label is named "Label - score", so it is shown under the entry's
		// name instead. The label's parent is Info and its grandparent, such as Level01, gives
		// "Level01 score".
		Line(text, "Labels", string.Join(" | ", labels.Select(l => (l.name == "Label - score" ? l.transform.parent.parent.name + " score" : l.name) + ": " + l.text)));
		Transform[] stars = uiRoot.GetComponentsInChildren<Transform>().Where(t => t.name == "Stars").ToArray();
		// A star group counts as locked when its parent has a Lock child that is itself active.
		// The summary's stars have no Lock beside them, so they never count as locked.
		Func<Transform, bool> locked = s => s.parent.FindChild("Lock") != null && s.parent.FindChild("Lock").gameObject.activeSelf;
		// Unlocked groups are shown with the number of enabled stars. They are named by the level
		// entry when under Info, as in "Level01 2", and otherwise by their parent, as in
		// "SummaryStars 3".
		Line(text, "Stars", string.Join(", ", stars.Where(s => !locked(s)).Select(s => (s.parent.name == "Info" ? s.parent.parent.name : s.parent.name) + " " + s.GetComponentsInChildren<UISprite>().Count(x => x.enabled))));
		Line(text, "Lit", string.Join(", ", uiRoot.GetComponentsInChildren<UISprite>().Where(s => s.enabled && s.name.EndsWith("Lit")).Select(s => s.name)));
		// Locked groups give their level entry's name, the grandparent of Stars.
		Line(text, "Locked", string.Join(", ", stars.Where(locked).Select(s => s.parent.parent.name)));
		Line(text, "Dialog", NativeDevice.openDialog);
		Line(text, "Buttons", string.Join(", ", buttons.Where(b => b.activeInHierarchy).Select(b => b.name)));
		if (GameManager.instance.inGame)
		{
			BaseVehicle vehicle = VehicleManager.instance.currentVehicle;
			Line(text, "World", string.Format("{0} at {1}, heading {2:F0}, speed {3:F1}; camera at {4}", vehicle.name,
				vehicle.transform.position, vehicle.transform.rotation.eulerAngles.y, vehicle.speed, VehicleManager.instance.playerCamera.transform.position));
		}
		if (named["CraneControls"].activeInHierarchy)
		{
			CarControl truck = named["Truck"].GetComponent<CarControl>();
			// targetRotation.z is the quaternion component rather than an angle; it is printed
			// with three places, and the section positions with two.
			Line(text, "Crane", string.Format("turn {0:F0}, boom {1:F3}, sections {2}, {3}", truck.crane.rotatitingPart.targetRotation.eulerAngles.y,
				truck.crane.upDownPart.targetRotation.z, string.Join(" ", truck.crane.craneParts.Select(p => p.targetPosition.x.ToString("F2"))),
				truck.grabber.grabbed ? "holding a crate" : "hook empty"));
		}
		return text.ToString();
	}

	static void Line(StringBuilder text, string what, string shown)
	{
		// Null or empty values add no line, so an absent part of the view leaves no heading.
		if (!string.IsNullOrEmpty(shown)) text.AppendLine(what + ": " + shown);
	}
}
